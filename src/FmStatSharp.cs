/*
 * Static fields carry the game's state between scenes without any object holding them, so values
 * last until the app quits or a script overwrites them; check_platform is the only code, and
 * isMobile stays false until it is called.
 */
using UnityEngine;

/// <summary>
/// The game's shared state, read and set by the scripts of every scene.
/// </summary>
public class FmStatSharp
{
	// scenes
	public static string pre_scene_name = string.Empty;
	public static string after_player_name_scene = string.Empty;

	// platform and network role
	public static bool isMobile;
	public static bool is_dedicated;
	public static bool is_local_game;
	public static bool is_force_disconnect;
	public static int g_cont;

	// the match
	public static GameStage current_game_stage;
	public static GameObject game_con_obj;
	public static float game_play_time;
	public static bool is_mission_success;
	public static bool is_custom_map;
	public static bool is_custom_multi;
	public static bool is_edit_mode;
	public static bool is_ff;
	public static int world_type;
	public static int stage_background_index;
	public static string edit_base_map_path = string.Empty;

	// the player
	public static float basic_fov = 60f;
	public static int player_power;
	/// <summary>
	/// One skin material index per body part, in the order GameParams.GetSkinInd returns: head,
	/// body, two arms, two legs.
	/// </summary>
	public static int[] player_skin_ind = new int[6];
	public static bool is_player_no_move;
	public static bool is_item_slots_disp;
	public static float sentry_attack_power;
	public static int sentry_stock_ammo;

	// blocks
	public static int block_mode;
	public static bool is_block_shadow;
	public static bool is_disp_block_cursor;

	// racing
	public static int[] road_array;
	public static int current_track_num;
	public static int next_spawn_track;
	public static GameObject next_spawn_obj;

	public static void check_platform() {
		// Only Android and iPhone builds count as mobile; the editor and desktop players give
		// false.
		isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
}
