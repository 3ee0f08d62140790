// Stand-in for the Unity engine (UnityEngine): the player loop. NOT a Unity class – the host
// (example/ and the tests) drives frames through it: EngineHost.Step / Run / Reset.
// Also Time, the clock the frame loop advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Time.time and Time.realtimeSinceStartup after Reset (Unity's clock is above 0 when scripts run).</summary>
		public const float StartTime = 1f;
		/// <summary>When true, an exception thrown by a script (Update, coroutine, message...) is rethrown
		/// to the host; when false (Unity's way, the default) it is logged as LogType.Exception and the frame goes on.</summary>
		public static bool ThrowExceptions;

		internal static int s_suspendLifecycle;
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_behaviours = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static GameObject s_prefabRoot;
		internal static int s_pendingScene = -1;
		static bool s_inStep;

		// ---------------- host API ----------------

		/// <summary>One frame: advances the clocks by deltaTime (Time.time by deltaTime * Time.timeScale),
		/// then pending Start calls, Update, coroutines, LateUpdate, then pending Destroy and LoadScene.</summary>
		public static void Step(float deltaTime)
		{
			if (s_inStep) throw new InvalidOperationException("EngineHost.Step called from inside a frame");
			s_inStep = true;
			try
			{
				Time.Advance(deltaTime);
				RunStarts();
				foreach (Component c in s_behaviours.ToArray())
					if (c.m_live && c.m_started && !c.m_destroyed) CallFrame(c, 0);
				RunCoroutines();
				foreach (Component c in s_behaviours.ToArray())
					if (c.m_live && c.m_started && !c.m_destroyed) CallFrame(c, 1);
				ProcessDestroys();
				if (s_pendingScene >= 0) SceneManagement.SceneManager.DoLoad();
				s_behaviours.RemoveAll(c => c.m_destroyed);
			}
			finally { s_inStep = false; }
		}

		/// <summary>Steps frames of 'step' seconds until 'seconds' have passed (at least one frame).</summary>
		public static void Run(float seconds, float step = 1f / 30f)
		{
			if (step <= 0f) step = 1f / 30f;
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / step - 1e-4));
			for (int i = 0; i < frames; i++) Step(step);
		}

		/// <summary>Destroys every object (OnDisable/OnDestroy are called), drops coroutines, pending
		/// Destroy/LoadScene, registered and cached resources and logs (Debug.logs, Application.openedURLs), puts the clocks back to StartTime
		/// (timeScale 1, frameCount 0), Screen.sleepTimeout and Application.targetFrameRate to their defaults.
		/// Keeps: Application.isEditor/dataPath, PlayerPrefs (file and values), registered scenes.</summary>
		public static void Reset()
		{
			bool throwing = ThrowExceptions;
			ThrowExceptions = false;
			for (int pass = 0; pass < 4 && s_objects.Count > 0; pass++)
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (go.m_destroyed || go.transform.m_parent != null) continue;
					try { DestroyNow(go); }
					catch (Exception) { }
				}
				s_objects.RemoveAll(g => g.m_destroyed);
			}
			foreach (GameObject go in s_objects) go.m_destroyed = true;
			s_objects.Clear();
			s_behaviours.Clear();
			foreach (Coroutine c in s_coroutines) c.m_done = true;
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_prefabRoot = null;
			s_pendingScene = -1;
			s_suspendLifecycle = 0;
			Time.ResetClock();
			lock (Debug.logs) Debug.logs.Clear();
			Application.openedURLs.Clear();
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Resources.ClearCache();
			AudioClip.defaultLength = 1f;
			Animator.defaultStateLength = 1f;
			global::UICamera.currentCamera = null;
			global::UICamera.currentTouch = null;
			ThrowExceptions = throwing;
		}

		/// <summary>An inactive root object ("[Prefabs]", kept across LoadScene) under which prefabs
		/// live: a prefab keeps activeSelf = true but gets no Awake/Update and GameObject.Find does
		/// not see it; its Instantiate copies come out active (as from a Unity prefab asset).</summary>
		internal static GameObject PrefabRoot
		{
			get
			{
				if (s_prefabRoot == null)
				{
					s_prefabRoot = new GameObject("[Prefabs]");
					s_prefabRoot.m_activeSelf = false;
					s_prefabRoot.m_dontDestroyOnLoad = true;
				}
				return s_prefabRoot;
			}
		}

		/// <summary>Moves 'go' under PrefabRoot (call it right after new GameObject, before AddComponent,
		/// so no Awake runs) and returns it.</summary>
		public static GameObject AsPrefab(GameObject go)
		{
			go.transform.SetParent(PrefabRoot.transform, false);
			return go;
		}

		/// <summary>Makes Resources.Load(path, ...) return 'asset' (e.g. a prefab built by the host).</summary>
		public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

		/// <summary>Messages of type Error or Exception logged since the last Reset.</summary>
		public static List<string> Errors
		{
			get
			{
				List<string> res = new List<string>();
				lock (Debug.logs)
					foreach (Debug.LogEntry e in Debug.logs)
						if (e.type == LogType.Error || e.type == LogType.Exception) res.Add(e.message);
				return res;
			}
		}

		// ---------------- object registry and lifecycle ----------------

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static GameObject[] AllGameObjects()
		{
			s_objects.RemoveAll(g => g.m_destroyed);
			return s_objects.ToArray();
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c is MonoBehaviour) s_behaviours.Add(c);
			RefreshComponent(c);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (s_suspendLifecycle > 0 || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.m_gameObject.transform.m_parent == go.transform) RefreshTree(child.m_gameObject);
		}

		// Awake on first activation, then OnEnable/OnDisable when "enabled and active" really changes.
		internal static void RefreshComponent(Component c)
		{
			if (s_suspendLifecycle > 0 || c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!c.m_awoken && c.m_gameObject.activeInHierarchy)
			{
				c.m_awoken = true;
				Call(c, "Awake");
				if (c.m_destroyed) return;
			}
			bool active = c.m_gameObject.activeInHierarchy;
			bool live = active && mb.m_enabled;
			if (live != c.m_live)
			{
				c.m_live = live;
				Call(c, live ? "OnEnable" : "OnDisable");
			}
			if (!active) StopCoroutines(mb, co => true);
		}

		internal static void ScheduleDestroy(Object obj) { s_pendingDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray()) Disable(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_awoken && !c.m_destroyed) { c.m_awoken = false; Call(c, "OnDestroy"); }
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components) KillComponent(c);
					g.m_destroyed = true;
				}
				Transform t = go.transform;
				if (t.m_parent != null) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
				return;
			}
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				Disable(comp);
				if (comp.m_awoken) { comp.m_awoken = false; Call(comp, "OnDestroy"); }
				KillComponent(comp);
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			obj.OnDestroyedInternal();
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform c in go.transform.m_children.ToArray()) CollectTree(c.m_gameObject, tree);
		}

		static void Disable(Component c)
		{
			if (!c.m_live || c.m_destroyed) return;
			c.m_live = false;
			Call(c, "OnDisable");
		}

		static void KillComponent(Component c)
		{
			c.m_destroyed = true;
			c.m_live = false;
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (Component c in s_behaviours.ToArray())
				{
					if (!c.m_live || c.m_started || c.m_destroyed) continue;
					c.m_started = true;
					any = true;
					Call(c, "Start");
				}
				if (!any) break;
			}
		}

		static void ProcessDestroys()
		{
			while (s_pendingDestroy.Count > 0)
			{
				Object[] due = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in due) DestroyNow(o);
			}
		}

		// ---------------- reflection ----------------

		// Finds a method by name through the class hierarchy (private ones of base classes too):
		// with no parameter, or one parameter that accepts 'arg'.
		internal static MethodInfo FindMethod(Type type, string name, object arg, bool noParameter = false)
		{
			(Type, string, Type) key = (type, name, noParameter ? typeof(void) : arg == null ? null : arg.GetType());
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			MethodInfo zero = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { if (zero == null) zero = m; }
					else if (!noParameter && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
				}
			}
			if (found == null) found = zero;
			s_methods[key] = found;
			return found;
		}

		class Frame { public MethodInfo update, lateUpdate; }
		static readonly Dictionary<Type, Frame> s_frame = new Dictionary<Type, Frame>();
		static void CallFrame(Component c, int which)
		{
			Frame f = c.m_frame as Frame;
			Type t = c.GetType();
			if (f == null && !s_frame.TryGetValue(t, out f))
			{
				s_frame[t] = f = new Frame
				{
					update = FindMethod(t, "Update", null, true),
					lateUpdate = FindMethod(t, "LateUpdate", null, true)
				};
			}
			c.m_frame = f;
			MethodInfo m = which == 0 ? f.update : f.lateUpdate;
			if (m != null) Run(c, m, null);
		}

		static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, null, true);
			if (m != null) Run(c, m, null);
		}

		// SendMessage: calls the method if the component has it; false if not.
		internal static bool Invoke(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg);
			if (m == null) return false;
			Run(c, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
			return true;
		}

		static void Run(Component c, MethodInfo m, object[] args)
		{
			try
			{
				IEnumerator e = m.Invoke(c, args) as IEnumerator;
				if (e != null && c is MonoBehaviour && !c.m_destroyed) StartCoroutine((MonoBehaviour)c, e, m.Name);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
		}

		static void Report(Exception ex)
		{
			if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
			Debug.LogException(ex);
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null");
				return null;
			}
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_methodName = methodName;
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && !co.m_done && match(co)) { co.m_done = true; s_coroutines.Remove(co); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && IsReady(co)) Advance(co);
		}

		static bool IsReady(Coroutine co)
		{
			if (Time.frameCount <= co.m_yieldFrame) return false;
			object w = co.m_wait;
			if (w is WaitForSeconds) return Time.time >= co.m_until;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				object cur;
				try
				{
					if (!co.m_routine.MoveNext()) { Finish(co); return; }
					cur = co.m_routine.Current;
				}
				catch (Exception ex)
				{
					Finish(co);
					Report(ex);
					return;
				}
				if (co.m_done) return;
				co.m_yieldFrame = Time.frameCount;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null)
					cur = StartCoroutine(co.m_owner, nested, null);
				co.m_wait = cur;
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) co.m_until = Time.time + ws.m_Seconds;
				Coroutine child = cur as Coroutine;
				if (child != null)
				{
					if (child.m_done) continue;
					child.m_waiters.Add(co);
				}
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
			foreach (Coroutine w in co.m_waiters.ToArray())
				if (!w.m_done && w.m_wait == (object)co) Advance(w);
			co.m_waiters.Clear();
		}
	}

	public static class Time
	{
		// kept in double so long runs of small frames do not drift
		static double s_time = EngineHost.StartTime, s_unscaled = EngineHost.StartTime;
		static float s_timeScale = 1f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		/// <summary>Unscaled clock (also RealTime.time and realtimeSinceStartup).</summary>
		public static float unscaledTime { get { return (float)s_unscaled; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_unscaled; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			s_unscaled += dt;
			deltaTime = dt * s_timeScale;
			s_time += (double)dt * s_timeScale;
		}
		internal static void ResetClock()
		{
			s_time = s_unscaled = EngineHost.StartTime;
			deltaTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
