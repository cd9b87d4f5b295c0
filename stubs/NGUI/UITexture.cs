// Replacement for the NGUI asset's UITexture: called members only (material and the part of it shown).
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Material material;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
