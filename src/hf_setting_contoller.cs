/// <summary>
/// The settings screen's saved choices.
/// </summary>
public class hf_setting_contoller {

	// The on-screen buttons keep the places the scene gives them: the settings screen
	// (menu_setting) has no script in this build, so there is no other layout to load.
	public static void load_button_setting() {
	}
}
