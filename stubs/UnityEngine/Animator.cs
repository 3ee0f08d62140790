// Stand-in for the Unity engine (UnityEngine): Animator – Play(state) records the state and "plays"
// it for a set length on the frame clock (no animation data); parameters are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal float m_normalizedTime, m_length;
		internal bool m_loop;
		public float normalizedTime { get { return m_normalizedTime; } }
		public float length { get { return m_length; } }
		public bool loop { get { return m_loop; } }
		public int shortNameHash { get { return Animator.StringToHash(m_name ?? ""); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_name ?? "")); } }
		public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
	}

	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public class Animator : Behaviour
	{
		/// <summary>Host: the length in seconds of states without their own length (reset to 1 by EngineHost.Reset).</summary>
		public static float defaultStateLength = 1f;
		/// <summary>Host: lengths of named states (seconds), e.g. animator.stateLengths["Win"] = 2f.</summary>
		public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		/// <summary>Host: states that loop (normalizedTime keeps growing, Unity-like).</summary>
		public readonly HashSet<string> loopingStates = new HashSet<string>();
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		string m_state = "";
		float m_stateStart, m_startNormalized;
		int m_playCount;

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public bool applyRootMotion { get; set; }
		public object runtimeAnimatorController { get; set; }

		/// <summary>Host helper: the state last given to Play / CrossFade ("" before any).</summary>
		public string currentState { get { return m_state; } }
		/// <summary>Host helper: how many times Play / CrossFade was called.</summary>
		public int playCount { get { return m_playCount; } }

		float Clock { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time; } }
		float StateLength
		{
			get { float l; return stateLengths.TryGetValue(m_state, out l) ? l : defaultStateLength; }
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_state = stateName ?? "";
			m_stateStart = Clock;
			m_startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			m_playCount++;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

		// normalizedTime: 0 at the start of the state, 1 at its end; stays at 1 afterwards unless looping.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_name = m_state;
			info.m_length = StateLength;
			info.m_loop = loopingStates.Contains(m_state);
			float n = m_state.Length == 0 ? 1f : m_startNormalized + (Clock - m_stateStart) * speed / Mathf.Max(StateLength, 1e-4f);
			info.m_normalizedTime = info.m_loop ? n : Mathf.Min(n, 1f);
			return info;
		}
		public bool IsInTransition(int layerIndex) { return false; }
		public void Update(float deltaTime) { m_stateStart -= deltaTime; }
		public void Rebind() { m_state = ""; }

		public void SetTrigger(string name) { m_params[name] = true; }
		public void ResetTrigger(string name) { m_params.Remove(name); }
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		/// <summary>Host helper: true if SetTrigger(name) was called and not reset.</summary>
		public bool IsTriggerSet(string name) { return m_params.ContainsKey(name) && m_params[name] is bool && (bool)m_params[name]; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = 0;
				foreach (char c in name) h = h * 31 + c;
				return h;
			}
		}
	}
}
