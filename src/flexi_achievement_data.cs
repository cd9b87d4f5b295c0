/// <summary>
/// The achievements. A name is its ac_cd and level ("kill_2" is the second tier of "kill"); type 1
/// counts a saved value, type 2 the kills with one weapon (saved under data_key + icon id), type 3
/// the player rank.
/// </summary>
public static class flexi_achievement_data
{
	public static string[] ac_list = new string[] { "kill_1", "kill_2", "kill_3", "score_1", "score_2", "rifle_1", "rifle_2", "rank_1", "rank_2" };

	/// <summary>
	/// A new flexi_achievement for a name of ac_list, else null.
	/// </summary>
	public static flexi_achievement get_achievement(string p_name) {
		if (p_name == "kill_1") return new flexi_achievement(p_name, "ZOMBIE HUNTER", 1, 10, "Kill {0} zombies", 50, "data_total_zombies", 0, 1, "kill");
		if (p_name == "kill_2") return new flexi_achievement(p_name, "ZOMBIE HUNTER", 1, 100, "Kill {0} zombies", 200, "data_total_zombies", 0, 2, "kill");
		if (p_name == "kill_3") return new flexi_achievement(p_name, "ZOMBIE HUNTER", 1, 1000, "Kill {0} zombies", 1000, "data_total_zombies", 0, 3, "kill");
		if (p_name == "score_1") return new flexi_achievement(p_name, "HIGH SCORER", 1, 100, "Score {0} points in total", 100, "data_total_score", 0, 1, "score");
		if (p_name == "score_2") return new flexi_achievement(p_name, "HIGH SCORER", 1, 1000, "Score {0} points in total", 500, "data_total_score", 0, 2, "score");
		if (p_name == "rifle_1") return new flexi_achievement(p_name, null, 2, 50, null, 100, "data_weapon_kills_", 106, 1, "rifle");
		if (p_name == "rifle_2") return new flexi_achievement(p_name, null, 2, 500, null, 500, "data_weapon_kills_", 106, 2, "rifle");
		if (p_name == "rank_1") return new flexi_achievement(p_name, "VETERAN", 3, 1, "Clear {0} stage", 100, string.Empty, 0, 1, "rank");
		if (p_name == "rank_2") return new flexi_achievement(p_name, "VETERAN", 3, 3, "Clear {0} stages", 300, string.Empty, 0, 2, "rank");
		return null;
	}
}
