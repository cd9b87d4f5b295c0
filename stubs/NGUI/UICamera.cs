// Replacement for the NGUI asset's UICamera: called members only (which inputs the UI takes).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
}
