// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager – a scene is a build
// callback the host registers; LoadScene destroys the objects and calls it at the end of the
// current frame (Unity loads in the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();

		/// <summary>Host: LoadScene(buildIndex) destroys every object and calls build.</summary>
		public static void RegisterScene(int buildIndex, Action build) { s_scenes[buildIndex] = build; }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (!s_scenes.ContainsKey(sceneBuildIndex))
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered");
				return;
			}
			EngineHost.s_pendingScene = sceneBuildIndex;
		}

		internal static void DoLoad()
		{
			int index = EngineHost.s_pendingScene;
			EngineHost.s_pendingScene = -1;
			foreach (GameObject go in EngineHost.AllGameObjects())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad) Object.DestroyImmediate(go);
			s_scenes[index]();
		}
	}
}
