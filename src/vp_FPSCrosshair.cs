/*
 * Draws the crosshair texture centered on screen at 80% opacity, when one is assigned, and then
 * restores the GUI colour to white.
 */
using UnityEngine;

public class vp_FPSCrosshair : MonoBehaviour {
	
	public Texture m_ImageCrosshair = null;
	
	void OnGUI()
	{
		if (m_ImageCrosshair != null)
		{
			GUI.color = new Color(1f, 1f, 1f, 0.8f);
			GUI.DrawTexture(new Rect((Screen.width - m_ImageCrosshair.width)*0.5f, (Screen.height - m_ImageCrosshair.height)*0.5f, m_ImageCrosshair.width, m_ImageCrosshair.height), m_ImageCrosshair);
			GUI.color = Color.white;
		}
	}
	
}
