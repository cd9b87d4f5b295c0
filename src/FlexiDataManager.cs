using System.IO;
using UnityEngine;

/// <summary>
/// Gems, cleared stages and the player rank (the number of classic stages cleared).
/// </summary>
public class FlexiDataManager
{
	public static int data_total_gems;
	public static int player_rank;

	public static bool is_mission_cleared(string stage_name) {
		return DataController.road_int(stage_name + "_cleared", 0) == 1;
	}

	/// <summary>
	/// Marks the stage cleared; returns true when this raised the player rank.
	/// </summary>
	public static bool save_mission_cleared(string stage_name) {
		int pre_rank = get_player_rank();
		ZDatabase.instance.WriteEnc(stage_name + "_cleared", 1);
		return get_player_rank() > pre_rank;
	}

	public static int get_player_rank() {
		int rank = 0;
		foreach (string stage_name in GameParams.CLLASIC_STAGES) {
			if (is_mission_cleared(stage_name)) rank++;
		}
		player_rank = rank;
		return rank;
	}

	public static string get_file_name(string file_name) {
		return Path.Combine(Application.persistentDataPath, file_name);
	}
}
