/*
 * Runs a bomb box that plays an idle effect while alive and explodes on its grid cell when its
 * duration reaches zero. Init reads the blast range and discount percent from CSV params 0 and 1.
 * It loads the idle effect chosen by the inspector field m_effectTypeDefault.
 * SetStatusDurationZero runs the base removal, hides the idle effect and calls SetCollisionBomb
 * with those values.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
 
public class BlockBoxBomb : BlockBoxSpecial
{
	#region Variables
	private int m_paramBlockRange;
	private int m_paramDiscountPercent;
    /// <summary>
    /// Chosen in the inspector. None or any other value logs an error in Init and loads no idle
    /// effect.
    /// </summary>
    public EffectType m_effectTypeDefault;
    public GameObject m_effectParentDefault;
    private EffectParticle m_goEffectDefault;
	#endregion

	#region Enums
    public enum EffectType
    {
        None = -1,
        Bomb,
        NavalMine,
    }
    #endregion

	#region Load Save Functions
	public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		// Set before base.Init, which loads the destroy effect.
		m_effectDestroyType = Const.EffectType.BoxBombDestroy;

		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);
		
		// Read after base.Init has run with the csv row, and kept for SetBombExplode.
		m_paramBlockRange = m_csvBlockInfo.param[0].Data;
		m_paramDiscountPercent = m_csvBlockInfo.param[1].Data;

        if (m_goEffectDefault == null)
        {
            switch (m_effectTypeDefault)
            {
                case EffectType.Bomb:
                    Const.Inst.LoadEffect(Const.EffectType.BoxBombDefault, m_effectParentDefault, m_blockList.effectDepth, out m_goEffectDefault);
                    break;
                case EffectType.NavalMine:
                    Const.Inst.LoadEffect(Const.EffectType.BoxNavalMineDefault, m_effectParentDefault, m_blockList.effectDepth, out m_goEffectDefault);
                    break;
                default:
                    Debug.LogError("[BlockBoxBomb] Invalid EffectType : " + m_effectTypeDefault);
                    break;
            }
        }

        if (m_goEffectDefault != null)
        {
            m_goEffectDefault.gameObject.SetActive(true);
            m_goEffectDefault.Play();
        }
	}
	#endregion

	#region Other Functions

	public override void SetStatusDurationZero()
	{
		base.SetStatusDurationZero();

        if (m_goEffectDefault != null)
        {
            m_goEffectDefault.gameObject.SetActive(false);
        }

		// The explosion runs after the base status change, so this box already ignores further
		// discounts when neighbors are hit.
		SetBombExplode();
	}

	private void SetBombExplode()
	{
		int range = m_paramBlockRange;
		int percent = m_paramDiscountPercent;

		int x = (int)m_posInBlockList.x;
		int y = (int)m_posInBlockList.y;

		m_blockList.SetCollisionBomb(x, y, range, percent);

		SoundManager.Inst.PlaySfx(Const.SoundType.BoxBombDestroy);
	}
	#endregion
}
