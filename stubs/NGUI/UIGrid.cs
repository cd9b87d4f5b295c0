// Replacement for the NGUI asset's UIGrid: called members only; Reposition lays the active children out in name order, a row (maxPerLine 0) or rows of maxPerLine, at the cell size.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	// NGUI lays the grid out when it starts, so entries added before then take their places.
	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) children.Add(child);
		int i = 0;
		foreach (Transform child in children.OrderBy(c => c.name, System.StringComparer.Ordinal))
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, child.localPosition.z);
			i++;
		}
	}
}
