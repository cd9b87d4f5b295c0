/*
 * Fires rockets, bullets, enemy fireballs, poison shots and grenades in a running match and checks
 * what each hits. The checks cover falloff damage to zombies, the push on physics bodies, broken
 * wall blocks and their particles, the player's health with its damage arrow and burn or poison
 * ticks, and friendly fire. Play starts the match and returns the player. Zombie places a standing
 * zombie with 10 hp, and Make instantiates any template at a point and yaw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J18_WeaponsAndHitsTests
{
	/// <summary>
	/// A shorthand for the scene's flexi_mine_controller.
	/// </summary>
	static flexi_mine_controller SP { get { return flexi_mine_controller.SP; } }

	// The game scene with the match started (or the editor).
	internal static vp_FPSPlayer Play(bool edit)
	{
		J13_BlockWorldMatchTests.StartMatch(edit);
		Player.Frames(70);
		Host.Commands.Run("click ready_button");
		// Sixty-one frames after ready the match is running.
		Player.Frames(61);
		return flexi_mine_controller.player_p_comp;
	}

	internal static GameObject Make(GameObject template, Vector3 at, float yaw)
	{
		// The template is turned to the given yaw about the vertical axis only.
		return (GameObject)Object.Instantiate(template, at, Quaternion.Euler(0f, yaw, 0f));
	}

	internal static flexi_chara_controller Zombie(Vector3 at)
	{
		GameObject z = Make(SP.zombie_prefabs[0], at, 0f);
		z.GetComponent<Target>().TargetName = "NORMAL Z";
		// Ten hp makes the falloff damage below easy to read.
		flexi_chara_controller c = z.GetComponent<flexi_chara_controller>();
		c.hp = 10f;
		// Standing where it is put: these tests are not about its walk.
		c.enabled = false;
		return c;
	}

	static int Count(string name) { return Player.AllObjects.Count(o => o.name == name); }

	[Fact]
	public void Rocket_at_a_block_wall_hurts_zombies_pushes_bodies_breaks_cells_and_spares_the_player()
	{
		vp_FPSPlayer player = Play(false);
		// A wall of 6 by 5 = 30 cells of id 1 at z 37, rebuilt before the shot.
		for (int x = 30; x <= 35; x++) for (int y = 4; y <= 8; y++) MyField.setBlock(x, y, 37, 1);
		MyField.update_all_chunks();
		Player.Frames(20);
		flexi_chara_controller zombie = Zombie(new Vector3(33f, 4f, 35f));
		GameObject mine = Make(SP.i_prefabMine, new Vector3(31f, 3.2f, 35f), 0f);
		// The bullet template is taken before the shooter's projectile is changed to the rocket.
		GameObject bullet = Player.AllObjects.First(o => o.name == "bullet");
		player.CurrentShooter.ProjectilePrefab = SP.i_prefabRocket;
		Host.Commands.Run("key Mouse0");
		Player.Frames(4);

		Vector3 blast = GameObject.Find("effect(Clone)").transform.position;
		// Ten damage falls off linearly to zero at 8 units. At a distance of 2 the zombie takes
		// 7.5 and keeps 2.5 hp.
		Assert.Equal(10f * (1f - Vector3.Distance(blast, zombie.transform.position) / 8f), 10f - zombie.hp, 3);
		// The blast throws the mine upward at more than 5.
		Assert.True(mine.rigidbody.velocity.y > 5f);
		// The player takes nothing from its own rocket.
		Assert.Equal(100, player.m_Health);
		// Of the 30 wall cells, the blast cell's neighbour in the wall and its four edge neighbours break.
		int left = 0;
		for (int x = 30; x <= 35; x++) for (int y = 4; y <= 8; y++) left += MyField.getBlock(x, y, 37) != 0 ? 1 : 0;
		// Five of the 30 cells break, leaving 25.
		Assert.Equal(25, left);
		// Each broken block (type 1) leaves two block particles and an item particle; its debris object goes.
		Assert.True(Count("item_particle(Clone)") >= 5);
		Assert.Equal(2 * Count("item_particle(Clone)"), Count("block_particle(Clone)"));
		// No debris object is left.
		Assert.Equal(0, Count("i_prefabBlockDebri(Clone)"));

		// A bullet (20 damage) finishes the zombie, damages the block at its contact point, and
		// the second one breaks it (30 hp).
		Make(bullet, new Vector3(33f, 4f, 33f), 0f);
		Player.Frames(3);
		// One 20-point bullet kills the 10-hp zombie.
		Assert.False(zombie);
		Make(bullet, new Vector3(30.5f, 5.5f, 34f), 0f);
		Player.Frames(3);
		// A bullet at (30.5, 5.5, 34) reaches the cell middle of block (31, 6, 37). The first
		// bullet leaves the block in place and the second breaks it.
		Assert.Equal(1, MyField.getBlock(31, 6, 37));
		Make(bullet, new Vector3(30.5f, 5.5f, 34f), 0f);
		Player.Frames(3);
		Assert.Equal(0, MyField.getBlock(31, 6, 37));
	}

	[Fact]
	public void Fireball_hurts_shows_the_arrow_and_burns_every_half_second_for_three_seconds_as_poison_does()
	{
		vp_FPSPlayer player = Play(false);
		GameObject arrow = SP.damage_arrow_obj;
		// A fireball 3 units to the player's left, heading in the +x direction, takes 2 health.
		Make(flexi_prefab_manager.SP.enemy_bullets[0], player.transform.position + new Vector3(-3f, 0.5f, 0f), 90f);
		Player.Frames(2);
		Assert.Equal(98, player.m_Health);
		Assert.True(arrow.activeSelf);
		// The arrow sits far to the left on screen, past -29.
		Assert.True(arrow.transform.localPosition.x < -29f);

		var ticks = new List<int>();
		for (int i = 0; i < 240; i++)
		{
			float before = player.m_Health;
			Player.Frames(1);
			if (player.m_Health != before) ticks.Add(i);
		}
		// Five burn ticks of one point each, 31 frames apart, take health from 98 to 93. Then the
		// burn effect and the arrow are gone.
		Assert.Equal(5, ticks.Count);
		Assert.All(ticks.Skip(1).Zip(ticks, (b, a) => b - a), d => Assert.Equal(31, d));
		Assert.Equal(93, player.m_Health);
		Assert.Null(GameObject.Find("fire_burning(Clone)"));
		Assert.False(arrow.activeSelf);

		Make(flexi_prefab_manager.SP.enemy_bullets[2], player.transform.position + Vector3.up, 0f);
		Player.Frames(2);
		// A poison shot takes 2, and over the next 200 frames it takes 15 more, ending at 76.
		Assert.Equal(91, player.m_Health);
		Assert.True(arrow.activeSelf);
		Player.Frames(200);
		Assert.Equal(76, player.m_Health);
	}

	[Fact]
	public void Grenade_blast_on_its_timeout_falls_off_with_distance_and_friendly_fire_hurts_the_thrower()
	{
		vp_FPSPlayer player = Play(false);
		// Friendly fire is on, so the thrower's own grenade can hurt the player.
		FmStatSharp.is_ff = true;
		Vector3 at = player.transform.position + new Vector3(0f, 0.2f, 2.5f);
		flexi_chara_controller near = Zombie(at + new Vector3(1f, 0f, 0f));
		flexi_chara_controller far = Zombie(at + new Vector3(-4f, 0f, 0f));
		GameObject grenade = Make(SP.i_prefabGrenade, at, 0f);
		GameObject mine = Make(SP.i_prefabMine, new Vector3(12.5f, 3.2f, 12.5f), 0f);
		Player.Frames(59);
		Assert.Equal(29, mine.layer);
		Player.Frames(2);
		// The mine's layer changes from 29 to 21 between frame 59 and frame 61.
		Assert.Equal(21, mine.layer);
		Player.Frames(238);
		Assert.True(grenade);
		Player.Frames(3);
		// The grenade still exists after 299 frames and is gone 3 frames later.
		Assert.False(grenade);
		// Radius 5: rate 1 - 1/5 and 1 - 4/5 of 10 damage.
		Assert.Equal(2f, near.hp, 3);
		// The zombie 1 unit away keeps 2 hp, and the one 4 units away keeps 8.
		Assert.Equal(8f, far.hp, 3);
		// The player, 2.5 units from the grenade, loses health.
		Assert.True(player.m_Health < 100);
	}
}
