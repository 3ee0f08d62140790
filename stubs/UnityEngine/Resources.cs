// Stand-in for the Unity engine (UnityEngine): Resources (reads Assets/Resources/<path>.<ext> under
// Application.dataPath) and the asset types – TextAsset, Texture, Texture2D, Sprite, Material,
// Shader, Font, AssetBundle. Art is not loaded: a found file gives a blank placeholder of its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text
		{
			get
			{
				// A UTF-8 byte order mark is not part of the text.
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 2;
		public int height { get; set; } = 2;
	}
	public sealed class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
	}
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Font : Object { }

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();
		/// <summary>The bundle's main asset (settable by the host).</summary>
		public Object mainAsset { get; set; }
		/// <summary>An empty bundle (no archive is read); the host fills it with mainAsset / Add.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle { name = "bundle" }; }
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null; }
		/// <summary>Host helper: puts an asset into the bundle (the first one becomes mainAsset).</summary>
		public void Add(string name, Object asset)
		{
			m_assets[name] = asset;
			if (mainAsset == null) mainAsset = asset;
		}
		public bool Contains(string name) { return m_assets.ContainsKey(name); }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			Object o;
			if (!m_assets.TryGetValue(name, out o) || o == null) return null;
			return type.IsInstanceOfType(o) ? o : null;
		}
		public Object Load(string name, Type type) { return LoadAsset(name, type); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_assets.Values) Object.DestroyImmediate(o);
			m_assets.Clear();
			mainAsset = null;
			OnDestroyedInternal();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly string[] s_textExt = { ".txt", ".xml", ".csv", ".bytes", ".json", ".html", ".htm", ".yaml", ".fnt" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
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
				if (rgo != null && typeof(Component).IsAssignableFrom(type)) return rgo.GetComponent(type);
				return null;
			}
			string cacheKey = key + "|" + type.FullName;
			Object cached;
			if (s_cache.TryGetValue(cacheKey, out cached) && cached != null) return cached;
			string file = FindFile(key, type);
			if (file == null) return null;
			Object asset = Make(file, type);
			if (asset != null) s_cache[cacheKey] = asset;
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> res = new List<T>();
			string dir = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(dir)) return res.ToArray();
			HashSet<string> seen = new HashSet<string>();
			foreach (string f in Directory.GetFiles(dir))
			{
				if (f.EndsWith(".meta")) continue;
				string n = Path.GetFileNameWithoutExtension(f);
				if (!seen.Add(n)) continue;
				T a = Load<T>(path.TrimEnd('/') + "/" + n);
				if (a != null) res.Add(a);
			}
			return res.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }

		internal static void Register(string path, Object asset) { s_registered[path.Replace('\\', '/').Trim('/')] = asset; }
		internal static void ClearCache() { s_cache.Clear(); s_registered.Clear(); }

		static string FindFile(string key, Type type)
		{
			string full = Path.Combine(Application.dataPath, "Resources", key);
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir) || name.Length == 0) return null;
			string any = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) != name || f.EndsWith(".meta")) continue;
				bool text = Array.IndexOf(s_textExt, Path.GetExtension(f).ToLowerInvariant()) >= 0;
				if (type == typeof(TextAsset) ? text : !text) return f;
				if (any == null) any = f;
			}
			return any;
		}

		static Object Make(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			bool text = Array.IndexOf(s_textExt, Path.GetExtension(file).ToLowerInvariant()) >= 0;
			if (type == typeof(TextAsset) || (type == typeof(Object) && text))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = EngineHost.AsPrefab(new GameObject(name));
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				return c;
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
