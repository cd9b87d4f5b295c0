// Stand-in for the A* Pathfinding Project's AstarPath component and its graph data: called members only.
// It holds one layered grid graph; Scan only logs the area it would cover.
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	public AstarData astarData = new AstarData();

	public void Scan()
	{
		LayerGridGraph g = (LayerGridGraph)astarData.graphs[0];
		Debug.Log("A* scan: " + g.width + " x " + g.depth + " grid at " + g.center);
	}
}

namespace Pathfinding
{
	public class AstarData
	{
		public NavGraph[] graphs = { new LayerGridGraph() };
	}

	public class NavGraph
	{
	}

	public class LayerGridGraph : NavGraph
	{
		public Vector3 center;
		public int width;
		public int depth;
		public float nodeSize = 1f;
		public Vector2 size;

		public void UpdateSizeFromWidthDepth()
		{
			size = new Vector2(width * nodeSize, depth * nodeSize);
		}
	}
}
