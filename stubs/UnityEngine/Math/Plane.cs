// Stand-in for Unity's Plane (engine stand-in: plain; what GeometryUtility uses).
namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }
	}
}
