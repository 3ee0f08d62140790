// Stand-in for the Unity engine (UnityEngine): Object, the root of every engine object, with
// Unity's "== null after Destroy", Instantiate (deep copy of a prefab) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;
		readonly int m_id = s_nextId++;
		string m_name = "";
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other)
		{
			if (other == null) return !Alive(this);
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode() { return m_id; }

		// ---- Destroy ----
		// Destroy takes effect at the end of the frame (EngineHost.Step), DestroyImmediate at once.
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) EngineHost.ScheduleDestroy(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (Alive(obj)) EngineHost.DestroyNow(obj);
		}
		internal virtual void OnDestroyedInternal() { m_destroyed = true; }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		static Object Clone(Object original, Transform parent)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// An asset (TextAsset, Sprite, AudioClip, ...): a copy with the same field values.
				Type at = original.GetType();
				Object copy = (Object)(at.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(at, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(at));
				CopyFields(original, copy, new Dictionary<Object, Object>(), typeof(Object));
				s_plainCopies.Clear();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			EngineHost.s_suspendLifecycle++;
			try
			{
				root = CloneTree(srcGo, map);
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component) CopyComponent((Component)kv.Key, (Component)kv.Value, map);
				root.name = srcGo.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
			}
			finally { EngineHost.s_suspendLifecycle--; s_plainCopies.Clear(); }
			EngineHost.RefreshTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_activeSelf = src.m_activeSelf;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				map[c] = dst.AddComponent(c.GetType());
			}
			for (int i = 0; i < src.transform.childCount; i++)
			{
				GameObject child = CloneTree(src.transform.GetChild(i).gameObject, map);
				child.transform.SetParent(dst.transform, false);
			}
			return dst;
		}

		static readonly Dictionary<object, object> s_plainCopies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

		static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Transform ts = src as Transform;
			if (ts != null)
			{
				Transform td = (Transform)dst;
				td.localPosition = ts.localPosition;
				td.localRotation = ts.localRotation;
				td.localScale = ts.localScale;
				return;
			}
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			CopyFields(src, dst, map, typeof(MonoBehaviour));
		}

		// Copies every instance field declared below 'stopAt' (the engine's own bookkeeping stays).
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stopAt)
		{
			for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				// Every instance field is copied, private ones included, unlike Unity's
				// Instantiate. Unity copies only serialized fields (public or marked
				// [SerializeField]) and leaves the rest as the new object's constructor and
				// initializers set them.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					object cv;
					if (TryCopyValue(v, map, out cv)) f.SetValue(dst, cv);
				}
			}
		}

		// Unity's rules, roughly: engine objects are remapped into the copy, arrays/lists/dictionaries/
		// sets are new collections, [Serializable] plain classes are copied; other collections
		// (queues, stacks, ...) keep the copy's own initial value; anything else is shared.
		static bool TryCopyValue(object v, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return true;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				if (map.TryGetValue(uo, out mapped)) result = mapped;
				return true;
			}
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() > 1) return false;   // not serialized by Unity: the copy keeps its own
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					TryCopyValue(a.GetValue(i), map, out e);
					copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					object e;
					TryCopyValue(item, map, out e);
					copy.Add(e);
				}
				result = copy;
				return true;
			}
			// Dictionaries here, and hash sets below, are copied into new collections. Unity does
			// not serialize either type, so in Unity the clone keeps what its own initializer
			// gives.
			if (v is IDictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					object k, val;
					TryCopyValue(e.Key, map, out k);
					TryCopyValue(e.Value, map, out val);
					copy[k] = val;
				}
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
			{
				result = Activator.CreateInstance(t, v);
				return true;
			}
			if (v is IEnumerable) return false;
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy;
				// Two fields sharing one plain object keep sharing one copy here. Unity stores
				// plain serializable classes inline unless [SerializeReference] is used, so there
				// each field gets a separate copy.
				if (s_plainCopies.TryGetValue(v, out copy)) { result = copy; return true; }   // shared or cyclic
				copy = Activator.CreateInstance(t, true);
				s_plainCopies[v] = copy;
				CopyFields(v, copy, map, typeof(object));
				result = copy;
				return true;
			}
			// Any other object is shared with the original. Unity does not serialize such types,
			// so its clone keeps the field's initial value instead.
			return true;
		}
	}

}
