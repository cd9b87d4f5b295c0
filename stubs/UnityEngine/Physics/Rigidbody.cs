// Stand-in for Unity's Rigidbody, ForceMode and RigidbodyConstraints (engine stand-in, plain physics:
// a body keeps a velocity that gravity and forces change and that moves it each physics step; no rotation).
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	[System.Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		internal Vector3 m_Force;

		public Vector3 velocity;
		public float mass = 1f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		// Impulse changes the velocity now; Force acts over the next step.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else m_Force += force;
		}

		// Pushes away from the centre (lowered by upwardsModifier, which lifts the push), falling off
		// linearly to nothing at the radius; a body beyond the radius is not pushed.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 pos = transform.position;
			float dist = Vector3.Distance(pos, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float force = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			Vector3 dir = pos - (explosionPosition - Vector3.up * upwardsModifier);
			dir = dir.sqrMagnitude > 1e-10f ? dir.normalized : Vector3.up;
			AddForce(dir * force, ForceMode.Force);
		}
	}
}
