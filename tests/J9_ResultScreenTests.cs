/*
 * Seeds the static state a local match leaves behind, loads the result scene for one frame, and
 * checks rankings, gem payouts and what gets saved. NewData points Player.DataRoot at a fresh
 * temporary folder so each test reads and writes its own empty save data, and it has to run before
 * Result. Saved values are read back through DataController.road_int, and shown values through the
 * scene's labels.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J9_ResultScreenTests
{
	static string NewData()
	{
		// The random file name gives a new folder path on every call, so values saved by earlier
		// runs are not seen.
		return Player.DataRoot = Path.Combine(Path.GetTempPath(), "j9_" + Path.GetRandomFileName());
	}

	// The state a local match leaves behind, then the result scene.
	static void Result(string stage, bool success, params FPSPlayerNodeFm[] players)
	{
		flexi_mine_controller.clear_static_vals();
		flexi_mine_controller.weapon_kills_dic = new Dictionary<int, int> { { 106, 2 } }; // two rifle kills
		flexi_mine_controller.playerList.AddRange(players);
		FmStatSharp.current_game_stage = stage == null ? null : GameParams.GetGameStage(stage);
		FmStatSharp.is_mission_success = success;
		FmStatSharp.is_local_game = true;
		FmStatSharp.is_custom_map = FmStatSharp.is_custom_multi = FmStatSharp.is_dedicated = false;
		Host.Start("menu_result");
		// One frame lets the scene build its labels and save results before the asserts read them.
		Player.Frames(1);
	}

	static string Text(string obj) { return GameObject.Find(obj).GetComponent<Text>().text; }
	static string Rank(FPSPlayerNodeFm p) { return p.player_score_line_obj.GetComponent<score_line>().rank_label_comp.text; }

	[Fact]
	public void Result_on_its_own_and_after_a_match_ranks_players_pays_gems_and_saves()
	{
		NewData();
		Result(null, false); // no players: its own test data on a local "test" stage in mode 3
		// Ordering by the rank label text puts rank 1 first, so the score list reads from best to
		// worst.
		string[] scores = Object.FindObjectsOfType<score_line>().OrderBy(l => l.rank_label_comp.text).Select(l => l.score_comp.text).ToArray();
		Assert.Equal(new[] { "5679", "0" }, scores);
		Assert.Null(GameObject.Find("label_mission"));

		NewData();
		PlayerPrefs.SetInt("data_total_score", 100); // HIGH SCORER 1 reached, not yet stored
		PlayerPrefs.Save();
		var me = new FPSPlayerNodeFm { playerName = "ME", networkPlayer = Network.player, kills = 7, deaths = 2 };
		var other = new FPSPlayerNodeFm { playerName = "BOB", kills = 9, deaths = 1 };
		Result("ambush", true, me, other);

		Assert.Equal("1", Rank(other));
		// BOB ranks above ME, the local player, whose score is 7 kills minus 2 deaths.
		Assert.Equal("2", Rank(me));
		Assert.Equal("MISSION\nSUCCESS", Text("label_mission"));
		Assert.Equal("+100G\n+140G", Text("got_gems_label")); // 8 * 5 + 100 pending
		// The total is the sum of the two payout lines, 100 + 140 = 240, and the same figure is
		// saved.
		Assert.Equal("240G", Text("total_gems_label"));
		Assert.Equal(240, DataController.road_int("data_total_gems", 0));
		Assert.Equal(5, DataController.road_int("data_best_score", 0));
		// The stored total score of 100 gains this match's score of 5, giving 105.
		Assert.Equal(105, DataController.road_int("data_total_score", 0));
		Assert.Equal(2, DataController.road_int("data_weapon_kills_106", 0));
		Assert.True(FlexiDataManager.is_mission_cleared("ambush"));
		Assert.Equal(1, DataController.road_int("ac_score_1", 0));
		Assert.Contains("HIGH SCORER 1", GameObject.Find("contents_achivements").GetComponentsInChildren<entry_achievement>().Select(e => e.name_text.text));
		Assert.Empty(flexi_mine_controller.playerList);
	}

	[Fact]
	public void Score_never_drops_below_zero_and_a_failed_match_shows_red()
	{
		NewData();
		var me = new FPSPlayerNodeFm { playerName = "ME", networkPlayer = Network.player, kills = 1, deaths = 3 };
		Result("ambush", false, me);
		// 1 kill minus 3 deaths would give -2, so the score is held at 0, and a failed mission
		// pays no gems.
		Assert.Equal("0", me.player_score_line_obj.GetComponent<score_line>().score_comp.text);
		Assert.Equal(0, DataController.road_int("data_total_gems", 0));
		Assert.Equal(Color.red, GameObject.Find("label_mission").GetComponent<Text>().color);
	}

	[Fact]
	public void Stage_reward_is_paid_on_the_first_clear_only()
	{
		NewData();
		Result("medium", true, new FPSPlayerNodeFm { networkPlayer = Network.player });
		Result("medium", true, new FPSPlayerNodeFm { networkPlayer = Network.player });
		// Both players score nothing, so a total equal to one stage reward shows the second clear
		// paid nothing.
		Assert.Equal(200, DataController.road_int("data_total_gems", 0));
	}

	[Fact]
	public void Best_score_is_kept_on_a_tie_and_a_lower_score()
	{
		NewData();
		Result(null, false);
		var result = GameObject.Find("result_controller").GetComponent<hf_result_controller>();
		// The first call writes 5 to both the static field and the saved data.
		result.update_best_score(5);
		DataController.data_best_score = 0; // a tie or lower score must not touch it again
		result.update_best_score(5);
		result.update_best_score(4);
		// The field still reads 0 and the saved value stays 5, which shows that neither later call
		// wrote anything.
		Assert.Equal(0, DataController.data_best_score);
		Assert.Equal(5, DataController.road_int("data_best_score", 0));
	}
}
