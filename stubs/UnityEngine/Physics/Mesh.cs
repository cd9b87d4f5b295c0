// Stand-in for Unity's Mesh and MeshFilter (engine stand-in: hold the geometry, draw nothing;
// the plain physics reads the vertices and triangles of a MeshCollider's mesh).
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal int[] m_Triangles = new int[0];
		internal int m_Version;
		Vector2[] m_Uv = new Vector2[0];
		Bounds m_Bounds;

		// Setting the vertices recalculates the bounds, as Unity does.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); m_Version++; RecalculateBounds(); }
		}
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = (int[])value.Clone(); m_Version++; }
		}
		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}
		public Bounds bounds { get { return m_Bounds; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_Uv = new Vector2[0];
			m_Version++;
			m_Bounds = new Bounds();
		}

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
		Mesh m_Mesh;

		// A filter with no mesh gets an empty one on first use.
		public Mesh mesh
		{
			get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; }
			set { m_Mesh = value; }
		}
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}
}
