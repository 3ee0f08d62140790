using UnityEngine;

/// <summary>
/// One particle of an EffectUI: shown and played once m_delay seconds of the EffectUI's play
/// have passed.
/// </summary>
public class EffectUIParticle : MonoBehaviour
{
	public float m_delay = 0f;
	public EffectParticle m_effect;

	private bool m_isPlay = false;

	public bool isPlay { get { return m_isPlay; } }

	public void Reset()
	{
		m_isPlay = false;
		if (m_effect != null)
		{
			m_effect.Stop();
		}
		gameObject.SetActive(false);
	}

	public void CheckAndPlay(float time)
	{
		if (m_isPlay == true || time < m_delay)
		{
			return;
		}

		m_isPlay = true;
		gameObject.SetActive(true);
		if (m_effect != null)
		{
			m_effect.gameObject.SetActive(true);
			m_effect.Play();
		}
	}
}
