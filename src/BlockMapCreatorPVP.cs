using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// Lines of a match: endless, one a turn, from a StagePVPTable row of the slot type picked at
/// random. Each cell is drawn with the row's counts as weights (the box kinds, blank, item, coin
/// (a blank here) and the special blocks); durations are the board's, so every box kind is a
/// normal box.
/// </summary>
public class BlockMapCreatorPVP : BlockMapCreator
{
	#region Variables
	protected CSVStagePVPTable m_csvPVP;
	#endregion

	#region Getter/Setter
	public override int lineCountMax { get { return 0; } }
	public override int ballCount { get { return m_csvPVP != null ? m_csvPVP.ballCnt : 0; } }
	public override int durationNum { get { return m_csvPVP != null ? m_csvPVP.durationNum : 0; } }
	#endregion

	public override void Init(GameSlotType.SlotType slotType, int stageNum)
	{
		ResetLines(slotType, stageNum);
		m_csvPVP = null;

		List<CSVStagePVPTable> list;
		if (CSVManager.Inst.stagePVPTable.TryGetValue((int)slotType, out list) && list.Count > 0)
		{
			m_csvPVP = list[Random.Range(0, list.Count)];
		}
		else
		{
			Debug.LogError("[BlockMapCreatorPVP] No StagePVPTable for SlotType : " + slotType);
		}
	}

	protected override BlockInfo[] CreateLine(int lineIdx, int[] durations)
	{
		BlockInfo[] line = new BlockInfo[GameValue.BBTAN_BLOCK_COUNT_X];
		if (m_csvPVP == null)
		{
			return line;
		}

		List<CSVBlockInfo> kinds = new List<CSVBlockInfo>();
		List<int> weights = new List<int>();
		AddKind(kinds, weights, GetBoxInfo(BoxIndex.Normal), m_csvPVP.box + m_csvPVP.triangle + m_csvPVP.boxDouble + m_csvPVP.boxDoublepointfive + m_csvPVP.boxHalf);
		AddKind(kinds, weights, null, m_csvPVP.blank + m_csvPVP.coin);
		if (m_csvPVP.item > 0)
		{
			AddKind(kinds, weights, CSVManager.Inst.GetBlockInfoRandom(Const.BlockType.Item), m_csvPVP.item);
		}
		for (int i = 0; i < m_csvPVP.block_special.Length; ++i)
		{
			CSVBlockInfo csv;
			if (m_csvPVP.block_special[i].blockKey != 0 && CSVManager.Inst.blockInfo.TryGetValue(m_csvPVP.block_special[i].blockKey, out csv))
			{
				AddKind(kinds, weights, csv, m_csvPVP.block_special[i].blockCount);
			}
		}

		int total = 0;
		for (int i = 0; i < weights.Count; ++i)
		{
			total += weights[i];
		}

		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X && total > 0; ++x)
		{
			int r = Random.Range(0, total);
			for (int i = 0; i < weights.Count; ++i)
			{
				if (r < weights[i])
				{
					line[x].Set(kinds[i], null);
					break;
				}
				r -= weights[i];
			}
		}
		return line;
	}

	static void AddKind(List<CSVBlockInfo> kinds, List<int> weights, CSVBlockInfo csv, int weight)
	{
		if (weight <= 0 || (csv == null && kinds.Contains(null)))
		{
			return;
		}

		kinds.Add(csv);
		weights.Add(weight);
	}

	public override int GetBlockNextTurnLineCount(bool isFirst)
	{
		return 1;
	}
}
