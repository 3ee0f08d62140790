// Stand-in for the Unity engine (UnityEngine): Camera – nothing is rendered; screen and world
// coordinates are the same.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		/// <summary>The first active and enabled camera (Unity: the one tagged MainCamera).</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllGameObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}
	}
}
