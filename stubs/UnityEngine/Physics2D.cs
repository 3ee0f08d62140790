// Stand-in for the Unity engine (UnityEngine): 2D colliders and Collision2D. Nothing is simulated;
// the host delivers collisions as Unity's messages, e.g.
// go.SendMessage("OnCollisionEnter2D", new Collision2D(other)) or ("OnTriggerEnter2D", collider).
namespace UnityEngine
{
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		/// <summary>Host: a collision with 'other' (its Collider2D is looked up on it).</summary>
		public Collision2D(GameObject other)
		{
			gameObject = other;
			collider = other == null ? null : other.GetComponent<Collider2D>();
		}
		public GameObject gameObject { get; private set; }
		public Collider2D collider { get; private set; }
	}
}
