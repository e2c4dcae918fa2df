// Stand-in for the Unity engine's Collider, BoxCollider and Rigidbody: they keep their settings; Physics.Raycast reads the
// boxes, and the player loop sends OnTriggerEnter when a trigger box comes to overlap another (one side with a Rigidbody).
namespace UnityEngine
{
	/// <summary>A shape rays can hit.</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	/// <summary>A box: center and size in the object's local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	/// <summary>A physics body; nothing simulates it.</summary>
	public class Rigidbody : Component
	{
	}
}
