using UnityEngine;

/// <summary>
/// The crosshair that shows the shot spread (vp_FPSPlayer.dynamic_cross_obj): set_accuracy, sent
/// every frame with the current spread in degrees, scales the crosshair up from its own size by
/// spread_scale per degree.
/// </summary>
public class dynamic_cross : MonoBehaviour
{
	public float spread_scale = 0.1f;

	Vector3 base_scale = Vector3.zero;

	public void set_accuracy(float p_spread)
	{
		if (base_scale == Vector3.zero)
		{
			base_scale = transform.localScale;
		}
		transform.localScale = base_scale * (1f + p_spread * spread_scale);
	}
}
