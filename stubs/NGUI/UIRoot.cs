// Replacement for the NGUI asset's UIRoot: called members only (height settings and scaling style); scales its object to the active height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The UI spans 2 world units from the bottom to the top of the active height.
	void Update()
	{
		int height = scalingStyle == Scaling.FixedSize ? manualHeight : Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		float s = 2f / height;
		transform.localScale = new Vector3(s, s, s);
	}
}
