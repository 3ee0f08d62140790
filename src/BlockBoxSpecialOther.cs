using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// A block of an opponent's board. Every cell there is this one box type; the block it stands for
/// (targetCSV) is given afterwards with InitBlockInfo and shown by its name.
/// </summary>
public class BlockBoxSpecialOther : BlockBoxSpecial 
{
	#region Public Variables
	public UILabel m_goName;
	#endregion

	#region Protected Variables
	protected CSVBlockInfo m_targetCSV;
	#endregion

	#region Getter/Setter
	public CSVBlockInfo targetCSV { get { return m_targetCSV; } }
	#endregion

	#region Load Save Functions
	public override void Init(BlockList blockList, int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect)
	{
		m_targetCSV = null;

		base.Init(blockList, x, y, csv, initDuration, showCreateEffect);
	}

	public void InitBlockInfo(CSVBlockInfo csv)
	{
		m_targetCSV = csv;

		if (m_goName != null)
		{
			m_goName.text = (csv != null) ? csv.name : "";
		}
	}
	#endregion
}
