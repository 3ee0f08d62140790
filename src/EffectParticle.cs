using UnityEngine;

/// <summary>
/// A particle effect made from an EffectInfo prefab. It counts as playing from Play until
/// m_playingTime seconds have passed (a looping effect until Stop), or until it is hidden.
/// </summary>
public class EffectParticle : MonoBehaviour
{
	public float m_playingTime = 1.0f;
	public bool m_loop = false;

	private bool m_isPlaying = false;
	private float m_playStartTime = 0f;

	void OnDisable()
	{
		m_isPlaying = false;
	}

	public void Play()
	{
		m_isPlaying = true;
		m_playStartTime = Time.time;
	}

	public void Stop()
	{
		m_isPlaying = false;
	}

	public bool IsPlaying()
	{
		if (m_isPlaying == false)
		{
			return false;
		}

		if (m_loop == false && Time.time - m_playStartTime >= m_playingTime)
		{
			m_isPlaying = false;
		}

		return m_isPlaying;
	}
}
