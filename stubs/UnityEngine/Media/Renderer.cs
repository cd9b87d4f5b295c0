// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer
// (engine stand-in: they hold their state and draw nothing; called members only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;

		// A renderer with no material gets a blank one on first use.
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material(); return m_Material; }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
	}
}
