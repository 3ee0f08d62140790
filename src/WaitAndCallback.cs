using UnityEngine;
using System;

/// <summary>
/// Sits on a pooled audio object: calls back with the stored value once the wait is over, in real
/// seconds as the audio plays (SoundManager uses it to learn that a block-hit clip has ended). A new SetCallback before the
/// wait is over first settles the pending one, so every call is answered exactly once.
/// </summary>
public class WaitAndCallback : MonoBehaviour
{
	float m_endTime = 0.0f;
	float m_value = 0.0f;
	Action<float> m_callback = null;

	public void SetCallback(float wait, float value, Action<float> func)
	{
		Fire();

		m_endTime = RealTime.time + wait;
		m_value = value;
		m_callback = func;
	}

	void Update()
	{
		if (m_callback != null && RealTime.time >= m_endTime)
		{
			Fire();
		}
	}

	void OnDestroy()
	{
		m_callback = null;
	}

	void Fire()
	{
		Action<float> callback = m_callback;
		m_callback = null;
		if (callback != null)
		{
			callback(m_value);
		}
	}
}
