// Stand-in for the Unity engine (UnityEngine): GameObject – a named node of the object tree with
// active state, layer and components; Find, AddComponent, GetComponent*, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject for the host: each object registers with EngineHost, starts with
	/// only its Transform, and searches components or sends messages over the Transform tree.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any layer number, unlike Unity, which only allows layers 0 to 31 and
		/// reports an error for other values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			// On a destroyed object this stub silently does nothing, unlike Unity, which throws a
			// MissingReferenceException.
			if (m_activeSelf == value || m_destroyed) return;
			m_activeSelf = value;
			EngineHost.RefreshTree(this);
		}

		// An active object by name, or by a "Parent/Child" path.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (go.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? go.m_transform : go.m_transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineHost.OnComponentAdded(c);
			return c;
		}

		// GetComponent<T> also finds a component by a base class or an interface.
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> res = new List<T>();
			foreach (Component c in m_components)
				if (c is T && !c.m_destroyed) res.Add((T)(object)c);
			return res.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<Component> all = new List<Component>();
			Collect(typeof(T), includeInactive, all, true);
			return all.Count > 0 ? (T)(object)all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> all = new List<Component>();
			Collect(typeof(T), includeInactive, all, false);
			T[] res = new T[all.Count];
			for (int i = 0; i < res.Length; i++) res[i] = (T)(object)all[i];
			return res;
		}
		void Collect(Type type, bool includeInactive, List<Component> res, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					res.Add(c);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.m_gameObject.Collect(type, includeInactive, res, firstOnly);
				if (firstOnly && res.Count > 0) return;
			}
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		// ---- messages ----
		// Calls the method on every script of the object (with value if it takes a parameter).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (m_destroyed) return;
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				if (EngineHost.Invoke(c, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
