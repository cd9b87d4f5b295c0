using UnityEngine;

/// <summary>
/// The saved player data: load_all_data fills the fields from ZDatabase, and road_int /
/// road_string read one saved value, giving the default when it was never saved.
/// </summary>
public class DataController
{
	public static int data_total_zombies;
	public static int data_total_score;
	public static int data_best_score;
	public static int data_stamina;
	public static int data_block_shadow;

	public static string data_head_equipment;
	public static string data_body_equipment;
	public static string data_foot_equipment;
	public static string data_weapon1_equipment;
	public static string data_weapon2_equipment;

	public static void load_all_data() {
		FlexiDataManager.data_total_gems = road_int("data_total_gems", 0);
		data_total_zombies = road_int("data_total_zombies", 0);
		data_total_score = road_int("data_total_score", 0);
		data_best_score = road_int("data_best_score", 0);
		data_stamina = road_int("data_stamina", 5);
		data_block_shadow = road_int("data_block_shadow", 0);

		data_head_equipment = load_equipment("data_head_equipment", GameParams.HEAD_ITEMS[0]);
		data_body_equipment = load_equipment("data_body_equipment", GameParams.BODY_ITEMS[0]);
		data_foot_equipment = load_equipment("data_foot_equipment", GameParams.FOOT_ITEMS[0]);
		data_weapon1_equipment = load_equipment("data_weapon1_equipment", GameParams.WEAPON1_ITEMS[0]);
		data_weapon2_equipment = load_equipment("data_weapon2_equipment", GameParams.WEAPON2_ITEMS[0]);
	}

	// A new player starts with the free first item of each part, saved so that scripts reading
	// the saved equipment directly find it too.
	private static string load_equipment(string key, string default_item) {
		if (!PlayerPrefs.HasKey(key)) {
			ZDatabase.instance.WriteEnc(key, default_item);
		}
		return ZDatabase.instance.ReadEncString(key);
	}

	public static int road_int(string key, int default_value) {
		return ZDatabase.instance.ReadEncInt(key, default_value);
	}

	public static string road_string(string key, string default_value) {
		if (!PlayerPrefs.HasKey(key)) {
			return default_value;
		}
		return ZDatabase.instance.ReadEncString(key);
	}

	public static string road_string(string key) {
		return road_string(key, string.Empty);
	}
}
