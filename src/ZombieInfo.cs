using UnityEngine;

/// <summary>
/// Base stats of one enemy kind (made by ZombieInfoData.GetZombieInfo) and their growth with the
/// level: each stat rises by its step once every ten levels, the level shown above the enemy.
/// </summary>
public class ZombieInfo
{
	public int zombie_type;
	public float hp;
	public float hp_step;
	public float attack_damage;
	public float attack_damage_step;
	public float exp_damage;
	public float exp_damage_step;
	public string show_name;

	public ZombieInfo(int p_type, float p_hp, float p_hp_step, float p_attack_damage, float p_attack_damage_step,
		float p_exp_damage, float p_exp_damage_step, string p_show_name)
	{
		zombie_type = p_type;
		hp = p_hp;
		hp_step = p_hp_step;
		attack_damage = p_attack_damage;
		attack_damage_step = p_attack_damage_step;
		exp_damage = p_exp_damage;
		exp_damage_step = p_exp_damage_step;
		show_name = p_show_name;
	}

	/// <summary>
	/// Kinds are made on demand by ZombieInfoData.GetZombieInfo, so nothing is pooled ahead.
	/// </summary>
	public static void exe_pool() {
	}

	/// <summary>
	/// The game level counts spawned enemies; it is kept between 1 and 999.
	/// </summary>
	public static int get_real_zombie_level(int p_level) {
		return Mathf.Clamp(p_level, 1, 999);
	}

	// Levels 1-10 give the base stats, 11-20 one step more, and so on.
	private static float get_steps(int p_level) {
		return Mathf.Ceil((float)get_real_zombie_level(p_level) / 10f) - 1f;
	}

	public float get_zombie_hp(int p_level) {
		return hp + hp_step * get_steps(p_level);
	}

	public float get_zombie_attack_damage(int p_level) {
		return attack_damage + attack_damage_step * get_steps(p_level);
	}

	public float get_zombie_exp_damage(int p_level) {
		return exp_damage + exp_damage_step * get_steps(p_level);
	}
}
