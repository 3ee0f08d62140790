using UnityEngine;

/// <summary>
/// The black screen between stages. SetFadeOut darkens it over m_fadeDuration (StageManager waits
/// that long before it swaps the stages), SetFadeIn clears it again. Runs on RealTime, so the
/// game's timeScale does not stretch it.
/// </summary>
public class FadeInOutManager : MonoBehaviour
{
	public UIPanel m_panelFade;
	public GameObject m_goFade;
	/// <summary>
	/// The match intro shown over the fade on the way from the lobby into a match.
	/// </summary>
	public GameObject m_goMatchToGame;
	public float m_fadeDuration = 0.5f;

	float m_alphaFrom = 0.0f;
	float m_alphaTo = 0.0f;
	float m_fadeStartTime = 0.0f;
	bool m_fading = false;

	static FadeInOutManager m_inst = null;
	public static FadeInOutManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				GameObject go = GameObject.Find("FadeInOutManager");
				m_inst = go.GetComponent<FadeInOutManager>();
			}
			return m_inst;
		}
	}

	void Awake()
	{
		// The game starts on a black screen; the first stage fades in.
		SetAlpha(1.0f);
		if (m_goMatchToGame != null) m_goMatchToGame.SetActive(false);
	}

	public void SetFadeOut()
	{
		Debug.Log("[Fade] Fade out");
		StartFade(1.0f);
	}

	public void SetFadeIn()
	{
		Debug.Log("[Fade] Fade in");
		StartFade(0.0f);
	}

	/// <summary>
	/// Shows the match intro for the slot type until the next fade-in has finished.
	/// </summary>
	public void EnableMatchToGameStage(GameSlotType.SlotType slotType, GameUserInfo gameUserInfo)
	{
		Debug.Log("[Fade] Match intro : " + slotType);

		if (m_goMatchToGame != null) m_goMatchToGame.SetActive(true);
	}

	void StartFade(float alphaTo)
	{
		m_alphaFrom = m_panelFade != null ? m_panelFade.alpha : 1.0f - alphaTo;
		m_alphaTo = alphaTo;
		m_fadeStartTime = RealTime.time;
		m_fading = true;

		if (m_goFade != null) m_goFade.SetActive(true);
	}

	void Update()
	{
		if (!m_fading) return;

		float rate = m_fadeDuration > 0.0f ? (RealTime.time - m_fadeStartTime) / m_fadeDuration : 1.0f;
		if (rate >= 1.0f)
		{
			m_fading = false;
			SetAlpha(m_alphaTo);
			return;
		}
		SetAlpha(Mathf.Lerp(m_alphaFrom, m_alphaTo, rate));
	}

	void SetAlpha(float alpha)
	{
		if (m_panelFade != null) m_panelFade.alpha = alpha;

		// Fully clear: the fade object stops covering the screen and the match intro ends.
		if (alpha <= 0.0f)
		{
			if (m_goFade != null) m_goFade.SetActive(false);
			if (m_goMatchToGame != null) m_goMatchToGame.SetActive(false);
		}
	}
}
