// Stand-in for Unity's GeometryUtility (engine stand-in: plain: a box counts as seen when it lies
// in front of the camera and nearer than its farClipPlane; no side planes).
namespace UnityEngine
{
	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 f = t.forward;
			return new Plane[] { new Plane(f, t.position), new Plane(-f, t.position + f * camera.farClipPlane) };
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal;
				float reach = e.x * System.Math.Abs(n.x) + e.y * System.Math.Abs(n.y) + e.z * System.Math.Abs(n.z);
				if (p.GetDistanceToPoint(c) + reach < 0f) return false;
			}
			return true;
		}
	}
}
