// Replacement for the NGUI asset's UILabel: called members only (text and colour it shows).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
