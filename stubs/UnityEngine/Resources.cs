// Stand-in for the Unity engine (UnityEngine): Resources (reads Assets/Resources/<path>.<ext> under
// Application.dataPath) and the asset types TextAsset, Texture, Texture2D, Sprite, AssetBundle.
// Art is not loaded: a found file gives a blank placeholder named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text
		{
			get
			{
				// a UTF-8 byte order mark is not part of the text
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
	}

	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class Sprite : Object { }

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();
		/// <summary>The bundle's main asset (the first one added, or set by the host).</summary>
		public Object mainAsset { get; set; }
		/// <summary>An empty bundle (no archive is read); the host fills it with Add.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { name = "bundle" }; }
		/// <summary>Host helper: puts an asset into the bundle.</summary>
		public void Add(string assetName, Object asset)
		{
			m_assets[assetName] = asset;
			if (mainAsset == null) mainAsset = asset;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_assets.Values) DestroyImmediate(o);
			m_assets.Clear();
			mainAsset = null;
			OnDestroyedInternal();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly string[] s_textExt = { ".txt", ".xml", ".csv", ".bytes", ".json" };

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		// The same asset object for the same path and type until EngineHost.Reset; null if no file.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path.Replace('\\', '/').Trim('/');
			Object reg;
			if (s_registered.TryGetValue(key, out reg) && reg != null)
			{
				if (type.IsInstanceOfType(reg)) return reg;
				GameObject rgo = reg as GameObject;
				return rgo != null && typeof(Component).IsAssignableFrom(type) ? rgo.GetComponent(type) : null;
			}
			string cacheKey = key + "|" + type.FullName;
			Object cached;
			if (s_cache.TryGetValue(cacheKey, out cached) && cached != null) return cached;
			string file = FindFile(key, type == typeof(TextAsset));
			if (file == null) return null;
			Object asset = Make(file, type);
			if (asset != null) s_cache[cacheKey] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Register(string path, Object asset) { s_registered[path.Replace('\\', '/').Trim('/')] = asset; }
		internal static void ClearCache() { s_cache.Clear(); s_registered.Clear(); }

		static bool IsText(string file) { return Array.IndexOf(s_textExt, Path.GetExtension(file).ToLowerInvariant()) >= 0; }

		// A file of that name with any extension; a text one first for a TextAsset, else a non-text one first.
		static string FindFile(string key, bool wantText)
		{
			string full = Path.Combine(Application.dataPath, "Resources", key);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir) || name.Length == 0) return null;
			string any = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) != name || f.EndsWith(".meta")) continue;
				if (IsText(f) == wantText) return f;
				if (any == null) any = f;
			}
			return any;
		}

		static Object Make(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset) || (type == typeof(Object) && IsText(file)))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = EngineHost.AsPrefab(new GameObject(name));
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return type == typeof(Transform) ? go.transform : go.AddComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract
				|| type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
