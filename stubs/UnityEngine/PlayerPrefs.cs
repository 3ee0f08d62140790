// Stand-in for the Unity engine (UnityEngine): PlayerPrefs – int/float/string values kept in a
// file (PlayerPrefs.FilePath, set by the host; written on every change and on Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_filePath = Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt");

		/// <summary>Host: the file the values are kept in; setting it loads that file's values.</summary>
		public static string FilePath
		{
			get { return s_filePath; }
			set { s_filePath = value; s_values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null) s_values = Read(s_filePath);
				return s_values;
			}
		}

		// One line per key: type (i/f/s) TAB key TAB value, key and value escaped.
		static Dictionary<string, object> Read(string path)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return d;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "i") d[key] = int.Parse(val, CultureInfo.InvariantCulture);
				else if (p[0] == "f") d[key] = float.Parse(val, CultureInfo.InvariantCulture);
				else d[key] = val;
			}
			return d;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(s_filePath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_filePath));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(s_filePath, sb.ToString(), new UTF8Encoding(false));
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			Values[key] = value;
			// Unlike Unity, which keeps changes in memory until Save or quit, every set here
			// rewrites the whole file at once.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		// A key holding another type reads as the default, as in Unity.
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			if (key != null && Values.Remove(key)) Save();
		}
		public static void DeleteAll()
		{
			// DeleteKey and DeleteAll also write the file at once in this stub, where Unity waits
			// for Save or quit.
			Values.Clear();
			Save();
		}
	}
}
