/*
 * An ice box that, once its status duration reaches zero, hides and at the next turn end throws
 * ice flowers at randomly picked normal blocks within a square range around itself. The throw
 * happens once per Init, guarded by m_stateIceEnable. StartTurnEnd launches it, and IsEndTurnEnd
 * holds the turn until every ice flower on the block list and the start effect have finished. CSV
 * params set the flowers' turn value, the range and the target count.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockBoxIce : BlockBoxSpecial
{
    public GameObject m_goHideUI;

    bool m_hide;

    int m_paramIceTurnMax;
    int m_paramBlockRange;
    int m_paramTargetBlockCount;

    /// <summary>
    /// A one-shot flag: cleared when the ice attacks, and set again only by Init.
    /// </summary>
    bool m_stateIceEnable = true;

    EffectParticle m_effectStartAttack;

    protected override void Awake()
    {
        base.Awake();
        // Assigned after base.Awake, so it replaces any hit sound the base sets there.
        m_ballHitSound = Const.SoundType.BoxIceHit;
    }

    void OnEnable()
    {
        SetHide(false);
    }

    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
    {
        base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

        if (m_effectStartAttack == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxIceDestroy, m_effectParent, m_blockList.effectDepth, out m_effectStartAttack);
        }

        m_paramIceTurnMax = m_csvBlockInfo.param[0].Data;
        m_paramBlockRange = m_csvBlockInfo.param[1].Data;
        m_paramTargetBlockCount = m_csvBlockInfo.param[2].Data;

        m_stateIceEnable = true;
    }

    void SetHide(bool hide)
    {
        m_hide = hide;
        if (m_hide == true)
        {
            m_goShowUI.SetActive(false);
            m_goHideUI.SetActive(true);
        }
        else
        {
            m_goShowUI.SetActive(true);
            m_goHideUI.SetActive(false);
        }
    }

    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();
        SetHide(true);
    }

    public override void StartTurnEnd()
    {
        base.StartTurnEnd();

        if (m_hide == true)
        {
            if (m_stateIceEnable == true)
            {
                m_stateIceEnable = false;
                m_goHideUI.SetActive(false);
                m_effectStartAttack.gameObject.SetActive(true);
                m_effectStartAttack.Play();
                SoundManager.Inst.PlaySfx(Const.SoundType.BoxIceDestroy);

                List<Vector2> targetPosList;
                GetIceFlowerCount(out targetPosList);

                Vector3 from = this.transform.localPosition;
                for (int i = 0; i < targetPosList.Count; ++i)
                {
                    int x = (int)targetPosList[i].x;
                    int y = (int)targetPosList[i].y;
                    Vector3 target = new Vector3(x * GameValue.BBTAN_BLOCK_WIDTH, -y * GameValue.BBTAN_BLOCK_HEIGHT, 0);

                    // param[0] is passed to each flower as its turn value.
                    m_blockList.ShowIceFlower(from, target, new Vector2(x, y), m_paramIceTurnMax);
                }
            }
        }
    }

    public override bool IsEndTurnEnd()
    {
        // Waits on all ice flowers on the block list, not only those thrown by this block.
        if (m_blockList.IsPlayingIceFlower() == true || m_effectStartAttack.IsPlaying() == true)
        {
            return false;
        }

        return base.IsEndTurnEnd();
    }

    public override bool IsEnableDiscount()
    {
        if (m_hide == true)
        {
            return false;
        }
        return base.IsEnableDiscount();
    }

    /// <summary>
    /// Example: a block at (1,7) with range 2 scans x 0..3 and y 5..8, because the square is
    /// clamped to 0..6 and 0..8.
    /// </summary>
    public int GetIceFlowerCount(out List<Vector2> targetPosList)
    {
        targetPosList = new List<Vector2>();

        int x = (int)m_posInBlockList.x;
        int y = (int)m_posInBlockList.y;

        int beginPosY = Mathf.Max(0, y - m_paramBlockRange);
        int endPosY = Mathf.Min(8, y + m_paramBlockRange);
        int beginPosX = Mathf.Max(0, x - m_paramBlockRange);
        int endPosX = Mathf.Min(6, x + m_paramBlockRange);

        List<BlockBoxNormal> list = new List<BlockBoxNormal>();

        List<BlockInfo> blockInfoList = m_blockList.GetBlockBoxNormalEnableList(beginPosX, endPosX, beginPosY, endPosY);
        for (int i = 0; i < blockInfoList.Count; ++i)
        {
            // The explicit cast throws if an entry holds a block of another type.
            BlockBoxNormal block = (BlockBoxNormal)(blockInfoList[i].block);
            // Skips empty entries.
            if (block == null) continue;

            // Blocks that are already iced are not targeted again.
            if (block.IsStateIce() == true) continue;

            list.Add(block);
        }

        BaseShuffle.ShuffleList(list);

        // Example: 5 candidates with a target count of 3 gives the first 3 after the shuffle. A
        // count of zero or less adds none.
        for (int i = 0, count = Mathf.Min(m_paramTargetBlockCount, list.Count); i < count; ++i)
        {
            targetPosList.Add(list[i].posInBlockList);
        }

        return targetPosList.Count;
    }

}
