// Stand-in for the Unity engine (UnityEngine): AudioClip (a length, no samples), AudioSource (plays
// a clip for its length on the unscaled frame clock), AudioListener.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Host: the length of clips whose length was not set (reset to 1 s by EngineHost.Reset).</summary>
		public static float defaultLength = 1f;
		float m_length = -1f;
		/// <summary>Seconds; settable by the host (not in Unity).</summary>
		public float length { get { return m_length < 0f ? defaultLength : m_length; } set { m_length = value; } }
		public int channels { get { return 2; } }
		public int frequency { get { return 44100; } }
		public int samples { get { return (int)(length * frequency); } }
		public bool LoadAudioData() { return true; }
	}

	public class AudioBehaviour : Behaviour { }

	public sealed class AudioSource : AudioBehaviour
	{
		AudioClip m_clip;
		bool m_playing, m_paused;
		float m_startTime, m_pausedAt;

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;

		/// <summary>Host helper: the clips given to PlayOneShot, in order.</summary>
		public readonly System.Collections.Generic.List<AudioClip> oneShots = new System.Collections.Generic.List<AudioClip>();

		// Playing while started, not paused, and (looping or) within the clip's length.
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused || m_clip == null || !isActiveAndEnabled) return false;
				if (loop) return true;
				return Time.realtimeSinceStartup - m_startTime < m_clip.length;
			}
		}
		public float time
		{
			get
			{
				if (!m_playing || m_clip == null) return 0f;
				float t = (m_paused ? m_pausedAt : Time.realtimeSinceStartup) - m_startTime;
				if (loop && m_clip.length > 0f) t %= m_clip.length;
				return Mathf.Min(t, m_clip.length);
			}
			set { m_startTime = Time.realtimeSinceStartup - value; }
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
			m_startTime = Time.realtimeSinceStartup;
		}
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_startTime += delay; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
		public void Stop() { m_playing = false; m_paused = false; }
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

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
