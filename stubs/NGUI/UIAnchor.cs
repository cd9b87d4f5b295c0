// Replacement for the NGUI asset's UIAnchor: called members only (offset from its anchor, in screen fractions).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}
