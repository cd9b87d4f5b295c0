/*
 * Checks the first person player through held keys, mouse input and messages: walking, looking,
 * jumping, crouching, flying, shooting and reloading the handgun, sniper zoom, damage, cure and
 * shield, the speed boost, riding and leaving the armour, and running with no weapon. It also ends
 * the match on death. Game gives each run a new data folder and plays 120 frames. Run, Get and
 * Game are shared with the touch stick and character model cases. The last cases check vp_Spring,
 * vp_Timer and vp_FPSShooter on their own.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class J15_FirstPersonPlayerTests
{
	// The game scene with a fresh data folder, a few frames in.
	internal static void Game()
	{
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j15_" + Guid.NewGuid().ToString("N"));
		Host.Start("flexi_mine");
		// 120 frames let the scene and the player settle before input starts.
		Player.Frames(120);
	}

	internal static void Run(params string[] lines) { foreach (string l in lines) Host.Commands.Run(l); }

	internal static T Get<T>(string obj) { return GameObject.Find(obj).GetComponent<T>(); }

	static string Text(string label) { return Get<UILabel>(label).text; }

	static Vector3 Pos() { return GameObject.Find("FPSPlayer").transform.position; }

	[Fact]
	public void Keys_move_look_shoot_and_the_player_takes_damage_items_and_titans()
	{
		Game();
		vp_FPSPlayer p = Get<vp_FPSPlayer>("FPSPlayer");
		Vector3 start = Pos();
		Run("hold W", "frames 30", "release W", "frames 30", "mouse 20 0", "frames 5");
		// Thirty frames of W move the player 1 to 6 units along z. A mouse move of 20 then turns
		// the body's yaw.
		Assert.InRange(Pos().z - start.z, 1f, 6f);
		Assert.NotEqual(0f, GameObject.Find("FPSPlayer").transform.eulerAngles.y);
		Run("key Space", "frames 10");
		Assert.True(Pos().y > start.y + 0.5f);
		Run("frames 60", "hold C", "frames 5");
		// Held C crouches the controller to a height of 1.26.
		Assert.Equal(1.26f, Get<CharacterController>("FPSPlayer").height, 2);
		// Flying takes off from high up; landing after F turns it off costs no health.
		Run("release C", "set FPSPlayer Transform.position 32,30,32", "frames 2", "key F", "hold V", "frames 30", "release V");
		// V held for 30 frames while flying lifts the player.
		Assert.True(Pos().y > start.y + 2f);
		Run("key F", "frames 150");
		// With F off the player lands over 150 frames, and health stays at 100.
		Assert.Equal("100", Text("health_label"));

		// The handgun: 12 shots empty the magazine, the empty gun reloads from the 60 in stock.
		Run("key Alpha1", "frames 60", "hold Mouse0", "frames 2");
		// After the 60-frame switch, two frames of fire spend one round and spawn a bullet.
		Assert.Equal("11", Text("ammo_label"));
		Assert.Contains(Player.AllObjects, o => o.name == "bullet(Clone)");
		Run("frames 248", "release Mouse0", "frames 1");
		// With the trigger held, the empty magazine refills to 12 from stock, leaving 48 of the
		// 60.
		Assert.Equal("12", Text("ammo_label"));
		Assert.Equal("48", Text("stock_ammo_label"));
		Run("hold Mouse1", "frames 30");
		// The zoom button narrows the field of view to 40. Letting go restores 60.
		Assert.Equal(40f, Get<Camera>("FPSCamera").fov, 1);
		Run("release Mouse1", "frames 30");
		Assert.Equal(60f, Get<Camera>("FPSCamera").fov, 1);
		// The sniper in slot 1: the zoom button shows its scope, the reload button fills its magazine.
		flexi_mine_controller.gui_chunk.blocks[111] = 111;
		Run("key Alpha1", "frames 90", "click ZOOM_BUTTON", "frames 30");
		Assert.NotNull(GameObject.Find("sniper_scope"));
		// The scope zooms further, to 20.
		Assert.Equal(20f, Get<Camera>("FPSCamera").fov, 1);
		Run("click ZOOM_BUTTON", "frames 30", "hold Mouse0", "frames 1", "release Mouse0", "frames 1");
		Assert.Null(GameObject.Find("sniper_scope"));
		// Leaving the zoom hides the scope. One shot leaves 4, and the reload button fills the
		// magazine to 5.
		Assert.Equal("4", Text("ammo_label"));
		Run("click 'Reload Button'", "frames 2");
		Assert.Equal("5", Text("ammo_label"));

		Run("send FPSPlayer Damage 30", "frames 1");
		// Thirty damage takes 100 to 70.
		Assert.Equal("70", Text("health_label"));
		// A cure of 50 from 70 is capped at 100, and the shielded player takes none of the next
		// 30.
		Run("send FPSPlayer Cure 50", "send FPSPlayer set_shield", "send FPSPlayer Damage 30", "frames 1");
		Assert.Equal("100", Text("health_label"));
		start = Pos();
		Run("send FPSPlayer boost_speed", "hold W", "frames 30", "release W", "frames 90");
		float boosted = Vector3.Distance(Pos(), start);
		start = Pos();
		Run("hold W", "frames 30", "release W", "frames 90");
		// The boosted walk must cover more than 1.3 times the normal walk over the same frames.
		Assert.True(boosted > 1.3f * Vector3.Distance(Pos(), start));

		// Riding the armour gives its weapon slots; getting off gives the player's back.
		Run("call GameController flexi_mine_controller.spawn_titan 30,4,30", "frames 1",
			"send FPSPlayer set_selected_titan i_prefabTitan(Clone)", "key V", "frames 2");
		Assert.True(p.is_riding_titan);
		// Riding puts the armour's 140 and 141 in the first two weapon slots. B gives the player's
		// 105 back in slot 0.
		Assert.Equal(new short[] { 140, 141 }, flexi_mine_controller.player_class_obj.weapon_slots.Take(2));
		Run("key B", "frames 2");
		Assert.False(p.is_riding_titan);
		Assert.Equal(105, flexi_mine_controller.player_class_obj.weapon_slots[0]);

		// With no weapon in hand the player, camera and sticks still run, and a blast or a stomp
		// shakes the camera alone.
		StringWriter log = new StringWriter();
		// Console output is captured so any printed error fails the check. The old writer is
		// restored in finally.
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		try { Run("call FPSPlayer vp_FPSPlayer.SetWeapon 0", "frames 30", "call FPSCamera vp_FPSCamera.DoBomb 1", "call FPSCamera vp_FPSCamera.DoStomp 1"); }
		finally { Console.SetOut(stdout); }
		Assert.DoesNotContain("Error", log.ToString());

		// Two hundred damage kills the player, and the result scene loads within 200 frames.
		Run("call FPSPlayer vp_FPSPlayer.SetWeapon 1", "frames 30", "send FPSPlayer Damage 200", "frames 200");
		Assert.Equal("menu_result", Application.loadedLevelName);
	}

	[Fact]
	public void A_fall_in_edit_mode_respawns_at_the_start()
	{
		// Edit mode is set before the scene starts and cleared in finally.
		FmStatSharp.is_edit_mode = true;
		try
		{
			Game();
			Run("send FPSPlayer player_death_fall");
			// A fall in edit mode puts the player one unit above the start at once.
			Assert.Equal(flexi_mine_controller.SP.init_start_pos + Vector3.up, Pos());
			Run("send FPSPlayer Damage 30", "frames 1");
			Assert.Equal("70", Text("health_label"));
			// Damage still counts in edit mode, but it does not end the match.
			Assert.Equal("flexi_mine", Application.loadedLevelName);
			// A death by a hit moves the camera away; the respawn gives it back to the player.
			Run("send FPSPlayer Damage 70", "frames 2");
			// After the killing hit and the respawn, the camera's parent is the player again.
			Assert.Equal(GameObject.Find("FPSPlayer").transform, GameObject.Find("FPSCamera").transform.parent);
		}
		finally { FmStatSharp.is_edit_mode = false; }
	}

	[Fact]
	public void Spring_settles_at_its_rest_state()
	{
		var spring = new vp_Spring(new GameObject("s").transform, vp_Spring.TransformType.Position);
		spring.RestState = new Vector3(0f, 1.55f, 0f);
		// After a push, 200 fixed steps bring the state within 0.001 of the rest state.
		spring.AddForce(1f, -2f, 0.5f);
		for (int i = 0; i < 200; i++) spring.FixedUpdate();
		Assert.True((spring.State - spring.RestState).magnitude < 0.001f);
	}

	[Fact]
	public void Timer_fires_once_after_its_delay_and_not_after_cancel()
	{
		Host.Start("empty");
		int fired = 0, cancelled = 0;
		// A half-second timer has not fired after 29 frames and has fired exactly once after 89.
		// The cancelled one never fires.
		vp_Timer.In(0.5f, () => fired++);
		vp_Timer.In(0.5f, () => cancelled++).Cancel();
		Player.Frames(29);
		Assert.Equal(0, fired);
		Player.Frames(60);
		Assert.Equal(1, fired);
		Assert.Equal(0, cancelled);
	}

	[Fact]
	public void Shooter_refuses_to_fire_empty()
	{
		Host.Start("empty");
		GameObject shot = new GameObject("shot");
		// The template is inactive and named shot, so only the spawned clones are counted.
		shot.SetActive(false);
		vp_FPSShooter s = new GameObject("gun").AddComponent<vp_FPSShooter>();
		s.ProjectilePrefab = shot;
		// One round: the first Fire spends it, and the second, 60 frames later, spawns nothing.
		s.m_AmmoCount = 1;
		s.Fire();
		Player.Frames(60);
		s.Fire();
		Assert.Equal(1, Player.AllObjects.Count(o => o.name == "shot(Clone)"));
		Assert.Equal(0, s.AmmoCount);
	}
}
