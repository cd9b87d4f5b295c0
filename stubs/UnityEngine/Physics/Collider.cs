// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider
// (engine stand-in, plain physics: a collider is its world box (its shape's box under the transform's
// position, rotation and lossyScale); a MeshCollider is its mesh's triangles).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { return WorldBox(LocalCenter, LocalExtents); } }

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalExtents { get { return Vector3.zero; } }

		// The world-axis box around a local box.
		internal Bounds WorldBox(Vector3 center, Vector3 extents)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			Vector3 e = Vector3.Scale(extents, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
			Vector3 we = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.position + r * Vector3.Scale(center, s), we * 2f);
		}

		// The solid boxes of this collider that reach the area.
		internal virtual void Boxes(Bounds area, List<Bounds> into)
		{
			Bounds b = bounds;
			if (b.Intersects(area)) into.Add(b);
		}

		// The ray's distance to the box; a ray starting inside does not hit it, as in Unity.
		internal virtual bool Cast(Ray ray, float maxDistance, out float distance)
		{
			Bounds b = bounds;
			distance = 0f;
			if (b.Contains(ray.origin)) return false;
			return Physics.RayBox(ray, b, out distance) && distance <= maxDistance;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 LocalExtents { get { return Vector3.one * radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents
		{
			get
			{
				float half = Mathf.Max(height * 0.5f, radius);
				return new Vector3(radius, half, radius);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		Vector3[] m_World;
		Mesh m_CacheMesh;
		int m_CacheVersion;
		Vector3 m_CachePos, m_CacheScale;
		Quaternion m_CacheRot;

		internal override Vector3 LocalCenter { get { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; } }
		internal override Vector3 LocalExtents { get { return sharedMesh != null ? sharedMesh.bounds.extents : Vector3.zero; } }

		// The mesh's vertices in world space, kept until the mesh or the transform changes.
		Vector3[] World()
		{
			Transform t = transform;
			Vector3 p = t.position, s = t.lossyScale;
			Quaternion r = t.rotation;
			if (m_World == null || !ReferenceEquals(m_CacheMesh, sharedMesh) || m_CacheVersion != sharedMesh.m_Version
				|| p != m_CachePos || s != m_CacheScale || r.x != m_CacheRot.x || r.y != m_CacheRot.y || r.z != m_CacheRot.z || r.w != m_CacheRot.w)
			{
				Vector3[] local = sharedMesh.m_Vertices;
				m_World = new Vector3[local.Length];
				for (int i = 0; i < local.Length; i++) m_World[i] = p + r * Vector3.Scale(local[i], s);
				m_CacheMesh = sharedMesh; m_CacheVersion = sharedMesh.m_Version;
				m_CachePos = p; m_CacheScale = s; m_CacheRot = r;
			}
			return m_World;
		}

		// One flat box per triangle.
		internal override void Boxes(Bounds area, List<Bounds> into)
		{
			if (sharedMesh == null || !bounds.Intersects(area)) return;
			Vector3[] w = World();
			int[] tri = sharedMesh.m_Triangles;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = w[tri[i]], b = w[tri[i + 1]], c = w[tri[i + 2]];
				Vector3 lo = Vector3.Min(a, Vector3.Min(b, c)), hi = Vector3.Max(a, Vector3.Max(b, c));
				Bounds box = new Bounds((lo + hi) * 0.5f, hi - lo);
				if (box.Intersects(area)) into.Add(box);
			}
		}

		const float Edge = 1e-4f;

		// The nearest triangle on the ray, either face.
		internal override bool Cast(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			float enter;
			if (sharedMesh == null || !Physics.RayBox(ray, bounds, out enter) || enter > maxDistance) return false;
			Vector3[] w = World();
			int[] tri = sharedMesh.m_Triangles;
			bool hit = false;
			distance = maxDistance;
			Vector3 o = ray.origin, d = ray.direction;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = w[tri[i]];
				Vector3 e1 = w[tri[i + 1]] - a, e2 = w[tri[i + 2]] - a;
				Vector3 p = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, p);
				if (Mathf.Abs(det) < 1e-9f) continue;
				float inv = 1f / det;
				Vector3 s = o - a;
				// A little slack on the edges, so that a ray along the seam of two triangles hits one of them.
				float u = Vector3.Dot(s, p) * inv;
				if (u < -Edge || u > 1f + Edge) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float v = Vector3.Dot(d, q) * inv;
				if (v < -Edge || u + v > 1f + Edge) continue;
				float t = Vector3.Dot(e2, q) * inv;
				if (t >= 0f && t <= distance) { distance = t; hit = true; }
			}
			return hit;
		}
	}
}
