// Stand-in for the Unity engine (UnityEngine): Camera – no rendering; screen and world coordinates
// are the same (ScreenToWorldPoint / WorldToScreenPoint are the identity).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }

		/// <summary>The first enabled camera tagged "MainCamera" (else the first enabled camera).</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
	}
}
