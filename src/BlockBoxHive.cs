/*
 * A box block that, once its status duration reaches zero, switches to its hidden look and in the
 * next turn-end phase sends bees at a share of the normal blocks on the board.
 * SetStatusDurationZero sets m_hide, StartTurnEnd starts the DiscountBlockByHive coroutine at most
 * once while m_discountStep is None, and IsEndTurnEnd holds the turn open until that coroutine
 * sets End. Init must run first because it loads the attack effect and reads both CSV parameters.
 * While hidden, the hive refuses further discounts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockBoxHive : BlockBoxSpecial
{
    public GameObject m_goHideUI;

    bool m_hide;

    BoxColor m_boxColor;

    int m_paramDiscountPercent;
    int m_paramTargetBlockPercent;

    enum DiscountStep
    {
        None = 0,

        Doing,

        End,
    }

    DiscountStep m_discountStep;

    EffectParticle  m_effectStartAttack;

    void OnEnable()
    {
        SetHide(false);
    }

    void OnDisable()
    {
        // Disabling the object stops its coroutines, so marking End here keeps IsEndTurnEnd from
        // waiting on an attack that will never finish.
        m_discountStep = DiscountStep.End;
    }

    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
    {
        base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

        if (m_effectStartAttack == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxHiveStartAttack, m_effectParent, m_blockList.effectDepth, out m_effectStartAttack);
        }
        // param[0] is passed to ShowBee as each bee's discount value, and param[1] is the
        // percentage of candidate blocks that get a bee.
        m_paramDiscountPercent = m_csvBlockInfo.param[0].Data;
        m_paramTargetBlockPercent = m_csvBlockInfo.param[1].Data;

        m_discountStep = DiscountStep.None;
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

    public int GetHiveBeeCount(out List<BlockInfo> blockInfoList)
    {
       blockInfoList = m_blockList.GetBlockBoxNormalEnableList(0,6, 0,8);
        // The integer product is taken before the float division. For example, 13 enabled normal
        // blocks at 30 percent gives 390 / 100 = 3.9, rounded up to 4 bees. An empty list gives 0.
        return Mathf.CeilToInt(blockInfoList.Count * m_paramTargetBlockPercent / 100.0f);
    }

    IEnumerator DiscountBlockByHive()
    {
        m_goHideUI.SetActive(false);
        m_effectStartAttack.gameObject.SetActive(true);
        m_effectStartAttack.Play();

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxHiveDestroy);

        List<BlockInfo> blockInfoList;
        int targetCount = GetHiveBeeCount(out blockInfoList);

        // Shuffling first means the leading targetCount entries are a random pick of the
        // candidates.
        BaseShuffle.ShuffleList(blockInfoList);

        int targetIdx = 0;
        List<Vector2> targetPosInBlockList = new List<Vector2>();
        for (int i = 0; i < targetCount; ++i)
        {
            targetPosInBlockList.Add(blockInfoList[i].block.posInBlockList);
        }

        Vector3 from = this.transform.localPosition;
        while (targetIdx < targetPosInBlockList.Count)
        {
            int x = (int)targetPosInBlockList[targetIdx].x;
            int y = (int)targetPosInBlockList[targetIdx].y;

           // Grid indices become local coordinates, with x growing right and y growing downward,
           // so y is negated.
           Vector3 targetPos = new Vector3(x * GameValue.BBTAN_BLOCK_WIDTH, -y * GameValue.BBTAN_BLOCK_HEIGHT, 0);
            m_blockList.ShowBee(from, targetPos, new Vector2(x, y), m_paramDiscountPercent);

            ++targetIdx;
        }

        // Waiting one frame gives the bees spawned above a frame to start before the loop polls
        // IsPlayingHiveBee.
        yield return null;
        while (m_blockList.IsPlayingHiveBee() == true || m_effectStartAttack.IsPlaying() == true)
        {
            yield return null;
        }
        m_discountStep = DiscountStep.End;
    }

    public override void StartTurnEnd()
    {
        base.StartTurnEnd();

        // The None check keeps the attack from starting twice. Only Init puts the step back to
        // None.
        if (m_hide == true && m_discountStep == DiscountStep.None)
        {
            m_discountStep = DiscountStep.Doing;

            StartCoroutine("DiscountBlockByHive");
        }
    }    

    public override bool IsEndTurnEnd()
    {
        // A visible hive never delays the turn end.
        if (m_hide == true && m_discountStep != DiscountStep.End)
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

    public void EndEffect()
    {
        m_goHideUI.SetActive(false);
    }
}
