using UnityEngine;

/// <summary>
/// A zombie: the stats spawn_zombie gives it, its walk to the local player and its blows, its place
/// in the counts of living zombies and bosses, and its death: at 0 hp the kill goes to the killer,
/// and the last zombie tells the game controller that all are cleared.
/// </summary>
[System.Serializable]
public class flexi_chara_controller : MonoBehaviour {

	// The kind that boss stages spawn.
	const int BOSS_TYPE = 12;
	// Walking speed, the reach of a blow and the seconds between blows.
	const float WALK_SPEED = 2f;
	const float ATTACK_RANGE = 1.5f;
	const float ATTACK_INTERVAL = 1f;

	public static int exist_zombies_num;
	public static int exist_boss_num;
	public static int boss_killed_num;
	public static GameObject[] zombie_objs;

	public float hp;
	public float max_hp;
	public float attack_damage;
	public float ExpDamage;
	public int zombie_type;
	public string level_text;

	bool is_dead;
	float attack_wait;

	public static void refresh_zombie_objs() {
		zombie_objs = GameObject.FindGameObjectsWithTag("enemy");
	}

	// Counted in Start: the spawner sets zombie_type after the zombie is made.
	public void Start() {
		exist_zombies_num++;
		if (zombie_type == BOSS_TYPE) exist_boss_num++;
	}

	// Walks straight at the local player, kept on the blocks by its controller as it falls; within
	// reach it stops and hits the player with attack_damage, a blow from where it stands (weapon 0: none).
	public void Update() {
		Vector3 to_player = flexi_mine_controller.player_obj.transform.position - transform.position;
		to_player.y = 0f;
		attack_wait -= Time.deltaTime;
		if (to_player.magnitude <= ATTACK_RANGE) {
			to_player = Vector3.zero;
			if (attack_wait <= 0f) {
				attack_wait = ATTACK_INTERVAL;
				flexi_mine_controller.player_obj.SendMessage("mes_Damage", new BulletMes(0, attack_damage, transform.position));
			}
		}
		((CharacterController)GetComponent(typeof(CharacterController))).Move((to_player.normalized * WALK_SPEED + Physics.gravity) * Time.deltaTime);
	}

	// The view ray is on this zombie: its Target is focused, so the ray's message shows its name.
	public void activate_target() {
		((Target)GetComponent(typeof(Target))).set_focus();
	}

	public void Damage(BulletMes p_mes) {
		take_damage(p_mes.bullet_params[0], p_mes.owner, p_mes.weapon_id);
	}

	// Bullets and blasts that carry no owner are the local player's, with the weapon in hand.
	public void Damage(float[] _param) {
		take_damage(_param[0], Network.player, flexi_mine_controller.current_set_block);
	}

	void take_damage(float p_damage, NetworkPlayer p_killer, int p_weapon_id) {
		if (is_dead) return;
		hp -= p_damage;
		if (hp > 0) return;
		is_dead = true;
		exist_zombies_num--;
		if (zombie_type == BOSS_TYPE) {
			exist_boss_num--;
			boss_killed_num++;
		}
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
			if (player.networkPlayer == p_killer) player.kills++;
		if (p_killer == Network.player) {
			int kills;
			flexi_mine_controller.weapon_kills_dic.TryGetValue(p_weapon_id, out kills);
			flexi_mine_controller.weapon_kills_dic[p_weapon_id] = kills + 1;
		}
		Destroy(gameObject);
		if (exist_zombies_num <= 0) flexi_mine_controller.SP.all_zombies_cleared();
	}
}
