// Stand-in for the Unity engine (UnityEngine): Application (isEditor and dataPath set by the host,
// OpenURL recorded), Screen, SleepTimeout, SystemInfo, LayerMask, RuntimePlatform.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage { Korean = 23, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>Host: true plays as the editor (reads the plain tables under Assets/DevResources).</summary>
		public static bool isEditor { get; set; }
		static string s_dataPath;
		/// <summary>Host: the "Assets" folder; default (also after setting null): the first "Assets"
		/// folder found walking up from the current directory (else from the program's folder, else
		/// from the stubs' source folder; else ./Assets).</summary>
		public static string dataPath
		{
			get
			{
				if (s_dataPath == null) s_dataPath = FindAssets();
				return s_dataPath;
			}
			set { s_dataPath = value; }
		}
		static string FindAssets()
		{
			// the working directory, then the program's folder, then (for builds kept outside the
			// repository, e.g. --artifacts-path) the folder this file was compiled from
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, SourceDir() })
			{
				if (string.IsNullOrEmpty(start) || !Directory.Exists(start)) continue;
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "Assets");
					if (Directory.Exists(p)) return p;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
		static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "")
		{
			return string.IsNullOrEmpty(file) ? null : Path.GetDirectoryName(file);
		}
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		/// <summary>Host helper: every URL given to OpenURL since the last EngineHost.Reset.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); }

		public static int targetFrameRate { get; set; } = -1;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get; set; } = true;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0.0";
		public static string identifier { get; set; } = "game.example";
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Host helper: set by Quit.</summary>
		public static bool quitRequested { get; set; }
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320f;
		public static bool fullScreen { get; set; } = true;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "StandIn Device";
		public static string deviceName { get; set; } = "standin";
		public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
		public static string operatingSystem { get; set; } = "Android OS (stand-in)";
		public static int systemMemorySize { get; set; } = 4096;
	}

	public struct LayerMask
	{
		// Unity's built-in layers; other names get the next free numbers (8..31) on first use.
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_layers.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_layers.Count >= 32) return -1;
			s_layers.Add(layerName);
			return s_layers.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_layers.Count ? s_layers[layer] : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}
}
