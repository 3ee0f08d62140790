/*
 * A jellyfish box that shows an idle effect while visible and a hit effect when a ball hits it.
 * When its status duration reaches zero, it hides at once and runs a timed coroutine that calls
 * SetBlackOutDisableTurn on the game slot with param[0]. IsEndTurnEnd holds the turn while it is
 * hidden until that coroutine sets End. Init must run first, since SetHide uses the effect it
 * loads.
 */
using UnityEngine;
using System.Collections;

public class BlockBoxJellyfish : BlockBoxSpecial
{
    public GameObject m_goHideUI;

    bool m_hide;

    int m_paramTurn;

    enum DiscountStep
    {
        None = 0,

        Doing,

        End,
    }

    DiscountStep m_discountStep;

    EffectParticle m_effectDefault;
    EffectParticle m_effectHit;

    void OnDisable()
    {
        // A disabled object stops its coroutines, so End here keeps IsEndTurnEnd from waiting
        // forever.
        m_discountStep = DiscountStep.End;
    }

    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
    {
        // Set before base.Init, which loads the destroy effect of this type.
        m_effectDestroyType = Const.EffectType.BoxJellyfishStartAttack;

        base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

        if (m_effectHit == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxJellyfishHit, m_effectParent, m_blockList.effectDepth, out m_effectHit);
        }

        if (m_effectDefault == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxJellyfishDefault, m_effectParent, m_blockList.effectDepth, out m_effectDefault);
        }

        m_paramTurn = m_csvBlockInfo.param[0].Data;

        m_effectDefault.gameObject.SetActive(true);
        m_effectDefault.Play();

        // The hit effect is stopped and hidden so a reused block starts clean.
        m_effectHit.Stop();
        m_effectHit.gameObject.SetActive(false);

        m_discountStep = DiscountStep.None;

        SetHide(false);
    }

    void SetHide(bool hide)
    {
        m_hide = hide;
        if (m_hide == true)
        {
            m_goShowUI.SetActive(false);
            m_goHideUI.SetActive(true);
            m_effectDefault.Stop();
            m_effectDefault.gameObject.SetActive(false);
        }
        else
        {
            m_goShowUI.SetActive(true);
            m_goHideUI.SetActive(false);
            m_effectDefault.gameObject.SetActive(true);
            m_effectDefault.Play();
        }
    }

    public override void Discount(int discount, bool ballHit, bool sharePair, bool electric)
    {
        base.Discount(discount, ballHit, sharePair, electric);
        if (ballHit == true)
        {
            // The hit effect plays only while duration is left and it is not already playing, so
            // rapid hits don't restart it.
            if (m_duration > 0 && m_effectHit.IsPlaying() == false)
            {
                m_effectHit.gameObject.SetActive(true);
                m_effectHit.Play();
            }
        }
    }

    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();
        SetHide(true);
        // The coroutine starts as soon as the duration reaches zero, not at turn end.
        m_discountStep = DiscountStep.Doing;
        StartCoroutine("DiscountBlockBlackOutDisable");
    }

    public override bool IsEndTurnEnd()
    {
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

    IEnumerator DiscountBlockBlackOutDisable()
    {
        // Timeline: 0.4 s to the sound, 0.2 s to hiding the UI, 0.2 s to the blackout call, 0.1 s
        // more, then it waits for the destroy effect, for at least 0.9 s in total.
        yield return new WaitForSeconds(0.4f);
        SoundManager.Inst.PlaySfx(Const.SoundType.BoxJellyfishDestroy);
        yield return new WaitForSeconds(0.2f);
        m_goHideUI.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        m_blockList.gameSlot.SetBlackOutDisableTurn(m_paramTurn);
        yield return new WaitForSeconds(0.1f);
        while (m_effectDestory.IsPlaying() == true)
        {
            yield return null;
        }
        m_discountStep = DiscountStep.End;
    }
}
