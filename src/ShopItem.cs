using System.Collections.Generic;

/// <summary>
/// One shop item: a skin part (icon_id 1, its skin in material_i) or a weapon (icon_id is its
/// block id in the item slots), with its price, shop stats and upgrade steps, and for weapons the
/// models, sounds and zoom of the player.
/// </summary>
public class ShopItem
{
	public string name;
	public string show_name;
	public string sprite;
	public int icon_id = 1;
	public int price;
	// Non-empty when the item is also sold for real money.
	public string purchase_id = string.Empty;
	// Items unlocked by an achievement instead of gems.
	public string achievement_name;
	public flexi_achievement achievement;
	public int shop_model_index;
	public int material_i;

	// shop stats: base value, step per upgrade level and base cost of an upgrade
	public int init_damage;
	public int upd_damage;
	public int cost_damage;
	public string init_fire_rate = string.Empty;
	public int init_mag_size;
	public int upd_mag_size;
	public int cost_mag_size;
	public int init_mags;
	public int upd_mags;
	public int cost_mags;

	// first person: 1-based weapon model, hand skin, 1 for a block weapon, zoom
	public int player_model_index = 5;
	public int hand_model_index = 3;
	public int block_weapon;
	public int can_zoom;
	public float zoom_fov = 1f;
	public float zoom_x;
	public float zoom_y;
	public float zoom_z;

	// third person: weapon model (-1 none), muzzle flash, shooting pose and sound
	public int third_skin_index = -1;
	public int muzzle_flash;
	public float muzzle_flash_pos_x;
	public float muzzle_flash_pos_y;
	public float muzzle_flash_pos_z;
	public int shoot_pose;
	public int shoot_audio_index;

	public static Dictionary<string, ShopItem> pool;

	/// <summary>
	/// Owned when bought, free, or (for an achievement item) when its achievement is reached.
	/// </summary>
	public bool is_own_this() {
		if (achievement_name != null) return flexi_achievement.check_achieved_by_name(achievement_name);
		return price == 0 || ZDatabase.instance.ReadEncInt(name + "_buy", 0) == 1;
	}

	/// <summary>
	/// The weapon whose icon id is given, or null.
	/// </summary>
	public static ShopItem get_shop_item(int p_icon_id) {
		exe_pool();
		foreach (ShopItem item in pool.Values) {
			if (item.icon_id == p_icon_id && item.icon_id != 1) return item;
		}
		return null;
	}

	/// <summary>
	/// Builds the item table once.
	/// </summary>
	public static void exe_pool() {
		if (pool != null) return;
		pool = new Dictionary<string, ShopItem>();

		add(new ShopItem { name = "head_default", show_name = "CAP", material_i = 0, upd_damage = 1, cost_damage = 100 });
		add(new ShopItem { name = "head_helmet", show_name = "HELMET", price = 800, material_i = 1, init_damage = 2, upd_damage = 1, cost_damage = 200 });
		add(new ShopItem { name = "body_default", show_name = "T-SHIRT", material_i = 0, upd_damage = 1, cost_damage = 100 });
		add(new ShopItem { name = "body_armor", show_name = "ARMOR", price = 1200, material_i = 2, init_damage = 2, upd_damage = 1, cost_damage = 200 });
		add(new ShopItem { name = "foot_default", show_name = "SNEAKERS", material_i = 0, upd_damage = 1, cost_damage = 100 });
		add(new ShopItem { name = "foot_boots", show_name = "BOOTS", price = 1000, material_i = 3, init_damage = 2, upd_damage = 1, cost_damage = 200 });

		add(new ShopItem { name = "handgun", show_name = "HANDGUN", icon_id = 105, player_model_index = 2, hand_model_index = 1, third_skin_index = 0,
			muzzle_flash = 1, muzzle_flash_pos_z = 0.3f, shoot_pose = 1, shoot_audio_index = 1, can_zoom = 1, zoom_fov = 1.5f, zoom_y = -0.1f, zoom_z = 0.2f,
			init_damage = 20, upd_damage = 5, cost_damage = 100, init_fire_rate = "NORMAL", init_mag_size = 12, upd_mag_size = 2, cost_mag_size = 100, init_mags = 5, upd_mags = 1, cost_mags = 150 });
		add(new ShopItem { name = "rifle", show_name = "ASSAULT RIFLE", icon_id = 106, price = 1500, player_model_index = 3, hand_model_index = 1, third_skin_index = 1,
			muzzle_flash = 1, muzzle_flash_pos_z = 0.5f, shoot_pose = 1, shoot_audio_index = 2, can_zoom = 1, zoom_fov = 1.5f, zoom_y = -0.1f, zoom_z = 0.2f,
			init_damage = 15, upd_damage = 3, cost_damage = 150, init_fire_rate = "FAST", init_mag_size = 30, upd_mag_size = 5, cost_mag_size = 150, init_mags = 4, upd_mags = 1, cost_mags = 200 });
		add(new ShopItem { name = "shotgun", show_name = "SHOTGUN", icon_id = 107, price = 2000, purchase_id = "shotgun", player_model_index = 3, hand_model_index = 1, third_skin_index = 1,
			muzzle_flash = 1, muzzle_flash_pos_z = 0.5f, shoot_pose = 1, shoot_audio_index = 3, can_zoom = 1, zoom_fov = 1.5f, zoom_y = -0.1f, zoom_z = 0.2f,
			init_damage = 40, upd_damage = 8, cost_damage = 200, init_fire_rate = "SLOW", init_mag_size = 6, upd_mag_size = 1, cost_mag_size = 200, init_mags = 5, upd_mags = 1, cost_mags = 200 });
		add(new ShopItem { name = "sniper", show_name = "SNIPER RIFLE", icon_id = 111, price = 3000, player_model_index = 4, hand_model_index = 1, third_skin_index = 2,
			muzzle_flash = 1, muzzle_flash_pos_z = 0.7f, shoot_pose = 1, shoot_audio_index = 4, can_zoom = 1, zoom_fov = 4f, zoom_y = -0.1f, zoom_z = 0.1f,
			init_damage = 60, upd_damage = 10, cost_damage = 300, init_fire_rate = "SLOW", init_mag_size = 5, upd_mag_size = 1, cost_mag_size = 300, init_mags = 4, upd_mags = 1, cost_mags = 300 });
		add(new ShopItem { name = "laser", show_name = "LASER GUN", icon_id = 116, achievement_name = "kill_2", player_model_index = 3, hand_model_index = 1, third_skin_index = 1,
			muzzle_flash = 1, muzzle_flash_pos_z = 0.5f, shoot_pose = 1, shoot_audio_index = 5, can_zoom = 1, zoom_fov = 1.5f, zoom_y = -0.1f, zoom_z = 0.2f,
			init_damage = 25, upd_damage = 5, cost_damage = 250, init_fire_rate = "FAST", init_mag_size = 20, upd_mag_size = 4, cost_mag_size = 250, init_mags = 4, upd_mags = 1, cost_mags = 250 });
		add(new ShopItem { name = "titan_cannon", show_name = "TITAN CANNON", icon_id = 140, player_model_index = 4, shoot_audio_index = 4,
			init_damage = 50, init_fire_rate = "SLOW", init_mag_size = 10, init_mags = 10 });

		add(new ShopItem { name = "punch", show_name = "PUNCH", icon_id = 103, player_model_index = 1, hand_model_index = 0,
			init_damage = 10, upd_damage = 2, cost_damage = 100, init_fire_rate = "FAST", init_mag_size = 1 });
		add(new ShopItem { name = "sword", show_name = "SWORD", icon_id = 118, price = 800, player_model_index = 1, hand_model_index = 2, third_skin_index = 3,
			init_damage = 25, upd_damage = 5, cost_damage = 150, init_fire_rate = "NORMAL", init_mag_size = 1 });
		add(new ShopItem { name = "sentry", show_name = "SENTRY GUN", icon_id = 110, price = 2000, hand_model_index = 2,
			init_damage = 5, upd_damage = 1, cost_damage = 200, init_fire_rate = "FAST", init_mag_size = 50, upd_mag_size = 10, cost_mag_size = 200, init_mags = 2, upd_mags = 1, cost_mags = 300 });
		add(new ShopItem { name = "titan_punch", show_name = "TITAN PUNCH", icon_id = 141, player_model_index = 1, hand_model_index = 0,
			init_damage = 40, init_fire_rate = "NORMAL", init_mag_size = 1 });

		foreach (ShopItem item in pool.Values) {
			if (item.achievement_name != null) item.achievement = flexi_achievement.get_achievement(item.achievement_name);
		}
	}

	private static void add(ShopItem item) {
		item.sprite = item.name;
		pool.Add(item.name, item);
	}
}
