/*
 * Fixed stage layout: a stage number, a block count and arrays of StageRow keyed by int, each row
 * holding a block key and a box duration in SecInt fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSVStageFixedTable
{
	public enum Type
	{
		BlockKey,
		BoxDuration,
	}

	SecInt m_stageNum = new SecInt(0);
	public int stageNum { get { return m_stageNum.Data; } set { m_stageNum.Data = value; } }
	SecInt m_blockCount = new SecInt(0);
	public int blockCount { get { return m_blockCount.Data; } set { m_blockCount.Data = value; } }
	public class StageRow
	{
		SecInt m_blockKey = new SecInt(0);
		public int blockKey { get { return m_blockKey.Data; } set { m_blockKey.Data = value; } }
		SecInt m_boxDuration = new SecInt(0);
		public int boxDuration { get { return m_boxDuration.Data; } set { m_boxDuration.Data = value; } }
	}
	/// <summary>
	/// SortedDictionary makes enumeration run in ascending key order, and the rows property returns
	/// this same instance, so callers fill it directly.
	/// </summary>
	SortedDictionary<int, StageRow[]> m_rows = new SortedDictionary<int, StageRow[]>();
	public SortedDictionary<int, StageRow[]> rows { get { return m_rows; } }
}
