using UnityEngine;

/// <summary>
/// The game's tables (stages, shop items by part, default maps) and the values derived from the
/// player's equipment.
/// </summary>
public class GameParams
{
	public static float MULTI_ROUND_TIME = 300f;
	// 1 counts the round time down, 2 counts it up (racing).
	public static int ROUND_TIME_MODE = 1;
	public static float FALL_DEATH_HEIGHT = -50f;

	public static string[] CLLASIC_STAGES = new string[] { "ambush", "medium", "army", "hell", "boss" };

	/// <summary>
	/// A new GameStage on each call, so a caller may change it freely; null for an unknown name.
	/// </summary>
	public static GameStage GetGameStage(string p_name) {
		if (p_name == "ambush") return new GameStage { name = p_name, game_mode = 1, reward = 100, zombie_preset = ZombieInfoData.DEFAULT_PRE, z_interval = 3f, z_preset_interval = 10f };
		if (p_name == "medium") return new GameStage { name = p_name, game_mode = 1, reward = 200, zombie_preset = ZombieInfoData.MEDIUM_PRE, z_interval = 3f, z_preset_interval = 10f };
		if (p_name == "army") return new GameStage { name = p_name, game_mode = 1, wave_mode = 1, reward = 300, zombie_preset = ZombieInfoData.ARMY_PRE, z_interval = 2.5f, z_preset_interval = 10f };
		if (p_name == "hell") return new GameStage { name = p_name, game_mode = 1, reward = 500, zombie_preset = ZombieInfoData.HARD_PRE, z_interval = 2f, z_preset_interval = 8f };
		if (p_name == "boss") return new GameStage { name = p_name, game_mode = 8, boss_level = 30, reward = 1000, zombie_preset = ZombieInfoData.ZPRE_1, z_interval = 3f, z_preset_interval = 10f };
		if (p_name == "test") return new GameStage { name = p_name, game_mode = 1, reward = 100, zombie_preset = ZombieInfoData.ZPRE_1, z_interval = 3f, z_preset_interval = 10f };
		if (p_name == "boss_test") return new GameStage { name = p_name, game_mode = 8, boss_level = 10, zombie_preset = ZombieInfoData.ZPRE_2, z_interval = 3f, z_preset_interval = 10f };
		return null;
	}

	// The first item of each part is free and equipped by a new player.
	public static string[] HEAD_ITEMS = new string[] { "head_default", "head_helmet" };
	public static string[] BODY_ITEMS = new string[] { "body_default", "body_armor" };
	public static string[] FOOT_ITEMS = new string[] { "foot_default", "foot_boots" };
	public static string[] WEAPON1_ITEMS = new string[] { "handgun", "rifle", "shotgun", "sniper", "laser", "titan_cannon" };
	public static string[] WEAPON2_ITEMS = new string[] { "punch", "sword", "sentry", "titan_punch" };

	public static ShopItem GetShopItem(string p_name) {
		ShopItem.exe_pool();
		ShopItem item;
		ShopItem.pool.TryGetValue(p_name, out item);
		return item;
	}

	public static ShopItem GetWeaponFromIconId(int p_icon_id) {
		return ShopItem.get_shop_item(p_icon_id);
	}

	// A stat of an item with its bought upgrade steps, e.g. 20 base + 5 per step at level 2 = 30.
	private static int get_upgraded(string p_name, int p_init, int p_step, string p_level_key) {
		return p_init + p_step * DataController.road_int(p_name + p_level_key, 0);
	}

	private static int get_equipment_stat(string p_key) {
		ShopItem item = GetShopItem(DataController.road_string(p_key, string.Empty));
		if (item == null) return 0;
		return get_upgraded(item.name, item.init_damage, item.upd_damage, "_damage_level");
	}

	// The head gives defence, the body power and the feet speed, each from its "damage" stat.
	public static int GetArmorDefence() {
		return get_equipment_stat("data_head_equipment");
	}

	public static int GetGlobalPower() {
		return get_equipment_stat("data_body_equipment");
	}

	public static int GetGlobalSpeed() {
		return get_equipment_stat("data_foot_equipment");
	}

	/// <summary>
	/// Skin material of the six body parts: head, body, both arms (the body's), both legs (the feet's).
	/// </summary>
	public static int[] GetSkinInd() {
		int head = get_skin("data_head_equipment");
		int body = get_skin("data_body_equipment");
		int foot = get_skin("data_foot_equipment");
		return new int[] { head, body, body, body, foot, foot };
	}

	private static int get_skin(string p_key) {
		ShopItem item = GetShopItem(DataController.road_string(p_key, string.Empty));
		if (item == null) return 0;
		return item.material_i;
	}

	public static float GetWeaponDamage(string p_name) {
		ShopItem item = GetShopItem(p_name);
		return get_upgraded(p_name, item.init_damage, item.upd_damage, "_damage_level");
	}

	public static int GetWeaponMagSize(string p_name) {
		ShopItem item = GetShopItem(p_name);
		return get_upgraded(p_name, item.init_mag_size, item.upd_mag_size, "_mag_size_level");
	}

	public static int GetWeaponMags(string p_name) {
		ShopItem item = GetShopItem(p_name);
		return get_upgraded(p_name, item.init_mags, item.upd_mags, "_mags_level");
	}

	// The maps shipped in streamingAssets and the block sum of each, as the game scene adds it up
	// while placing the map's objects (fm_ambush.fm: 63 x 63 scanned columns of 7 + 1 + 1 + 1).
	private static string[] DEF_MAP_FILES = new string[] { "fm_ambush.fm" };
	private static int[] DEF_MAP_BLOCK_SUMS = new int[] { 39690 };

	public static bool is_def_map_file(string p_file) {
		return System.Array.IndexOf(DEF_MAP_FILES, p_file) >= 0;
	}

	/// <summary>
	/// A default map must have its known block sum; other maps have nothing to check against.
	/// </summary>
	public static bool is_valid_file(string p_file, int p_block_sum) {
		int index = System.Array.IndexOf(DEF_MAP_FILES, p_file);
		if (index < 0) return true;
		return DEF_MAP_BLOCK_SUMS[index] == p_block_sum;
	}
}
