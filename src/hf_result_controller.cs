/*
 * Builds the end-of-round result screen and records the round's stats. Awake loads saved data and,
 * when there are no players on a non-dedicated instance, adds test players. Start then works in a
 * fixed order: it scores and sorts `flexi_mine_controller.playerList`, builds the overview, weapon
 * and achievement rows, and adds the gem reward. It also persists totals through `ZDatabase` and
 * reports scores through `Social`, except for custom games. The static round state is cleared
 * last, after every reader of `playerList` and `weapon_kills_dic` has run.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class hf_result_controller : MonoBehaviour
{
	public GameObject gold_icon_obj;

	public GameObject label_mission_obj;

	public GameObject got_gems_label;

	private Text got_gems_label_comp;

	public GameObject total_gems_label;

	private Text total_gems_label_comp;

	public GameObject score_line_prefab;

	public GameObject score_grid_obj;

	private string stage_leaderboard_id;

	private string sum_leaderboard_id;

	private int player_num;

	public GameObject retry_button_obj;

	public GameObject next_game_label;

	public GameObject next_count_label;

	public int current_score;

	private int sprite_num;

	public UnityScript.Lang.Array _sprite;

	public GameObject contents_overview;

	public GameObject contents_weapons;

	public GameObject contents_achivements;

	public GameObject entry_overview_prefab;

	public GameObject entry_weapon_prefab;

	public GameObject entry_achivement_prefab;

	public hf_result_controller()
	{
	}

	public virtual void Awake()
	{
		// Saved data is loaded before Start reads totals such as `data_total_gems`.
		DataController.load_all_data();
		player_num = flexi_mine_controller.playerList.Count;
		// These sprites are indexed later by `ChunkMaker.uv_textures` to give each weapon row its
		// icon.
		_sprite = ((UnityScript.Lang.Array)(UnityEngine.Resources.LoadAll("terrain_rep", typeof(Sprite))));
		// With no players the screen would have nothing to show, so a local test game is faked:
		// the "test" stage is used, mode 3 is set and two test players are added.
		if (player_num == 0 && FmStatSharp.is_dedicated == false)
		{
			UnityEngine.Debug.Log("no score data");
			FmStatSharp.current_game_stage = GameParams.GetGameStage("test");
			FmStatSharp.current_game_stage.game_mode = 3;
			FmStatSharp.is_local_game = true;
			generate_test_data();
		}
	}

	public virtual void Start()
	{
		UnityEngine.Screen.lockCursor = false;
		// `current_score` must be set before `get_score_reward` runs below, because the reward
		// multiplies it by 8.
		current_score = get_score();
		calc_players_score();
		// Sorting has to come before `generate_score_lines`, which numbers places by list order.
		sort_players();
		int local_place = generate_score_lines();
		generate_weapon_kills_lines();
		got_gems_label_comp = ((Text)(got_gems_label.GetComponent(typeof(Text))));
		total_gems_label_comp = ((Text)(total_gems_label.GetComponent(typeof(Text))));
		got_gems_label_comp.text = string.Empty;
		// The label gets two lines: a mission-reward line, empty on failure, and then the score
		// reward.
		if (FmStatSharp.is_mission_success)
		{
			got_gems_label_comp.text = "+" + FmStatSharp.current_game_stage.reward.ToString() + "G";
		}
		got_gems_label_comp.text = got_gems_label_comp.text + "\n";
		got_gems_label_comp.text = got_gems_label_comp.text + ("+" + get_score_reward().ToString() + "G");
		// The total is computed here, before `generate_achievement_lines` calls `store_achieve`,
		// so achievements earned this round still count as achieved but not stored. It is also
		// before `save_mission_cleared`, so a first clear still earns the stage reward.
		FlexiDataManager.data_total_gems += get_add_gems();
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		total_gems_label_comp.text = FlexiDataManager.data_total_gems.ToString() + "G";
		// Custom maps and custom multiplayer games change no lifetime totals and report nothing to
		// `Social`.
		if (!FmStatSharp.is_custom_map && !FmStatSharp.is_custom_multi)
		{
			// `get_kills` returns a float, so the sum is cast back to int.
			DataController.data_total_zombies = (int)(DataController.data_total_zombies + get_kills());
			ZDatabase.instance.WriteEnc("data_total_zombies", DataController.data_total_zombies);
			// The kills per weapon, which the weapon achievements count.
			if (flexi_mine_controller.weapon_kills_dic != null)
			{
				foreach (int icon_id in flexi_mine_controller.weapon_kills_dic.Keys)
				{
					string key = "data_weapon_kills_" + icon_id.ToString();
					// The per-weapon counter starts at 0 the first time a weapon key is seen, and
					// each round's kills are added to the stored value.
					ZDatabase.instance.WriteEnc(key, DataController.road_int(key, 0) + flexi_mine_controller.weapon_kills_dic[icon_id]);
				}
			}
			Social.ReportScore(((long)DataController.data_total_zombies), "com.dordelix.dblocks3.totalZombiesKilled", delegate(bool result)
			{
				if (result)
				{
					UnityEngine.Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					UnityEngine.Debug.Log("Failed to report achievement");
				}
			});
			// This is computed before the increment on the next line, so it equals the new stored
			// total.
			int total_score = DataController.data_total_score + current_score;
			DataController.data_total_score += current_score;
			ZDatabase.instance.WriteEnc("data_total_score", DataController.data_total_score);
			Social.ReportScore(((long)total_score), "com.dordelix.dblocks3.totalScore", delegate(bool result)
			{
				if (result)
				{
					UnityEngine.Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					UnityEngine.Debug.Log("Failed to report achievement");
				}
			});
			// Local games and multiplayer games report the round score to different leaderboard
			// ids.
			if (FmStatSharp.is_local_game)
			{
				sum_leaderboard_id = "com.dordelix.dblocks3.score";
			}
			else
			{
				sum_leaderboard_id = "com.dordelix.dblocks3.multiScore";
			}
			Social.ReportScore(((long)current_score), sum_leaderboard_id, delegate(bool result)
			{
				if (result)
				{
					UnityEngine.Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					UnityEngine.Debug.Log("Failed to report achievement");
				}
			});
			update_best_score(current_score);
			// Team points are reported and stored only for multiplayer.
			if (FmStatSharp.is_local_game == false)
			{
				Social.ReportScore(((long)flexi_mine_controller.team_destroy_points), "com.dordelix.dblocks3.multiTeamScore", delegate(bool result)
				{
					if (result)
					{
						UnityEngine.Debug.Log("Successfully reported achievement progress");
					}
					else
					{
						UnityEngine.Debug.Log("Failed to report achievement");
					}
				});
				update_best_team_score(flexi_mine_controller.team_destroy_points);
				update_total_team_score(flexi_mine_controller.team_destroy_points);
			}
		}
		if (FmStatSharp.is_local_game && FmStatSharp.is_mission_success)
		{
			UnityEngine.Debug.Log("Local game, so mission clear data saved.");
			// The rank is reported only when `save_mission_cleared` returns true.
			if (FlexiDataManager.save_mission_cleared(FmStatSharp.current_game_stage.name))
			{
				Social.ReportScore(((long)FlexiDataManager.player_rank), "com.dordelix.dblocks3.rank", delegate(bool result)
				{
					if (result)
					{
						UnityEngine.Debug.Log("Successfully reported achievement progress");
					}
					else
					{
						UnityEngine.Debug.Log("Failed to report achievement");
					}
				});
			}
		}
		if (UnityEngine.Network.isServer == true)
		{
			UnityEngine.Network.maxConnections = (-1);
		}
		// The disconnect dialog is shown only on iOS and Android.
		if (FmStatSharp.is_force_disconnect == true && (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android))
		{
			NativeDialogs.Instance.ShowMessageBox("Info", "Disconnected from host.", new string[] { "OK" }, delegate(string b)
			{
				UnityEngine.Debug.Log("button clicked : " + b.ToString());
			});
		}
		// Local games offer a retry button; multiplayer games show the next-game labels instead.
		if (FmStatSharp.is_local_game == true)
		{
			next_game_label.SetActive(false);
			next_count_label.SetActive(false);
			retry_button_obj.SetActive(true);
		}
		else
		{
			next_game_label.SetActive(true);
			next_count_label.SetActive(true);
			retry_button_obj.SetActive(false);
		}
		Text mission_label = null;
		mission_label = ((Text)(label_mission_obj.GetComponent(typeof(Text))));
		if (FmStatSharp.is_mission_success)
		{
			mission_label.text = "MISSION\nSUCCESS";
		}
		else
		{
			mission_label.text = "MISSION\nFAILED";
			mission_label.color = UnityEngine.Color.red;
		}
		// In modes 3 and 5, local games hide the mission label, and multiplayer games replace it
		// with the team score in green.
		if (FmStatSharp.current_game_stage.game_mode == 3 || FmStatSharp.current_game_stage.game_mode == 5)
		{
			if (FmStatSharp.is_local_game == true)
			{
				label_mission_obj.SetActive(false);
			}
			else
			{
				mission_label.text = "TEAM SCORE\n" + flexi_mine_controller.team_destroy_points.ToString();
				mission_label.color = UnityEngine.Color.green;
			}
		}
		generate_achievement_lines();
		// Flushes `PlayerPrefs` to storage after all the writes above.
		UnityEngine.PlayerPrefs.Save();
		// Must stay last, since `playerList` and `weapon_kills_dic` are read throughout Start.
		flexi_mine_controller.clear_static_vals();
	}

	/// <summary>
	/// Compares against the stored best rather than the in-memory one, and updates both only on a
	/// strictly higher score.
	/// </summary>
	public virtual void update_best_score(int p_score)
	{
		int best_score = DataController.road_int("data_best_score", 0);
		if (p_score > best_score)
		{
			DataController.data_best_score = p_score;
			ZDatabase.instance.WriteEnc("data_best_score", p_score);
		}
	}

	/// <summary>
	/// Same rule as `update_best_score`, but only the stored value is written.
	/// </summary>
	public virtual void update_best_team_score(int p_score)
	{
		int best_team_score = DataController.road_int("data_best_team_score", 0);
		if (p_score > best_team_score)
		{
			ZDatabase.instance.WriteEnc("data_best_team_score", p_score);
		}
	}

	public virtual void update_total_team_score(int p_score)
	{
		int total_team_score = DataController.road_int("data_total_team_score", 0);
		ZDatabase.instance.WriteEnc("data_total_team_score", (total_team_score + p_score));
	}

	/// <summary>
	/// Adds one overview entry with place 0 and no player, then one score line and one overview
	/// entry per player in list order. Places run from 1, so with the test data (5679 versus 0) the
	/// local player is place 2. Returns the local player's place, or 0 if they are not in the list.
	/// </summary>
	public virtual int generate_score_lines()
	{
		set_overview_entry(0, null);
		int local_place = 0;
		int place = 1;
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
		{
			player.player_score_line_obj = ((GameObject)(UnityEngine.Object.Instantiate(score_line_prefab, new Vector3(0f, 0f, -0.1f), Quaternion.identity)));
			player.player_score_line_obj.transform.localScale = new Vector3(1f, 1f, 1f);
			player.player_score_line_obj.SendMessage("set_player", player.networkPlayer, SendMessageOptions.DontRequireReceiver);
			player.player_score_line_obj.SendMessage("set_ran_pan", place, SendMessageOptions.DontRequireReceiver);
			set_overview_entry(place, player);
			// A player counts as local when their `networkPlayer` equals `Network.player`.
			if (player.networkPlayer == UnityEngine.Network.player)
			{
				local_place = place;
			}
			place++;
		}
		return local_place;
	}

	public virtual void generate_weapon_kills_lines()
	{
		if (flexi_mine_controller.weapon_kills_dic == null)
		{
			return;
		}
		// Icon ids with no matching weapon are skipped.
		foreach (int icon_id in flexi_mine_controller.weapon_kills_dic.Keys)
		{
			ShopItem weapon = GameParams.GetWeaponFromIconId(icon_id);
			if (weapon != null)
			{
				// `select_uv` is called with the weapon's icon id before `uv_textures` is read;
				// the third entry of that array indexes the sprites loaded in Awake.
				ChunkMaker.select_uv(((short)weapon.icon_id));
				int kills = flexi_mine_controller.weapon_kills_dic[icon_id];
				Sprite sprite = (Sprite)_sprite[ChunkMaker.uv_textures[2]];
				set_weapon_entry(sprite, weapon.show_name, kills.ToString());
			}
		}
	}

	/// <summary>
	/// Walks `ac_list` in order and skips unknown achievements and those where `is_too_high` is
	/// true. State 1 from `store_achieve` is always listed; state 2 is listed only when this round
	/// made progress toward it.
	/// </summary>
	public virtual void generate_achievement_lines()
	{
		string[] list = flexi_achievement_data.ac_list;
		for (int i = 0; i < list.Length; i++)
		{
			flexi_achievement achievement = flexi_achievement.get_achievement(list[i]);
			if (achievement == null)
			{
				continue;
			}
			if (true == achievement.is_too_high())
			{
				continue;
			}
			int state = achievement.store_achieve();
			if (state == 1 || (state == 2 && has_progress(achievement)))
			{
				set_achievement_entry(achievement);
			}
		}
	}

	/// <summary>
	/// Progress means either a zombie-total achievement with at least one local kill, or a type-2
	/// achievement whose weapon was used for kills this round.
	/// </summary>
	public virtual bool has_progress(flexi_achievement p_achieve)
	{
		if (p_achieve.data_key == "data_total_zombies" && get_kills() > 0)
		{
			return true;
		}
		if (flexi_mine_controller.weapon_kills_dic == null)
		{
			return false;
		}
		foreach (int icon_id in flexi_mine_controller.weapon_kills_dic.Keys)
		{
			ShopItem weapon = GameParams.GetWeaponFromIconId(icon_id);
			if (weapon != null)
			{
				if (p_achieve.achieve_type == 2 && p_achieve.weapon_icon_id == weapon.icon_id)
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual void set_overview_entry(int p_place, FPSPlayerNodeFm p_entry)
	{
		GameObject entry_obj;
		entry_obj = set_entry(contents_overview, entry_overview_prefab);
		entry_result_overview entry;
		entry = ((entry_result_overview)(entry_obj.GetComponent(typeof(entry_result_overview))));
		entry.set_info(p_place, p_entry);
	}

	public virtual void set_weapon_entry(Sprite p_sprite, string p_name, string p_kills)
	{
		GameObject entry_obj;
		entry_obj = set_entry(contents_weapons, entry_weapon_prefab);
		entry_weapons entry;
		entry = ((entry_weapons)(entry_obj.GetComponent(typeof(entry_weapons))));
		entry.set_info(p_sprite, p_name, p_kills);
	}

	public virtual void set_achievement_entry(flexi_achievement p_achieve)
	{
		GameObject entry_obj;
		entry_obj = set_entry(contents_achivements, entry_achivement_prefab);
		entry_achievement entry;
		entry = ((entry_achievement)(entry_obj.GetComponent(typeof(entry_achievement))));
		entry.set_info(p_achieve);
	}

	/// <summary>
	/// The object is spawned at the container's position, then parented with `worldPositionStays`
	/// false, so it keeps the prefab's local transform inside the container.
	/// </summary>
	public virtual GameObject set_entry(GameObject p_contents, GameObject p_entry_prefab)
	{
		GameObject entry_obj;
		entry_obj = ((GameObject)(UnityEngine.Object.Instantiate(p_entry_prefab, p_contents.transform.position, Quaternion.identity)));
		entry_obj.transform.SetParent(p_contents.transform, false);
		return entry_obj;
	}

	/// <summary>
	/// Each score point is worth 8 gems, plus `reward_gem` for each achievement that is achieved
	/// but not yet stored. For example, a score of 3 with no such achievements gives 24.
	/// </summary>
	public virtual int get_score_reward()
	{
		int reward = 0;
		reward += current_score * 8;
		string[] list = flexi_achievement_data.ac_list;
		for (int i = 0; i < list.Length; i++)
		{
			flexi_achievement achievement = flexi_achievement.get_achievement(list[i]);
			if (achievement == null)
			{
				continue;
			}
			if (achievement.is_achieved_but_not_stored())
			{
				reward += achievement.reward_gem;
			}
		}
		return reward;
	}

	/// <summary>
	/// Custom games earn nothing. Otherwise the stage reward is added only on a success at a stage
	/// not already cleared, and the score reward is added on success or failure.
	/// </summary>
	public virtual int get_add_gems()
	{
		int gems;
		gems = 0;
		int add_gems;
		if (FmStatSharp.is_custom_map || FmStatSharp.is_custom_multi)
		{
			add_gems = 0;
		}
		else
		{
			if (FmStatSharp.is_mission_success)
			{
				if (FlexiDataManager.is_mission_cleared(FmStatSharp.current_game_stage.name) == false)
				{
					UnityEngine.Debug.Log("Mission reward : " + FmStatSharp.current_game_stage.reward.ToString());
					gems = (gems + FmStatSharp.current_game_stage.reward);
				}
				else
				{
					UnityEngine.Debug.Log("Already cleared no reward.");
				}
			}
			gems = (gems + get_score_reward());
			UnityEngine.Debug.Log("No player found.");
			add_gems = gems;
		}
		return add_gems;
	}

	/// <summary>
	/// `get_score`, `get_finish_time` and `get_kills` each return the first player matching
	/// `Network.player`, or 0 when none matches.
	/// </summary>
	public virtual int get_score()
	{
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
		{
			if (player.networkPlayer == UnityEngine.Network.player)
			{
				return calc_score(player);
			}
		}
		return 0;
	}

	public virtual float get_finish_time()
	{
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
		{
			if (player.networkPlayer == UnityEngine.Network.player)
			{
				return player.finish_time;
			}
		}
		return 0;
	}

	public virtual float get_kills()
	{
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
		{
			if (player.networkPlayer == UnityEngine.Network.player)
			{
				return player.kills;
			}
		}
		return 0;
	}

	/// <summary>
	/// Both branches give kills minus deaths, floored at 0; for example, 5 kills and 7 deaths give
	/// 0.
	/// </summary>
	public static int calc_score(FPSPlayerNodeFm ent)
	{
		if (!FmStatSharp.is_local_game)
		{
			return System.Math.Max(ent.kills * 1 - ent.deaths, 0);
		}
		return System.Math.Max(ent.kills * 1 - ent.deaths, 0);
	}

	public virtual void calc_players_score()
	{
		foreach (FPSPlayerNodeFm player in flexi_mine_controller.playerList)
		{
			player.score = calc_score(player);
		}
	}

	/// <summary>
	/// Orders players by score, highest first. `List.Sort` is not stable, so players with equal
	/// scores may come in any order.
	/// </summary>
	public virtual void sort_players()
	{
		flexi_mine_controller.playerList.Sort(delegate(FPSPlayerNodeFm i1, FPSPlayerNodeFm i2)
		{
			return i2.score.CompareTo(i1.score);
		});
	}

	/// <summary>
	/// Same descending order as the delegate in `sort_players`.
	/// </summary>
	public virtual int CompareListByScore(FPSPlayerNodeFm i1, FPSPlayerNodeFm i2)
	{
		return i2.score.CompareTo(i1.score);
	}

	/// <summary>
	/// Orders players by `gate_score`, highest first.
	/// </summary>
	public static void sort_players_by_race()
	{
		flexi_mine_controller.playerList.Sort(delegate(FPSPlayerNodeFm i1, FPSPlayerNodeFm i2)
		{
			return i2.gate_score.CompareTo(i1.gate_score);
		});
	}

	public static int CompareListByRace(FPSPlayerNodeFm i1, FPSPlayerNodeFm i2)
	{
		return i2.gate_score.CompareTo(i1.gate_score);
	}

	/// <summary>
	/// Stamina drops by one and never goes below 0.
	/// </summary>
	public virtual void decrease_stamina()
	{
		DataController.data_stamina = System.Math.Max(DataController.data_stamina - 1, 0);
		ZDatabase.instance.WriteEnc("data_stamina", DataController.data_stamina);
	}

	/// <summary>
	/// True once play time reaches half of `MULTI_ROUND_TIME`.
	/// </summary>
	public virtual bool is_played_enough()
	{
		if (!(FmStatSharp.game_play_time >= GameParams.MULTI_ROUND_TIME / 2))
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// This is the ratio of play time to round time; it is not clamped, so it passes 1 when play
	/// time exceeds the round time.
	/// </summary>
	public virtual float get_gold_get_rate()
	{
		return FmStatSharp.game_play_time / GameParams.MULTI_ROUND_TIME;
	}

	/// <summary>
	/// Adds the local player with 1 kill and 1 death, which scores 0, and a second player on a
	/// default `NetworkPlayer` with 12345 kills and 6666 deaths, which scores 5679.
	/// </summary>
	public virtual void generate_test_data()
	{
		FPSPlayerNodeFm item = new FPSPlayerNodeFm();
		item.playerName = "TEST PLAYER";
		item.networkPlayer = UnityEngine.Network.player;
		item.kills = 1;
		item.deaths = 1;
		flexi_mine_controller.playerList.Add(item);
		FPSPlayerNodeFm entry = new FPSPlayerNodeFm();
		UnityEngine.Debug.Log("name received : " + name.ToString());
		entry.playerName = "TEST PLAYER";
		entry.networkPlayer = default(NetworkPlayer);
		entry.kills = 12345;
		entry.deaths = 6666;
		flexi_mine_controller.playerList.Add(entry);
	}
}
