// Stand-in for the NGUI toolkit (Tasharen Entertainment): UITweener and the tweens TweenAlpha,
// TweenColor, TweenPosition, TweenScale – the value goes from→to over duration after delay, on the
// unscaled frame clock (NGUI's default), then the tween disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	float amountPerDelta { get { return duration > 0f ? mDirection / duration : 1000f * mDirection; } }

	// As NGUI: sample at once on Start, then advance every Update.
	protected virtual void Start() { DoUpdate(); }
	protected virtual void Update() { DoUpdate(); }
	protected virtual void OnDisable() { mStarted = false; }

	void DoUpdate()
	{
		float delta = Time.unscaledDeltaTime, time = Time.unscaledTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;
		mFactor += duration == 0f ? mDirection : amountPerDelta * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) enabled = true;
		if (gameObject.activeInHierarchy) DoUpdate();
	}
	// Back to the start of the current direction (from when forward, to when reversed); the delay counts again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	protected override void OnUpdate(float factor)
	{
		UIRect r = GetComponent<UIRect>();
		if (r != null) r.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}
