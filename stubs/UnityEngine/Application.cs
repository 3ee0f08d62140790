// Stand-in for the Unity engine (UnityEngine): Application (isEditor and dataPath set by the host,
// OpenURL recorded), Screen, SleepTimeout, SystemInfo, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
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

		/// <summary>Host helper: every URL given to OpenURL since the last EngineHost.Reset.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static void OpenURL(string url) { openedURLs.Add(url); }

		public static int targetFrameRate { get; set; } = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "StandIn Device";
		public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
	}

	public struct LayerMask
	{
		// Unity's built-in layers; other names get the next free numbers (8..31) on first use.
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_layers.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_layers.Count >= 32) return -1;
			s_layers.Add(layerName);
			return s_layers.Count - 1;
		}
	}
}
