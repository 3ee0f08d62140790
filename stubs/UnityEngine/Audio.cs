// Stand-in for the Unity engine (UnityEngine): AudioClip (a length, no samples) and AudioSource
// (plays a clip for its length on the unscaled frame clock).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Host: the length of clips whose length was not set (back to 1 s on EngineHost.Reset).</summary>
		public static float defaultLength = 1f;
		float m_length = -1f;
		/// <summary>Seconds; settable by the host (not in Unity).</summary>
		public float length { get { return m_length < 0f ? defaultLength : m_length; } set { m_length = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_playing, m_paused;
		float m_startTime, m_pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// Playing from Play until Stop or the clip's end (never ends when looping); not while paused
		// or while the object is inactive.
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused || clip == null || !isActiveAndEnabled) return false;
				return loop || Time.realtimeSinceStartup - m_startTime < clip.length;
			}
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
			m_startTime = Time.realtimeSinceStartup;
		}
		public void Stop() { m_playing = m_paused = false; }
		public void Pause()
		{
			if (!m_playing || m_paused) return;
			m_paused = true;
			m_pausedAt = Time.realtimeSinceStartup;
		}
		public void UnPause()
		{
			if (!m_paused) return;
			m_paused = false;
			m_startTime += Time.realtimeSinceStartup - m_pausedAt;
		}
	}
}
