/// <summary>
/// The multiplayer menu's choices as the game scene reads them: the hosted game's title and
/// port, the address joined, and the classic stage picked.
/// </summary>
public class MultiplayerMenu2 {

	public static string hostTitle = string.Empty;
	public static int hostPort = 25000;
	public static string joinIP = string.Empty;
	public static int joinPort = 25000;
	public static int selected_map_index;

	// The hosted game's comment in the server list: the stage it plays.
	public static string get_server_comment() {
		return GameParams.CLLASIC_STAGES[selected_map_index];
	}
}
