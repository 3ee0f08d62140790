// Stand-in for the Unity engine (UnityEngine): 2D physics components. Nothing is simulated: the
// components hold their values; the host delivers collisions as Unity's messages, e.g.
// go.SendMessage("OnCollisionEnter2D", new Collision2D(other)).
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class PhysicsMaterial2D : Object
	{
		public float bounciness { get; set; }
		public float friction { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
	public class PolygonCollider2D : Collider2D { }
	public class EdgeCollider2D : Collider2D { }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector2 position) { this.position = position; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / Mathf.Max(mass, 1e-4f) : force * Time.fixedDeltaTime / Mathf.Max(mass, 1e-4f); }
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
		public void WakeUp() { simulated = true; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		/// <summary>Host: a collision with 'other' (its collider and rigidbody are looked up on it).</summary>
		public Collision2D(GameObject other)
		{
			gameObject = other;
			collider = other == null ? null : other.GetComponent<Collider2D>();
			rigidbody = other == null ? null : other.GetComponent<Rigidbody2D>();
			contacts = new ContactPoint2D[0];
		}
		public Collision2D(GameObject other, Vector2 point, Vector2 normal) : this(other)
		{
			contacts = new[] { new ContactPoint2D { point = point, normal = normal } };
		}
		public GameObject gameObject { get; private set; }
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
		public Rigidbody2D rigidbody { get; set; }
		public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
		public Vector2 relativeVelocity { get; set; }
		public ContactPoint2D[] contacts { get; set; }
		public bool enabled { get; set; } = true;
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		static readonly bool[,] s_ignore = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { s_ignore[layer1, layer2] = s_ignore[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignore[layer1, layer2]; }
	}
}
