// Stand-in for Unity's CharacterController and ControllerColliderHit (engine stand-in,
// plain physics: an upright box of the capsule's size that Move slides along y, x then z, stopped at the
// near side of other solid colliders (for a MeshCollider, each triangle), so it stands and walks on blocks).
using System.Collections.Generic;

namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2f;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;

		// Set by the last Move: grounded when it was stopped going down; the speed it made.
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius); } }

		public void Move(Vector3 motion)
		{
			var stops = new List<Physics.Stop>();
			Vector3 done = Physics.Sweep(this, motion, stops);
			transform.position += done;
			velocity = Time.deltaTime > 0f ? done / Time.deltaTime : Vector3.zero;
			isGrounded = false;
			var told = new List<Collider>();
			foreach (Physics.Stop s in stops)
			{
				if (s.axis == 1 && s.sign < 0) isGrounded = true;
				if (told.Contains(s.collider)) continue;
				told.Add(s.collider);
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = s.collider, moveDirection = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
