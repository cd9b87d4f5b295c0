/*
 * Runs the per-frame round flow for the block world: the ready countdown, the round timer,
 * game-over triggers, enemy spawning, and block breaking and placing. Most spawn and block changes
 * run locally first and are then mirrored to other peers through an RPC that carries what was
 * computed, such as stats, positions and view IDs. Clients skip enemy spawning and the first map
 * scan, and only the server broadcasts the timer sync and the ready phase. chunk_damage is the
 * single entry point for both breaking and placing. The sign of its damage value picks the mode,
 * and after it edits a block it marks the chunk and field for rebuild and save.
 */
using System;
using UnityEngine;
public partial class flexi_mine_controller : MonoBehaviour
{
	[RPC]
	public virtual void rpc_show_ready_items(float p_time)
	{
		// A positive ready_time puts LateUpdate into countdown mode, which returns early each
		// frame until the value reaches zero.
		ready_time = p_time;
		ready_button_obj.SetActive(true);
		ready_time_label.SetActive(true);
		unready_all();
		gameObject.SendMessage("show_game_prepare", SendMessageOptions.DontRequireReceiver);
		// Only the server relays the call, so clients that receive it run it locally without
		// sending it on again.
		if (Network.isServer)
		{
			networkView.RPC("rpc_show_ready_items", RPCMode.Others, p_time);
		}
	}

	public virtual void show_game_start_mes()
	{
		Debug.Log("show_game_start");
		player_obj.SendMessage("play_dash_sound", SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("show_game_start", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void LateUpdate()
	{
		// passed_time counts frames on every peer from the start, whether the round is running or
		// not; it drives the 600-second dedicated-server timeout below.
		passed_time += Time.deltaTime;
		update_chunks(false);
		if (Network.isServer && !is_finished)
		{
			last_t_sync_time += Time.deltaTime;
			// The sync fires on the first frame after more than one second has built up, then the
			// counter restarts from zero.
			if (!(last_t_sync_time <= 1f))
			{
				sync_times_all();
				last_t_sync_time = 0f;
			}
		}
		if (!(ready_time <= 0f))
		{
			// A dedicated server with no players freezes the countdown. Once more than 600 seconds
			// have passed overall, it ends the game and broadcasts that to other peers.
			if (FmStatSharp.is_dedicated && playerList.Count == 0)
			{
				if (!(passed_time <= 600f))
				{
					rpc_game_over(team_destroy_points);
					if (Network.peerType != NetworkPeerType.Disconnected && Network.isServer)
					{
						networkView.RPC("rpc_game_over", RPCMode.OthersBuffered, team_destroy_points);
					}
				}
				return;
			}
			ready_time -= Time.deltaTime;
			// The countdown ends on this frame, so the ready UI is hidden and the start message is
			// shown. The early return is skipped, and the round timer begins ticking below on the
			// same frame.
			if (ready_time <= 0f)
			{
				hide_ready_items();
				show_game_start_mes();
			}
			else
			{
				// Each check fires only on the frame that crosses a whole second. For example,
				// with 0.03 s frames, 3.02 dropping to 2.99 plays the sound once for 3. Within one
				// frame only the first crossed threshold plays.
				if (ready_time <= 3f && !(ready_time + Time.deltaTime <= 3f))
				{
					gameObject.SendMessage("play_321_sound", SendMessageOptions.DontRequireReceiver);
				}
				else if (ready_time <= 2f && !(ready_time + Time.deltaTime <= 2f))
				{
					gameObject.SendMessage("play_321_sound", SendMessageOptions.DontRequireReceiver);
				}
				else if (ready_time <= 1f && !(ready_time + Time.deltaTime <= 1f))
				{
					gameObject.SendMessage("play_321_sound", SendMessageOptions.DontRequireReceiver);
				}
				ready_time_label_comp.text = get_count_down_text(ready_time);
				return;
			}
		}
		if (!FmStatSharp.is_edit_mode && ready_time <= 0f)
		{
			// Mode 2 counts round_time up as an elapsed-time clock and stops when this player
			// finishes. Any other mode counts down to a time limit.
			if (GameParams.ROUND_TIME_MODE == 2)
			{
				if (!is_my_finish)
				{
					round_time += Time.deltaTime;
					round_time_label_comp.text = get_time_text(round_time);
				}
			}
			else
			{
				round_time -= Time.deltaTime;
				// The second condition limits game over to the single frame where round_time
				// crosses zero, so it does not repeat on later negative frames.
				if (round_time <= 0f && !(round_time + Time.deltaTime <= 0f))
				{
					if (Network.peerType != NetworkPeerType.Disconnected && Network.isServer)
					{
						s_networkView.RPC("rpc_game_over", RPCMode.OthersBuffered, team_destroy_points);
						s_rpc_game_over(team_destroy_points);
					}
					else if (Network.peerType == NetworkPeerType.Disconnected)
					{
						static_go.SendMessage("GameOver2");
						if (FmStatSharp.current_game_stage.game_mode == 1 || FmStatSharp.current_game_stage.game_mode == 0)
						{
							gameObject.SendMessage("show_game_success", SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							gameObject.SendMessage("show_game_over", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else
				{
					round_time_label_comp.text = get_time_text(round_time);
				}
			}
			FmStatSharp.game_play_time += Time.deltaTime;
		}
		// The server or an offline peer scans the map once, after the first load is done and
		// outside edit mode. The flag stops any repeat.
		if (!Network.isClient && !is_first_scan_done && !is_first_load && !FmStatSharp.is_edit_mode)
		{
			exec_map_scan();
			is_first_scan_done = true;
		}
		if (is_finished)
		{
			time_from_finish -= Time.deltaTime;
			// The same one-frame crossing test as the round timer. Game over fires once when the
			// post-finish delay runs out.
			if (time_from_finish <= 0f && !(time_from_finish + Time.deltaTime <= 0f))
			{
				if (Network.peerType != NetworkPeerType.Disconnected && Network.isServer)
				{
					s_networkView.RPC("rpc_game_over", RPCMode.OthersBuffered, team_destroy_points);
					s_rpc_game_over(team_destroy_points);
				}
				else if (Network.peerType == NetworkPeerType.Disconnected)
				{
					static_go.SendMessage("GameOver2");
				}
			}
		}
		manage_enemy_spawn();
	}

	/// <summary>
	/// Spawns enemies on the server or offline peer only. Each spawn picks a zombie type from the
	/// stage presets by game_level, so later spawns move through the later presets.
	/// </summary>
	public virtual void manage_enemy_spawn()
	{
		if (Network.isClient)
		{
			return;
		}
		// While a wave break is pending in wave mode, spawning is held until start_wave_ready_time
		// clears the flag.
		if (FmStatSharp.current_game_stage.wave_mode == 1 && will_prepare_for_next_wave)
		{
			return;
		}
		// Stage mode 8 spawns a type-12 zombie at the stage boss_level when none exists and none
		// has been killed. After a kill, no more enemies spawn.
		if (FmStatSharp.current_game_stage.game_mode == 8)
		{
			if (flexi_chara_controller.exist_boss_num == 0 && flexi_chara_controller.boss_killed_num == 0)
			{
				spawn_zombie(12, FmStatSharp.current_game_stage.boss_level);
			}
			if (flexi_chara_controller.boss_killed_num > 0)
			{
				return;
			}
		}
		zombie_time_counter += Time.deltaTime;
		// A spawn needs the interval to have passed and fewer than 8 live zombies. The timer keeps
		// building while either condition blocks, so the next spawn happens as soon as both allow
		// it.
		if (is_gene_zombie && !(zombie_time_counter <= zombie_interval_time) && flexi_chara_controller.exist_zombies_num < 8)
		{
			zombie_time_counter = 0f;
			FlexiGameMode.increase_spawn_zombie();
			// When the counter reaches the next wave, this tick spawns nothing. The ready phase
			// starts at once if the field is already empty, and otherwise all_zombies_cleared
			// starts it.
			if (FmStatSharp.current_game_stage.wave_mode == 1 && FlexiGameMode.is_next_wave())
			{
				will_prepare_for_next_wave = true;
				if (flexi_chara_controller.exist_zombies_num <= 0)
				{
					start_wave_ready_time();
				}
				return;
			}
			Debug.Log("zombie spawn start");
			game_level++;
			Debug.Log("Game Level : " + game_level.ToString());
			int[][] zombie_presets = FmStatSharp.current_game_stage.zombie_preset;
			// The preset row moves forward every z_preset_interval levels. For example, level 7
			// with an interval of 3 selects row 2. Past the last row, a random row is used.
			float preset_index = Mathf.Floor(game_level / FmStatSharp.current_game_stage.z_preset_interval);
			int[] zombie_types = null;
			if (!(preset_index > zombie_presets.Length - 1f))
			{
				zombie_types = zombie_presets[(int)preset_index];
			}
			else
			{
				// Range(0, Length - 0.01) floored gives an index from 0 to Length-1, and it never
				// reaches Length.
				int index = (int)Mathf.Floor(UnityEngine.Random.Range(0f, zombie_presets.Length - 0.01f));
				zombie_types = zombie_presets[index];
			}
			float type_index = Mathf.Floor(UnityEngine.Random.Range(0f, zombie_types.Length - 0.01f));
			spawn_zombie(zombie_types[(int)type_index], game_level);
		}
	}

	/// <summary>
	/// Called when the field has no zombies left. It starts a pending wave break, and in stage mode
	/// 8 it ends the game as a success once the boss is dead.
	/// </summary>
	public virtual void all_zombies_cleared()
	{
		Debug.Log("all_zombies_cleared : " + will_prepare_for_next_wave.ToString());
		if (FmStatSharp.current_game_stage.wave_mode == 1 && will_prepare_for_next_wave)
		{
			start_wave_ready_time();
		}
		if (FmStatSharp.current_game_stage.game_mode == 8 && flexi_chara_controller.boss_killed_num > 0)
		{
			static_go.SendMessage("GameOver2");
			gameObject.SendMessage("show_game_success", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Each wave break is a fixed 60-second ready phase, which is broadcast when running as the
	/// server. The pending flag is cleared so spawning can resume after it.
	/// </summary>
	public virtual void start_wave_ready_time()
	{
		Debug.Log("start wave ready time");
		rpc_show_ready_items(60f);
		FlexiGameMode.next_wave();
		will_prepare_for_next_wave = false;
	}

	public virtual void spawn_item_capsule()
	{
		// The capsule position is picked within 14 blocks of (15, 0, 15). A spot whose floor
		// height is 3 or more is skipped and nothing is spawned.
		Vector3 enemy_spawn_pos = get_enemy_spawn_pos(new Vector3(15f, 0f, 15f), 14);
		if (!(enemy_spawn_pos.y >= 3f))
		{
			GameObject capsule_obj = (GameObject)UnityEngine.Object.Instantiate(i_prefabItemCapsule, enemy_spawn_pos + new Vector3(-1f, -0.5f, -1f), Quaternion.identity);
			if (Network.isServer)
			{
				NetworkViewID allocatedViewID = Network.AllocateViewID();
				capsule_obj.networkView.viewID = allocatedViewID;
				// Clients receive the already-offset position and the server's view ID, so all
				// peers refer to the same networked object.
				networkView.RPC("rpc_spawn_item_capsule", RPCMode.Others, capsule_obj.transform.position, allocatedViewID);
			}
		}
	}

	[RPC]
	public virtual void rpc_spawn_item_capsule(Vector3 p_pos, NetworkViewID p_id)
	{
		GameObject capsule_obj = (GameObject)UnityEngine.Object.Instantiate(i_prefabItemCapsule, p_pos, Quaternion.identity);
		capsule_obj.networkView.viewID = p_id;
	}

	public virtual void spawn_titan(Vector3 spawn_pos)
	{
		// t_type is fixed at 1 and p_ridden is sent as false, so receivers never run the rider
		// lookup for titans spawned here.
		int t_type = 1;
		GameObject titan_obj = (GameObject)UnityEngine.Object.Instantiate(i_prefabTitan, spawn_pos, Quaternion.identity);
		titan_obj.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		TitanController titanController = (TitanController)titan_obj.GetComponent(typeof(TitanController));
		titanController.hp = 200f;
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			NetworkViewID allocatedViewID = Network.AllocateViewID();
			titan_obj.networkView.viewID = allocatedViewID;
			networkView.RPC("rpc_stitan", RPCMode.Others, t_type, spawn_pos, allocatedViewID, titanController.hp, false, titan_obj.networkView.viewID);
		}
	}

	[RPC]
	public virtual void rpc_stitan(int t_type, Vector3 s_pos, NetworkViewID view_id, float hp, bool p_ridden, NetworkViewID p_net_id)
	{
		Debug.Log("RPC spawn titan");
		GameObject titan_obj = (GameObject)UnityEngine.Object.Instantiate(i_prefabTitan, s_pos, Quaternion.identity);
		titan_obj.networkView.viewID = view_id;
		TitanController titanController = (TitanController)titan_obj.GetComponent(typeof(TitanController));
		titanController.hp = hp;
		// For a ridden titan, the player object whose view ID matches p_net_id is told to enter
		// it, and the search stops at the first match.
		if (p_ridden)
		{
			GameObject[] other_players = GameObject.FindGameObjectsWithTag("other_player");
			int i = 0;
			for (int length = other_players.Length; i < length; i++)
			{
				if (other_players[i].networkView != null && other_players[i].networkView.viewID == p_net_id)
				{
					other_players[i].SendMessage("rpc_get_into_titan", view_id);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Computes the zombie's stats from its type and level locally, then sends the results rather
	/// than the inputs, so clients copy the values exactly.
	/// </summary>
	public virtual void spawn_zombie(int zombie_type, int p_game_level)
	{
		Vector3 t_pos = default(Vector3);
		// World type 1 uses placed spawn markers. Other worlds pick a random floor cell within 50
		// blocks of the player.
		if (FmStatSharp.world_type == 1)
		{
			t_pos = get_enemy_spawn_pos2();
		}
		else
		{
			t_pos = get_enemy_spawn_pos(player_obj.transform.position, 50);
		}
		GameObject zombie_obj = (GameObject)UnityEngine.Object.Instantiate(get_zombie_prefab(zombie_type), t_pos, Quaternion.identity);
		flexi_chara_controller zombie_ctrl = (flexi_chara_controller)zombie_obj.GetComponent(typeof(flexi_chara_controller));
		ZombieInfo zombieInfo = ZombieInfoData.GetZombieInfo(zombie_type);
		zombie_ctrl.hp = zombieInfo.get_zombie_hp(p_game_level);
		zombie_ctrl.max_hp = zombie_ctrl.hp;
		zombie_ctrl.attack_damage = zombieInfo.get_zombie_attack_damage(p_game_level);
		zombie_ctrl.ExpDamage = zombieInfo.get_zombie_exp_damage(p_game_level);
		zombie_ctrl.zombie_type = zombie_type;
		// The shown level is the real level divided by 10 and rounded up. For example, a real
		// level of 25 displays as "3".
		zombie_ctrl.level_text = Mathf.Ceil(ZombieInfo.get_real_zombie_level(p_game_level) / 10f).ToString();
		Target target = (Target)zombie_obj.GetComponent(typeof(Target));
		target.TargetName = zombieInfo.show_name;
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			NetworkViewID allocatedViewID = Network.AllocateViewID();
			zombie_obj.networkView.viewID = allocatedViewID;
			networkView.RPC("rpc_sz", RPCMode.Others, zombie_type, t_pos, allocatedViewID, zombie_ctrl.hp, zombie_ctrl.attack_damage, zombie_ctrl.ExpDamage, zombie_ctrl.level_text);
		}
	}

	[RPC]
	public virtual void rpc_sz(int zombie_type, Vector3 s_pos, NetworkViewID view_id, float hp, float attack_damage, float exp_damage, string p_level)
	{
		Debug.Log("RPC sz");
		GameObject zombie_obj = (GameObject)UnityEngine.Object.Instantiate(get_zombie_prefab(zombie_type), s_pos, Quaternion.identity);
		flexi_chara_controller zombie_ctrl = (flexi_chara_controller)zombie_obj.GetComponent(typeof(flexi_chara_controller));
		// The server's view ID must be assigned before the object takes networked messages, so
		// that both sides match.
		zombie_ctrl.networkView.viewID = view_id;
		zombie_ctrl.hp = hp;
		zombie_ctrl.max_hp = hp;
		zombie_ctrl.attack_damage = attack_damage;
		zombie_ctrl.ExpDamage = exp_damage;
		zombie_ctrl.level_text = p_level;
		ZombieInfo zombieInfo = ZombieInfoData.GetZombieInfo(zombie_type);
		Target target = (Target)zombie_obj.GetComponent(typeof(Target));
		target.TargetName = zombieInfo.show_name;
	}

	public virtual GameObject get_zombie_prefab(int zombie_type)
	{
		return zombie_prefabs[zombie_type];
	}

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so each axis is shifted by -offset to
	/// offset-1. The result is clamped to the world's cell range, and then the floor cell at that
	/// column is converted to a world position.
	/// </summary>
	public static Vector3 get_enemy_spawn_pos(Vector3 p_pos, int offset)
	{
		Vector3 currentBlockPos = MyField.getCurrentBlockPos(p_pos);
		float spawn_x = Mathf.Min(Mathf.Max(currentBlockPos.x + Mathf.Floor(UnityEngine.Random.Range(-offset, offset)), 0f), MyField.CHUNKMAX * MyField.CHUNKSZ * MyField.FLDMAX - 1f);
		float spawn_z = Mathf.Min(Mathf.Max(currentBlockPos.z + Mathf.Floor(UnityEngine.Random.Range(-offset, offset)), 0f), MyField.CHUNKMAX * MyField.CHUNKSZ * MyField.FLDMAX - 1f);
		return MyField.getBlockRealPos(MyField.getFloorPos((int)spawn_x, (int)spawn_z));
	}

	public virtual Vector3 get_enemy_spawn_pos2()
	{
		if (enemy_spawn_objs != null && enemy_spawn_objs.Length > 0)
		{
			int spawn_index = UnityEngine.Random.Range(0, enemy_spawn_objs.Length);
			return enemy_spawn_objs[spawn_index].transform.position;
		}
		// If no spawn markers are assigned, the fixed point (10, 10, 10) is used.
		return new Vector3(10f, 10f, 10f);
	}

	public virtual Vector3 get_player_spawn_pos()
	{
		if (player_spawn_objs != null && player_spawn_objs.Length > 0)
		{
			int spawn_index = UnityEngine.Random.Range(0, player_spawn_objs.Length);
			return player_spawn_objs[spawn_index].transform.position;
		}
		return new Vector3(10f, 10f, 10f);
	}

	public virtual void titan_spawn_eff(Vector3 p_pos)
	{
		GameObject spawn_eff = (GameObject)UnityEngine.Object.Instantiate(i_prefabTitanSpawn, p_pos, Quaternion.identity);
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			networkView.RPC("rpc_titan_spawn_eff", RPCMode.Others, p_pos);
		}
	}

	[RPC]
	public virtual void rpc_titan_spawn_eff(Vector3 p_pos)
	{
		GameObject spawn_eff = (GameObject)UnityEngine.Object.Instantiate(i_prefabTitanSpawn, p_pos, Quaternion.identity);
	}

	/// <summary>
	/// The damage and position are packed into the four-float layout used by the array overloads:
	/// damage, x, y, z.
	/// </summary>
	public static void chunk_damage(float dmg, Vector3 pos, bool is_rpc)
	{
		float[] param = new float[4];
		param[0] = dmg;
		param[1] = pos.x;
		param[2] = pos.y;
		param[3] = pos.z;
		chunk_damage(param, is_rpc);
	}

	public static void chunk_damage(float dmg, Vector3 pos)
	{
		float[] param = new float[4];
		param[0] = dmg;
		param[1] = pos.x;
		param[2] = pos.y;
		param[3] = pos.z;
		chunk_damage(param);
	}

	/// <summary>
	/// With is_rpc false, the call counts as a local action, so it is broadcast to other peers and
	/// uses up the player's slot when placing.
	/// </summary>
	public static void chunk_damage(float[] _param)
	{
		chunk_damage(_param, false);
	}

	/// <summary>
	/// A value of zero or more in _param[0] is damage that breaks a block. A negative value places
	/// a block whose id and rotation are given by its absolute value. Remote calls pass is_rpc as
	/// true, which stops them being sent on again and from using up inventory.
	/// </summary>
	public static void chunk_damage(float[] _param, bool is_rpc)
	{
		player_camera_comp.is_stay_mouse = true;
		Vector3 damage_block_pos = MyField.get_damage_block_pos(_param);
		int x = (int)damage_block_pos.x;
		int y = (int)damage_block_pos.y;
		int z = (int)damage_block_pos.z;
		// Positions outside any loaded field are ignored.
		MyField field = MyField.getField(x, y, z);
		if (field == null)
		{
			return;
		}
		Vector3 chunk_pos = MyField.get_chunk_pos(new Vector3(damage_block_pos.x, damage_block_pos.y, damage_block_pos.z));
		Chunk chunk = MyField.getChunk((int)chunk_pos.x, (int)chunk_pos.y, (int)chunk_pos.z);
		bool is_water = false;
		bool is_item = false;
		// The block index is taken relative to the field's own origin, because each field stores
		// only its own part of the world.
		int block_index = MyField.toIndex((int)(damage_block_pos.x - field.x * MyField.CHUNKMAX * MyField.CHUNKSZ), (int)damage_block_pos.y, (int)(damage_block_pos.z - field.z * MyField.CHUNKMAX * MyField.CHUNKSZ), MyField.CHUNKMAX * MyField.CHUNKSZ);
		if (block_index > MyField.CHUNKMAX * MyField.CHUNKSZ * MyField.FLDMAX * MyField.CHUNKVMAX * MyField.CHUNKSZ * MyField.FLDMAX * MyField.CHUNKMAX * MyField.CHUNKSZ * MyField.FLDMAX || block_index < 0)
		{
			return;
		}
		short damaged_block = field.blocks[block_index];
		if (!(_param[0] < 0f))
		{
			// Empty cells (0), block 8 and unbreakable blocks take no damage and do not change the
			// chunk.
			if (damaged_block == 0 || damaged_block == 8 || flexi_block_util.is_unbreakable(damaged_block))
			{
				return;
			}
			if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc)
			{
				s_networkView.RPC("rpc_damage", RPCMode.Others, _param[0], new Vector3(_param[1], _param[2], _param[3]));
			}
			// Damage builds up in a byte capped at 255, so block HPs above 255 can never be
			// reached.
			field.damages[block_index] = (byte)Mathf.Min(field.damages[block_index] + _param[0], 255f);
			// A block id above 10000 carries a rotation, so % 10000 gets the base id for the HP
			// lookup. For example, 20005 uses the HP of block 5.
			if (field.damages[block_index] < flexi_block_util.block_hps[field.blocks[block_index] % 10000])
			{
				return;
			}
			if (flexi_block_util.is_object(damaged_block))
			{
				chunk.needItemUpdate = true;
				is_item = true;
			}
			field.damages[block_index] = 0;
			need_scan = true;
			GameObject debri_obj = (GameObject)UnityEngine.Object.Instantiate(SP.i_prefabBlockDebri, damage_block_pos - new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity);
			bk_debri debri = (bk_debri)debri_obj.GetComponent("bk_debri");
			debri.gene_debris(damaged_block);
		}
		if (!(_param[0] < 0f))
		{
			MyField.setBlock((int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, 0);
			MyField.setSunlight((int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, 7);
		}
		else if (is_rpc || player_class_obj.weapon_slots_num[current_cursor_index - 1] > 0)
		{
			// Placement is refused in the top five cells of the world's height.
			if (!(damage_block_pos.y < MyField.CHUNKVMAX * MyField.CHUNKSZ - 5))
			{
				Debug.Log("block v limit");
				return;
			}
			if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc)
			{
				// The placed block is sent as a negative value that includes the rotation
				// (rotation × 10000), so receivers take the absolute value and skip adding
				// rotation again.
				s_networkView.RPC("rpc_damage", RPCMode.Others, -1f * (current_set_block + (flexi_block_util.is_rotatable(current_set_block) ? get_rot_num() * 10000 : 0)), new Vector3(_param[1], _param[2], _param[3]));
			}
			Vector3 currentBlockPos = MyField.getCurrentBlockPos(player_obj.transform.position);
			Vector3 currentBlockPos2 = MyField.getCurrentBlockPos(player_obj.transform.position + new Vector3(0f, 1f, 0f));
			Vector3 currentBlockPos3 = MyField.getCurrentBlockPos(player_obj.transform.position + new Vector3(0f, 2f, 0f));
			// A block may not be placed in the player's foot or body cell when the cells above are
			// already solid. Placing in the body cell is always refused.
			if ((currentBlockPos == damage_block_pos || currentBlockPos2 == damage_block_pos) && (MyField.getBlock((int)currentBlockPos2.x, (int)currentBlockPos2.y, (int)currentBlockPos2.z) != 0 || MyField.getBlock((int)currentBlockPos3.x, (int)currentBlockPos3.y, (int)currentBlockPos3.z) != 0))
			{
				return;
			}
			if (currentBlockPos2 == damage_block_pos)
			{
				return;
			}
			// Water (8) can be replaced. Edit block_mode 1 requires a cell that is already
			// occupied. Otherwise only empty cells or object blocks can be overwritten.
			int existing_block = MyField.getBlock((int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z);
			if (existing_block == 8)
			{
				chunk.needWaterUpdate = true;
				is_water = true;
			}
			else if (FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 1)
			{
				if (existing_block == 0)
				{
					return;
				}
			}
			else if (existing_block != 0 && !flexi_block_util.is_object(existing_block))
			{
				Debug.Log("change Block bug : " + _param[1].ToString() + " : " + _param[2].ToString() + " : " + _param[3].ToString());
				return;
			}
			int new_block;
			if (is_rpc)
			{
				new_block = (int)Mathf.Abs(_param[0]);
			}
			else
			{
				new_block = Mathf.Abs(current_set_block);
			}
			if (flexi_block_util.is_rotatable(new_block) && !is_rpc)
			{
				new_block += get_rot_num() * 10000;
			}
			if (new_block == 8)
			{
				chunk.needWaterUpdate = true;
				is_water = true;
			}
			// Block 207 is turned into an empty cell (0) and set as that, so it erases the target
			// cell.
			if (new_block == 207)
			{
				new_block = 0;
			}
			// Block 104 stamps the current plan file at the target cell using the current
			// rotation, instead of setting a single block.
			if (new_block == 104)
			{
				MyField.LoadPlanFile(FmStatManager.current_plan_file_path, damage_block_pos, false, true, get_rot_num());
			}
			else if (flexi_block_util.is_weapon(new_block))
			{
				return;
			}
			else if (FmStatSharp.is_edit_mode && FmStatSharp.block_mode == 2)
			{
				if (SP.edit_start_block_pos == Vector3.zero)
				{
					SP.edit_start_block_pos = damage_block_pos;
					if (new_block != 208)
					{
						MyField.setBlock((int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, (short)new_block);
					}
				}
				else if (new_block == 208)
				{
					Debug.Log("Scan area for preset");
					DateTime now = DateTime.Now;
					// The file name comes from the sortable "s" timestamp format with the colons
					// taken out.
					MyField.scan_area((int)SP.edit_start_block_pos.x, (int)SP.edit_start_block_pos.y, (int)SP.edit_start_block_pos.z, (int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, FlexiDataManager.get_file_name(now.ToString("s").Replace(":", string.Empty) + ".plan"));
					SP.edit_start_block_pos = Vector3.zero;
				}
				else
				{
					MyField.fill2((int)SP.edit_start_block_pos.x, (int)SP.edit_start_block_pos.y, (int)SP.edit_start_block_pos.z, (int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, new_block);
					SP.edit_start_block_pos = Vector3.zero;
					MyField.update_all_chunks();
				}
			}
			else if (new_block == 206)
			{
				if (!is_rpc)
				{
					SP.spawn_titan(new Vector3(damage_block_pos.x, damage_block_pos.y, damage_block_pos.z) + new Vector3(-0.5f, 100f, -0.5f));
					SP.titan_spawn_eff(new Vector3(damage_block_pos.x, damage_block_pos.y, damage_block_pos.z) + new Vector3(-0.5f, -0.5f, -0.5f));
				}
			}
			else if (new_block == 110)
			{
				if (!is_rpc)
				{
					GameObject gun_obj = (GameObject)UnityEngine.Object.Instantiate(SP.i_prefabSentryGun, new Vector3(damage_block_pos.x, damage_block_pos.y, damage_block_pos.z) + new Vector3(-0.5f, -1f, -0.5f), Quaternion.identity);
					sentry_gun gun = (sentry_gun)gun_obj.GetComponent(typeof(sentry_gun));
					gun.stock_ammo = FmStatSharp.sentry_stock_ammo;
					gun.attack_power = FmStatSharp.sentry_attack_power;
					satellite_objs = GameObject.FindGameObjectsWithTag("satellite");
					if (Network.peerType != NetworkPeerType.Disconnected)
					{
						NetworkViewID allocatedViewID = Network.AllocateViewID();
						gun_obj.networkView.viewID = allocatedViewID;
						gun.owner = Network.player;
						// The owner and sentry stats travel with the RPC, so every peer creates
						// the gun with the same settings.
						s_networkView.RPC("rpc_sentry_gun", RPCMode.Others, gun_obj.transform.position, gun_obj.transform.rotation, allocatedViewID, Network.player, gun.stock_ammo, gun.attack_power);
					}
				}
			}
			else
			{
				MyField.setBlock((int)damage_block_pos.x, (int)damage_block_pos.y, (int)damage_block_pos.z, (short)new_block);
			}
			if (!FmStatSharp.is_edit_mode && !is_rpc)
			{
				// Outside edit mode, each local placement uses one item from the selected slot. An
				// empty slot is cleared and the weapon selection is refreshed.
				player_class_obj.weapon_slots_num[current_cursor_index - 1] = (short)(player_class_obj.weapon_slots_num[current_cursor_index - 1] - 1);
			}
			if (!is_rpc)
			{
				if (player_class_obj.weapon_slots_num[current_cursor_index - 1] <= 0)
				{
					player_class_obj.weapon_slots[current_cursor_index - 1] = 0;
					refresh_weapon_menu_gui_slots();
					set_current_weapon(current_cursor_index);
				}
				refresh_all_slot_num();
			}
		}
		// Every edit path that gets this far marks the chunk for rebuild at top priority and the
		// field for saving, then spreads updates to nearby chunks within CHUNK_UPD_DIS.
		chunk.needBlockUpdate = true;
		chunk.needItemUpdate = true;
		chunk.update_priority = 0;
		field.need_update = true;
		field.need_save = true;
		MyField.update_next_chunks(chunk_pos, _param, is_water, is_item, CHUNK_UPD_DIS);
	}

	[RPC]
	public virtual void rpc_chunk_set_block(int p_block, int x, int y, int z)
	{
		chunk_set_block(p_block, x, y, z, true);
	}

	/// <summary>
	/// Sets a block directly, without damage or inventory rules. Clients always apply it. The
	/// server or an offline peer applies it only when the field is loaded. Local calls are
	/// broadcast, and calls from an RPC are not.
	/// </summary>
	public static void chunk_set_block(int p_block, int x, int y, int z, bool is_rpc)
	{
		MyField field = MyField.getField(x, y, z);
		if (field != null && (Network.isClient || field.loaded))
		{
			Vector3 chunk_pos = MyField.get_chunk_pos(new Vector3(x, y, z));
			Chunk chunk = MyField.getChunk((int)chunk_pos.x, (int)chunk_pos.y, (int)chunk_pos.z);
			MyField.setBlock(x, y, z, (short)p_block);
			chunk.needBlockUpdate = true;
			chunk.needItemUpdate = true;
			chunk.needWaterUpdate = true;
			field.need_update = true;
			field.need_save = true;
			// update_next_chunks takes the same four-float layout as chunk_damage, with the block
			// id in the first slot.
			float[] param = new float[4] { p_block, x, y, z };
			MyField.update_next_chunks(chunk_pos, param, true, true, CHUNK_UPD_DIS);
			if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc)
			{
				s_networkView.RPC("rpc_chunk_set_block", RPCMode.Others, p_block, x, y, z);
			}
		}
	}

	/// <summary>
	/// Clears the three stacked cells from the spawn point upward with full 255 damage, so that a
	/// player fits there, unless a block's HP is above the 255 cap.
	/// </summary>
	public virtual void respawn_chunk_damage(Vector3 p_pos)
	{
		chunk_damage(255f, p_pos);
		chunk_damage(255f, p_pos + new Vector3(0f, 1f, 0f));
		chunk_damage(255f, p_pos + new Vector3(0f, 2f, 0f));
	}

	public static GameObject load_plan_to_chunk(GameObject p_prefab, string fileName, Vector3 set_pos)
	{
		// The short form passes true as the last argument of the full load_plan_to_chunk overload.
		return load_plan_to_chunk(p_prefab, fileName, set_pos, true);
	}
}
