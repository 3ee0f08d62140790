// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager – a scene is a build
// callback the host registers; LoadScene destroys the objects (not DontDestroyOnLoad ones) and
// calls it at the end of the current frame (as Unity loads in the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int m_index;
		public int buildIndex { get { return m_index; } }
		public string name { get { string n; return SceneManager.s_names.TryGetValue(m_index, out n) ? n : "Scene" + m_index; } }
		public bool IsValid() { return m_index >= 0; }
		public bool isLoaded { get { return m_index >= 0; } }
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
		static int s_active = -1;

		/// <summary>Host: LoadScene(buildIndex) destroys the scene's objects and calls build.</summary>
		public static void RegisterScene(int buildIndex, Action build) { RegisterScene(buildIndex, null, build); }
		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			s_scenes[buildIndex] = build;
			if (name != null) s_names[buildIndex] = name;
		}
		/// <summary>Host helper: loads a pending LoadScene now (outside Step; Step does it at its end).</summary>
		public static void FlushPendingLoad() { if (EngineHost.s_pendingScene >= 0) DoLoad(); }

		public static int sceneCountInBuildSettings { get { return s_scenes.Count; } }
		public static Scene GetActiveScene() { return new Scene { m_index = s_active }; }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (!s_scenes.ContainsKey(sceneBuildIndex))
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered");
				return;
			}
			EngineHost.s_pendingScene = sceneBuildIndex;
		}
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			foreach (KeyValuePair<int, string> kv in s_names)
				if (kv.Value == sceneName) { LoadScene(kv.Key); return; }
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
		}
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }

		internal static void DoLoad()
		{
			int index = EngineHost.s_pendingScene;
			EngineHost.s_pendingScene = -1;
			foreach (GameObject go in EngineHost.AllGameObjects())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad) Object.DestroyImmediate(go);
			s_active = index;
			Time.MarkLevelLoad();
			s_scenes[index]();
		}
	}
}
