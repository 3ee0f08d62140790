/*
 * Runs a candy jelly box that behaves like a normal box on a hit but always calls
 * CollideIgnoreBlock on the ball. It uses the jelly destroy effect and records which jelly group
 * it belongs to.
 */
using UnityEngine;

//-----------------------------------------------------------------------------

public class BlockBoxCandyJelly : BlockBoxSpecial 
{
    #region GameObject or Components

    #endregion 

    #region Variables
    private int m_jellyIdx;
	#endregion

    #region Unity Functions

	#endregion

	#region Load Save Functions
    public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		// Set before base.Init so the jelly destroy effect is the one loaded.
		m_effectDestroyType = Const.EffectType.BoxJellyDestroy;
		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);
	}
	#endregion

	#region Ball Collision Functions
	public override void CollisionBall(Ball ball)
	{
		int discount = GetDiscount(ball.power);

		Discount(discount, true);

		if (m_duration > 0)
		{
			if (m_blockList.gameSlot.isMySelf == true)
			{
				// Always the plain box hit sound, and only on the local player's slot while the
				// jelly survives.
				SoundManager.Inst.PlaySfx(Const.SoundType.BoxHit);
			}
		}

        ShowEffectHit();
		if (ball.currSkillType != Const.SkillType.None)
		{
			SetSkillBall(ball, discount);
		}

		// Unlike the base, which chooses by IsIgnoreBlock, a jelly always calls
		// CollideIgnoreBlock.
		ball.CollideIgnoreBlock();
	}

	public override void TriggerBall(Ball ball)
	{
		if (ball.currSkillType == Const.SkillType.Electric)
		{
			int range = ball.currSkillData.GetParam(0);
		}
	}
	#endregion

    /// <summary>
    /// Stores the index of the CandyJellyGroup this jelly joins.
    /// </summary>
    public void SetJellyIdx(int jellyIdx)
    {
        m_jellyIdx = jellyIdx;
    }
    
}
