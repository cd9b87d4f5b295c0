// Replacement for the NGUI asset's UISprite: called members only (atlas sprite name, tint, fill).
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
	public float fillAmount = 1f;
}
