/*
 * Extension methods that shuffle a list or array in place with a Fisher-Yates pass, drawing from
 * one shared Random.
 */
using System;
using System.Collections.Generic;

public static class BaseShuffle
{
	private static Random m_random = new Random();

	public static void ShuffleList<T>(this List<T> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Next(i, Count) picks from i through the last index, so position i may keep its own
			// value.
			int swapIdx = m_random.Next(i, list.Count);

			T value = list[swapIdx];
			list[swapIdx] = list[i];
			list[i] = value;
		}
	}

	public static void ShuffleArray<T>(this T[] list)
	{
		for (int i = 0; i < list.Length; ++i)
		{
			int swapIdx = m_random.Next(i, list.Length);

			T value = list[swapIdx];
			list[swapIdx] = list[i];
			list[i] = value;
		}
	}
}
