/*
 * Merges the three serialized tween arrays into one UITweener list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tweens one animation of a TweenController plays together.
/// </summary>
[System.Serializable]
public class TweenAnimList
{
	public TweenScale[] tweenScaleList;
	public TweenPosition[] tweenPositionList;
	public TweenAlpha[] tweenAlphaList;

	public List<UITweener> GetTweenList()
	{
		// Builds a fresh list on every call, filled with the scale tweens first, then position,
		// then alpha; null arrays and null slots are skipped, so the list can be empty.
		List<UITweener> list = new List<UITweener>();
		Add(list, tweenScaleList);
		Add(list, tweenPositionList);
		Add(list, tweenAlphaList);
		return list;
	}

	static void Add(List<UITweener> list, UITweener[] tweens)
	{
		if (tweens == null)
		{
			return;
		}

		for (int i = 0; i < tweens.Length; ++i)
		{
			if (tweens[i] != null)
			{
				list.Add(tweens[i]);
			}
		}
	}
}
