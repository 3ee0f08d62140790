using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// The plain numbered box. An ice flower can freeze it: while frozen it takes no hits, and the
/// ice melts after the given number of turn ends.
/// </summary>
public class BlockBoxNormal : BlockBox 
{
	#region Public Variables
	public GameObject m_goIce;
	#endregion

	#region Protected Variables
	protected int m_iceTurn = 0;
	#endregion

	#region Getter/Setter
	public int iceTurn { get { return m_iceTurn; } }
	#endregion

	#region Load Save Functions
	public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);

		SetStateIce(0);
	}

	public override void LoadFromParam(int[] param)
	{
		base.LoadFromParam(param);

		SetStateIce(param[m_paramIdx]);
		m_paramIdx++;
	}

	public override void SaveToParam(int[] param)
	{
		base.SaveToParam(param);

		param[m_paramIdx] = m_iceTurn;
		m_paramIdx++;
	}
	#endregion

	#region Ice Functions
	public bool IsStateIce()
	{
		return m_iceTurn > 0;
	}

	/// <summary>
	/// Freezes the box for iceTurn turn ends (0 melts it).
	/// </summary>
	public void SetStateIce(int iceTurn)
	{
		m_iceTurn = Mathf.Max(0, iceTurn);

		if (m_goIce != null)
		{
			m_goIce.SetActive(m_iceTurn > 0);
		}
	}

	public override bool IsEnableDiscount()
	{
		if (IsStateIce() == true)
		{
			return false;
		}

		return base.IsEnableDiscount();
	}

	public override void StartTurnEnd()
	{
		base.StartTurnEnd();

		if (m_iceTurn > 0)
		{
			SetStateIce(m_iceTurn - 1);
		}
	}
	#endregion
}
