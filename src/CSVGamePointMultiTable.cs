/*
 * Pairs a minimum box-destroy count with a multiplier percentage, both kept in SecInt fields
 * behind int properties.
 */
using UnityEngine;

public class CSVGamePointMultiTable
{
	SecInt m_boxDestroyMin = new SecInt(0);
	public int boxDestroyMin { get { return m_boxDestroyMin.Data; } set { m_boxDestroyMin.Data = value; } }
	SecInt m_multiplePercent = new SecInt(0);
	public int multiplePercent { get { return m_multiplePercent.Data; } set { m_multiplePercent.Data = value; } }
}
