// Replacement for the NGUI asset's UIInput: called members only (the typed text).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}
