using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// Makes the lines of blocks that come into a board, from the stage's StageTable row: a fixed
/// stage takes its StageFixedTable rows as they are; any other stage deals its counts of boxes,
/// blanks, items and special blocks at random over rowCnt lines. Past the last line the lines are
/// blank. A line is a BlockInfo[7] (the BlockInfo rows, no blocks yet); GetBlockDuration gives
/// each cell's box duration (0: the board decides).
/// </summary>
public class BlockMapCreator
{
	#region Defines
	/// <summary>
	/// BlockInfo.blockIndex of the boxes (blockType Box). The table's triangle, double, two and a
	/// half and half boxes are normal boxes of that many times the duration.
	/// </summary>
	public enum BoxIndex
	{
		Normal = 0,
		Attacked = 1,
	}
	#endregion

	#region Variables
	protected GameSlotType.SlotType m_slotType = GameSlotType.SlotType.None;
	protected int m_stageNum = 0;
	protected CSVStageTable m_csvStage;
	protected int m_lineCount = 0;
	protected List<int[]> m_durationList = new List<int[]>();
	protected List<CSVBlockInfo> m_stageCells = new List<CSVBlockInfo>();
	protected List<int> m_stageDurations = new List<int>();
	#endregion

	#region Getter/Setter
	public int stageNum { get { return m_stageNum; } }
	public CSVStageTable csvStage { get { return m_csvStage; } }
	/// <summary>
	/// Lines a stage has (0: no end).
	/// </summary>
	public virtual int lineCountMax { get { return m_csvStage != null ? m_csvStage.rowCnt : 0; } }
	public virtual int ballCount { get { return m_csvStage != null ? m_csvStage.ballCnt : 0; } }
	public virtual int durationNum { get { return m_csvStage != null ? m_csvStage.durationNum : 0; } }
	#endregion

	/// <summary>
	/// Starts over with no lines made and no table row.
	/// </summary>
	protected void ResetLines(GameSlotType.SlotType slotType, int stageNum)
	{
		m_slotType = slotType;
		m_stageNum = stageNum;
		m_lineCount = 0;
		m_durationList.Clear();
		m_stageCells.Clear();
		m_stageDurations.Clear();
		m_csvStage = null;
	}

	public virtual void Init(GameSlotType.SlotType slotType, int stageNum)
	{
		ResetLines(slotType, stageNum);
		if (CSVManager.Inst.stageTable.TryGetValue(stageNum, out m_csvStage) == false)
		{
			Debug.LogError("[BlockMapCreator] Invalid StageNum : " + stageNum);
			return;
		}

		CSVStageFixedTable fixedTable;
		if (m_csvStage.fixedTable == 1 && CSVManager.Inst.stageFixedTable.TryGetValue(stageNum, out fixedTable))
		{
			InitFixed(fixedTable);
		}
		else
		{
			InitRandom();
		}
	}

	void InitFixed(CSVStageFixedTable fixedTable)
	{
		foreach (KeyValuePair<int, CSVStageFixedTable.StageRow[]> pair in fixedTable.rows)
		{
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				CSVBlockInfo csv = null;
				CSVManager.Inst.blockInfo.TryGetValue(pair.Value[x].blockKey, out csv);
				m_stageCells.Add(csv);
				m_stageDurations.Add(pair.Value[x].boxDuration);
			}
		}
	}

	void InitRandom()
	{
		CSVStageTable t = m_csvStage;
		List<CSVBlockInfo> cells = new List<CSVBlockInfo>();
		List<int> durations = new List<int>();

		AddCells(cells, durations, GetBoxInfo(BoxIndex.Normal), t.box, t.durationNum);
		AddCells(cells, durations, GetBoxInfo(BoxIndex.Normal), t.triangle, t.durationNum);
		AddCells(cells, durations, GetBoxInfo(BoxIndex.Normal), t.boxDouble, t.durationNum * 2);
		AddCells(cells, durations, GetBoxInfo(BoxIndex.Normal), t.boxDoublepointfive, t.durationNum * 5 / 2);
		AddCells(cells, durations, GetBoxInfo(BoxIndex.Normal), t.boxHalf, Mathf.Max(1, t.durationNum / 2));
		for (int i = 0; i < t.item; ++i)
		{
			AddCells(cells, durations, CSVManager.Inst.GetBlockInfoRandom(Const.BlockType.Item), 1, 1);
		}
		for (int i = 0; i < t.block_special.Length; ++i)
		{
			CSVBlockInfo csv;
			if (t.block_special[i].blockKey != 0 && CSVManager.Inst.blockInfo.TryGetValue(t.block_special[i].blockKey, out csv))
			{
				AddCells(cells, durations, csv, t.block_special[i].blockCount, t.block_special[i].blockDuration);
			}
		}

		// The rest of the stage's cells are blank.
		int cellCount = Mathf.Max(t.rowCnt * GameValue.BBTAN_BLOCK_COUNT_X, cells.Count);
		while (cells.Count < cellCount)
		{
			cells.Add(null);
			durations.Add(0);
		}

		List<int> order = new List<int>();
		for (int i = 0; i < cells.Count; ++i)
		{
			order.Add(i);
		}
		BaseShuffle.ShuffleList(order);

		for (int i = 0; i < order.Count; ++i)
		{
			m_stageCells.Add(cells[order[i]]);
			m_stageDurations.Add(durations[order[i]]);
		}
	}

	static void AddCells(List<CSVBlockInfo> cells, List<int> durations, CSVBlockInfo csv, int count, int duration)
	{
		if (csv == null)
		{
			return;
		}

		for (int i = 0; i < count; ++i)
		{
			cells.Add(csv);
			durations.Add(duration);
		}
	}

	/// <summary>
	/// The Box row of the kind (null when the table has none).
	/// </summary>
	public static CSVBlockInfo GetBoxInfo(BoxIndex boxIndex)
	{
		List<CSVBlockInfo> group;
		if (CSVManager.Inst.blockGroup.TryGetValue(Const.BlockType.Box, out group) == false || group.Count == 0)
		{
			return null;
		}

		for (int i = 0; i < group.Count; ++i)
		{
			if (group[i].blockIndex == (int)boxIndex)
			{
				return group[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Appends the next line to blockMap.
	/// </summary>
	public void AddBlockMap(List<BlockInfo[]> blockMap)
	{
		int[] durations = new int[GameValue.BBTAN_BLOCK_COUNT_X];
		BlockInfo[] line = CreateLine(m_lineCount, durations);
		blockMap.Add(line);
		m_durationList.Add(durations);
		m_lineCount++;
	}

	protected virtual BlockInfo[] CreateLine(int lineIdx, int[] durations)
	{
		BlockInfo[] line = new BlockInfo[GameValue.BBTAN_BLOCK_COUNT_X];
		for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
		{
			int idx = lineIdx * GameValue.BBTAN_BLOCK_COUNT_X + x;
			if (idx < m_stageCells.Count)
			{
				line[x].Set(m_stageCells[idx], null);
				durations[x] = m_stageDurations[idx];
			}
		}
		return line;
	}

	/// <summary>
	/// Box duration of cell x of line lineIdx (0 when the line has none of its own).
	/// </summary>
	public int GetBlockDuration(int lineIdx, int x)
	{
		if (lineIdx < 0 || lineIdx >= m_durationList.Count)
		{
			return 0;
		}
		return m_durationList[lineIdx][x];
	}

	/// <summary>
	/// How many lines come in: at the start (isFirst) the stage's firstRowCnt, then turnRowCnt
	/// each turn (at least one).
	/// </summary>
	public virtual int GetBlockNextTurnLineCount(bool isFirst)
	{
		if (m_csvStage == null)
		{
			return 1;
		}

		return Mathf.Max(1, isFirst ? m_csvStage.firstRowCnt : m_csvStage.turnRowCnt);
	}

	/// <summary>
	/// Every line of a finite stage has come in.
	/// </summary>
	public bool IsEndBlockMap(int lineIdx)
	{
		return lineCountMax > 0 && lineIdx >= lineCountMax;
	}
}
