/// <summary>
/// The touch controls' state that the game scene reads.
/// </summary>
public class MobileMove {

	// Aiming by touch shows the zoom button with any weapon; off on a desktop.
	public static bool is_aim_enable;
}
