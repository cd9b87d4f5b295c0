// Stand-in for Unity's Mesh and MeshFilter (engine stand-in: hold the geometry, draw nothing;
// the plain physics reads the vertices and triangles of a MeshCollider's mesh).
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal int[] m_Triangles = new int[0];
		internal int m_Version;
		Bounds m_Bounds;

		// Setting the vertices recalculates the bounds, as Unity does.
		public Vector3[] vertices
		{
			set { m_Vertices = (Vector3[])value.Clone(); m_Version++; RecalculateBounds(); }
		}
		public int[] triangles
		{
			set { m_Triangles = (int[])value.Clone(); m_Version++; }
		}
		// Texture coordinates serve drawing only; nothing to keep here.
		public Vector2[] uv { set { } }
		public Bounds bounds { get { return m_Bounds; } }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		// Normals serve drawing only; nothing to compute here.
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
