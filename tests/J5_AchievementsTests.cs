/*
 * Tests achievements against saved counters. NewRun resets the player, uses a new data folder
 * unless a root is passed, and loads all saved data. Counters are written through
 * ZDatabase.instance.WriteEnc before the achievements are read. Passing an earlier root reloads
 * what that run saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J5_AchievementsTests
{
	static string NewRun(string root = null)
	{
		Player.Reset();
		Player.DataRoot = root ?? Path.Combine(Path.GetTempPath(), "j5_" + Guid.NewGuid().ToString("N"));
		DataController.load_all_data();
		return Player.DataRoot;
	}

	[Fact]
	public void Achievements_from_saved_counters()
	{
		NewRun();
		// With 40 zombies, kill_1 (goal 10) shows a capped 10 / 10, and kill_2 (goal 100) shows 40
		// / 100, a rate of 0.4.
		ZDatabase.instance.WriteEnc("data_total_zombies", 40);
		flexi_achievement kill1 = flexi_achievement.get_achievement("kill_1");
		flexi_achievement kill2 = flexi_achievement.get_achievement("kill_2");
		Assert.Equal("10 / 10", kill1.get_progress_text());
		Assert.Equal("40 / 100", kill2.get_progress_text());
		Assert.Equal(0.4f, kill2.get_progress_rate(), 3);
		// As these asserts show, store_achieve returns 1 when a goal is newly met, 0 once it is
		// already stored, and 2 while it is not met.
		Assert.Equal(1, kill1.store_achieve());
		Assert.Equal(0, kill1.store_achieve());
		Assert.Equal(2, kill2.store_achieve());
		Assert.False(kill2.is_too_high());
		Assert.True(flexi_achievement.get_achievement("kill_3").is_too_high());
		kill1.give_reward_gem();
		// Together these two calls leave 100 gems saved.
		flexi_achievement.iko_reward_gems();
		Assert.Equal(100, DataController.road_int("data_total_gems", 0));
	}

	[Fact]
	public void Stored_achievement_and_counters_survive_save_and_new_run()
	{
		string root = NewRun();
		ZDatabase.instance.WriteEnc("data_total_zombies", 12);
		Assert.Equal(1, flexi_achievement.get_achievement("kill_1").store_achieve());
		// Saving the prefs lets the second NewRun on the same root read back both the counter and
		// the stored kill_1, which is why it then returns 0.
		PlayerPrefs.Save();
		NewRun(root);
		Assert.Equal(12, DataController.data_total_zombies);
		Assert.Equal(0, flexi_achievement.get_achievement("kill_1").store_achieve());
	}

	[Fact]
	public void Weapon_achievement_takes_its_text_and_counter_from_the_weapon()
	{
		NewRun();
		// Counter 106 is the one rifle_2 reads. Its name and description come from the weapon, and
		// 70 is well short of 500.
		ZDatabase.instance.WriteEnc("data_weapon_kills_106", 70);
		flexi_achievement a = flexi_achievement.get_achievement("rifle_2");
		Assert.Equal("ASSAULT RIFLE master 2", a.show_name);
		Assert.Equal("Kill 500 zombies with ASSAULT RIFLE", a.description);
		Assert.Equal("70 / 500", a.get_progress_text());
		Assert.False(a.is_too_high());
	}

	[Fact]
	public void Rank_rises_once_per_classic_stage_cleared()
	{
		NewRun();
		Assert.Equal(2, flexi_achievement.get_achievement("rank_1").store_achieve());
		// A repeat clear of ambush returns false. Clearing test returns false even though the
		// stage counts as cleared, and rank only reaches 1, so only the first ambush clear raised
		// it.
		Assert.True(FlexiDataManager.save_mission_cleared("ambush"));
		Assert.False(FlexiDataManager.save_mission_cleared("ambush"));
		Assert.False(FlexiDataManager.save_mission_cleared("test"));
		Assert.True(FlexiDataManager.is_mission_cleared("test"));
		Assert.Equal(1, FlexiDataManager.player_rank);
		Assert.Equal(1, flexi_achievement.get_achievement("rank_1").store_achieve());
	}
}
