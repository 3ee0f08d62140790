// Stand-in for the NGUI toolkit (Tasharen Entertainment): NGUITools (AddChild, SetLayer,
// DestroyImmediate), UICamera (the camera and touch of the input event being handled) and RealTime.
using UnityEngine;

public static class NGUITools
{
	// As NGUI: a copy of the prefab (made at the root, so its Awake runs if the prefab is active),
	// then moved under parent at local zero, unit scale, with the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	/// <summary>The camera of the event being handled (the host sets it before delivering OnPress/OnDrag).</summary>
	public static Camera currentCamera;
	/// <summary>The touch of the event being handled (the host sets it before delivering OnPress/OnDrag).</summary>
	public static MouseOrTouch currentTouch;
}

public class RealTime : MonoBehaviour
{
	/// <summary>Unscaled seconds (the frame clock without Time.timeScale).</summary>
	public static float time { get { return Time.unscaledTime; } }
}
