using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's pages, one entry per PageIndex (same order as LobbyStage.Page). Entries may be
/// empty for pages that have no object; only the shown page's object is active.
/// </summary>
public class LobbyPageList : MonoBehaviour
{
	public enum PageIndex
	{
		Shop = 0,
		Skill,
		Stage,
		PVP,
		Ranking,
		Tutorial,

		Max,
	}

	public List<MonoBehaviour> m_pageList = new List<MonoBehaviour>();

	public List<MonoBehaviour> pageList
	{
		get { return m_pageList; }
	}

	void Awake()
	{
		if (m_pageList.Count != (int)PageIndex.Max)
		{
			Debug.LogError(string.Format("[LobbyPageList] Check m_pageList.Count {0}/{1}", m_pageList.Count, (int)PageIndex.Max));
		}
	}

	public void ShowPage(PageIndex index)
	{
		for (int i = 0; i < m_pageList.Count; ++i)
		{
			if (m_pageList[i] != null)
			{
				m_pageList[i].gameObject.SetActive(i == (int)index);
			}
		}
	}
}
