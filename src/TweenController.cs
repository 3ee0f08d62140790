using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a group of NGUI tweens as one open animation and another as the close animation. A
/// controller without close tweens closes by playing the open tweens backwards. Opening stops the
/// close tweens.
/// </summary>
public class TweenController : MonoBehaviour
{
	public TweenAnimList tweenOpenAnim;
	public TweenAnimList tweenCloseAnim;

	List<UITweener> GetOpenList()
	{
		return tweenOpenAnim != null ? tweenOpenAnim.GetTweenList() : new List<UITweener>();
	}

	List<UITweener> GetCloseList()
	{
		return tweenCloseAnim != null ? tweenCloseAnim.GetTweenList() : new List<UITweener>();
	}

	public void PlayTweenOpenAnim()
	{
		List<UITweener> close = GetCloseList();
		for (int i = 0; i < close.Count; ++i)
		{
			close[i].enabled = false;
		}

		List<UITweener> list = GetOpenList();
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].PlayForward();
			list[i].ResetToBeginning();
		}
	}

	public void PlayTweenCloseAnim()
	{
		List<UITweener> list = GetCloseList();
		if (list.Count == 0)
		{
			list = GetOpenList();
			for (int i = 0; i < list.Count; ++i)
			{
				list[i].enabled = true;
				list[i].PlayReverse();
			}
			return;
		}

		for (int i = 0; i < list.Count; ++i)
		{
			list[i].PlayForward();
			list[i].ResetToBeginning();
		}
	}

	/// <summary>
	/// The open animation ends with its latest tween (delay plus duration).
	/// </summary>
	public float GetPlayingTimeOpenAnim()
	{
		float time = 0f;
		List<UITweener> list = GetOpenList();
		for (int i = 0; i < list.Count; ++i)
		{
			time = Mathf.Max(time, list[i].delay + list[i].duration);
		}
		return time;
	}

	public void Reset()
	{
		ResetList(GetOpenList());
		ResetList(GetCloseList());
	}

	public void ResetTweenCloseAnim()
	{
		ResetList(GetCloseList());
	}

	public void SetTweenCloseAnimDuration(float duration)
	{
		List<UITweener> list = GetCloseList();
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].duration = duration;
		}
	}

	static void ResetList(List<UITweener> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].ResetToBeginning();
			list[i].enabled = false;
		}
	}
}
