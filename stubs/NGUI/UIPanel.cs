// Replacement for the NGUI asset's UIPanel: called members only (clip area: centre x, y and size z, w).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
