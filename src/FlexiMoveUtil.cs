using UnityEngine;

/// <summary>
/// The range the player may move in, set from the map's size, and the offset of the map that a
/// host sends its clients with the map's sizes.
/// </summary>
public class FlexiMoveUtil {

	public static float min_pos;
	public static float max_pos;
	public static Vector3 offset = Vector3.zero;

	public static void SetMoveRange(float p_min, float p_max) {
		min_pos = p_min;
		max_pos = p_max;
	}
}
