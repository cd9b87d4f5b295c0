// Replaces the UFPS asset's vp_Layer (written from this repo's callers: called members only).
using UnityEngine;

public static class vp_Layer
{
	// Puts the object, and with recursive all objects below it, on the layer.
	public static void Set(GameObject obj, int layer, bool recursive)
	{
		obj.layer = layer;
		if (recursive)
		{
			foreach (Transform child in obj.transform)
			{
				Set(child.gameObject, layer, true);
			}
		}
	}
}
