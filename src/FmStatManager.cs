/// <summary>
/// The map files in use and the world size of the map editor.
/// </summary>
public class FmStatManager
{
	// Empty until a map is chosen; the game scene then falls back to its default map.
	public static string current_fm_file_path = string.Empty;
	public static string current_plan_file_path = string.Empty;

	// Chunks across and up of an edited world.
	public static float map_edit_chunk_wsize = 4f;
	public static float map_edit_chunk_vsize = 4f;
}
