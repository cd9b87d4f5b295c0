/*
 * Keeps an NGUI UIRoot in fixed-size scaling, with a manual height chosen so that a manualWidth by
 * manualHeight layout fits the screen. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour
{
	private UIRoot uiRoot_;

	public int manualWidth = 1280;
	public int manualHeight = 720;

	public float ratio {
		get {
			// Screen pixels per UI unit, or 1 without a UIRoot.
			return uiRoot_ ? Screen.height / (float)uiRoot_.manualHeight : 1f;
		}
	}
	
	void Awake() {
		uiRoot_ = GetComponent<UIRoot>();
	}
	
	void Update() {
		if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
			return;
		
		int height = manualHeight;
		
		// Example: a 1280x720 target on a 1024x768 screen gives 768*1280/(1024*720) = 1.333, so
		// height becomes 960. Wider screens give aspect 1 or less and keep 720.
		float aspect = (Screen.height * (float)manualWidth) / (Screen.width * (float)manualHeight);
		if (aspect > 1f)
			height = (int)(height * aspect);
		
		if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		
		if (uiRoot_.manualHeight != height)
			uiRoot_.manualHeight = height;

		if (uiRoot_.minimumHeight > 1)
			uiRoot_.minimumHeight = 1;
		if (uiRoot_.maximumHeight < int.MaxValue)
			uiRoot_.maximumHeight = int.MaxValue;
	}
}
