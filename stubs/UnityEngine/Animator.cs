// Stand-in for the Unity engine (UnityEngine): Animator – Play(state) records the state and "plays"
// it for a set length on the frame clock (there is no animation data).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal float m_normalizedTime;
		/// <summary>0 when the state starts, 1 at its end (and after it).</summary>
		public float normalizedTime { get { return m_normalizedTime; } }
	}

	public class Animator : Behaviour
	{
		/// <summary>Host: the length in seconds of states without their own length (back to 1 on EngineHost.Reset).</summary>
		public static float defaultStateLength = 1f;
		/// <summary>Host: lengths of named states in seconds, e.g. animator.stateLengths["Win"] = 2f.</summary>
		public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		string m_state = "";
		float m_stateStart, m_startNormalized;

		/// <summary>Host helper: the state last given to Play ("" before any).</summary>
		public string currentState { get { return m_state; } }
		/// <summary>Host helper: how many times Play was called.</summary>
		public int playCount { get; private set; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_state = stateName ?? "";
			m_stateStart = Time.time;
			m_startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			playCount++;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length;
			if (!stateLengths.TryGetValue(m_state, out length)) length = defaultStateLength;
			float n = m_state.Length == 0 ? 1f : m_startNormalized + (Time.time - m_stateStart) / Mathf.Max(length, 1e-4f);
			return new AnimatorStateInfo { m_normalizedTime = Mathf.Min(n, 1f) };
		}
	}
}
