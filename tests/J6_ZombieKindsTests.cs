/*
 * Tests zombie kinds and their stats by level, and checks that every classic stage spawns only
 * kinds ZombieInfoData knows. Stats grow in steps of ten levels.
 */
using UnityEngine;
using Xunit;

public class J6_ZombieKindsTests
{
	[Fact]
	public void Zombie_kinds_and_stats_by_level()
	{
		Player.Reset();
		ZombieInfo z = ZombieInfoData.GetZombieInfo(5);
		Assert.Equal("BIG KNIFE Z", z.show_name);
		Assert.Equal(22f, z.get_zombie_hp(1));
		Assert.True(z.get_zombie_hp(45) > z.get_zombie_hp(1));
		Assert.True(z.get_zombie_attack_damage(45) > z.get_zombie_attack_damage(1));
		// Kind 12 is checked here for its explosion damage.
		Assert.True(ZombieInfoData.GetZombieInfo(12).get_zombie_exp_damage(45) > ZombieInfoData.GetZombieInfo(12).get_zombie_exp_damage(1));
		// Kind 13 is past the known kinds and gives null.
		Assert.Null(ZombieInfoData.GetZombieInfo(13));
	}

	[Fact]
	public void Stats_step_with_the_shown_level()
	{
		Player.Reset();
		ZombieInfo z = ZombieInfoData.GetZombieInfo(5);
		// Levels 1 to 10 share the base values. Level 11 is one step, adding 2.5 hp to 22, and
		// level 21 is two steps, adding 2 × 2 to the attack of 8.
		Assert.Equal(z.get_zombie_hp(1), z.get_zombie_hp(10));
		Assert.Equal(22f + 2.5f, z.get_zombie_hp(11));
		Assert.Equal(8f + 2f * 2, z.get_zombie_attack_damage(21));
	}

	[Fact]
	public void Every_stage_spawns_only_known_kinds()
	{
		Player.Reset();
		// Also checks that the test and boss_test stages exist.
		foreach (string name in new[] { "test", "boss_test" }) Assert.NotNull(GameParams.GetGameStage(name));
		foreach (string name in GameParams.CLLASIC_STAGES)
			foreach (int[] preset in GameParams.GetGameStage(name).zombie_preset)
				foreach (int kind in preset) Assert.NotNull(ZombieInfoData.GetZombieInfo(kind));
	}
}
