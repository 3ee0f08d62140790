/*
 * Groups candy jelly boxes under one jelly index. The index is -1 until Init sets it, and IsInit
 * reports whether that has happened. Add appends to the list with no duplicate check.
 */
using UnityEngine;
using System.Collections.Generic;

public class CandyJellyGroup
{
    /// <summary>
    /// -1 is the unset marker that IsInit checks for.
    /// </summary>
    private int m_jellyIdx = -1;
    private List<BlockBoxCandyJelly> m_list = new List<BlockBoxCandyJelly>();

    public CandyJellyGroup()
    {

    }

    public int jellyIdx
    {
        get
        {
            return m_jellyIdx;
        }
    }

    public List<BlockBoxCandyJelly> list
    {
        get
        {
            return m_list;
        }
    }

    public void Init(int jellyIdx)
    {
        m_jellyIdx = jellyIdx;
    }

    public void Add(BlockBoxCandyJelly candyJelly)
    {
        // The same jelly can be added twice, and nothing removes members from the list.
        list.Add(candyJelly);
    }

    public bool IsInit()
    {
        if (m_jellyIdx == -1)
        {
            return false;
        }

        return true;
    }

    public override string ToString()
    {
        return string.Format("[CandyJellyGroup] jellyIdx:{0} list.Count:{1}", m_jellyIdx, m_list.Count);
    }
}
