/*
 * Plays the block world match end to end. StartMatch gives each run its own data folder and the
 * ambush stage, and sets the edit flag and the map file path before the game scene starts. The
 * match goes through the ready countdown, the round timer, zombie waves, hotkeys, the pausing item
 * menu, and on to the result scene when time runs out, when the player is killed or when the
 * player falls. Smaller checks cover object blocks in the saved map, enemy spawn height on a small
 * field, and the countdown and clock text helpers. Several cases change static fields on
 * flexi_mine_controller and MyField directly.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J13_BlockWorldMatchTests
{
	// A fresh data folder (the default map is written there) and the game scene of a classic stage.
	internal static void StartMatch(bool edit)
	{
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j13_" + Path.GetRandomFileName());
		FmStatSharp.current_game_stage = GameParams.GetGameStage("ambush");
		FmStatSharp.is_edit_mode = edit;
		// The map file path is emptied before the scene starts.
		FmStatManager.current_fm_file_path = string.Empty;
		Host.Start("flexi_mine");
	}

	/// <summary>
	/// Reads a UILabel's text by object name.
	/// </summary>
	static string Text(string obj) { return GameObject.Find(obj).GetComponent<UILabel>().text; }

	[Fact]
	public void Match_loads_counts_down_spawns_waves_and_ends_in_the_result_scene()
	{
		StartMatch(false);
		// 70 frames build the chunks around the start, and the ready countdown shows 59.
		Player.Frames(70);
		Assert.NotNull(GameObject.Find("chunk_2_0_2"));
		Assert.Equal("59", Text("ready_time_label"));

		Host.Commands.Run("click ready_button");
		// After ready the round clock starts from five minutes and shows 4:59 thirty frames later.
		Player.Frames(30);
		Assert.Equal("4:59", Text("round_time_label"));
		// Shielded: the zombies' blows would end the match before all eight have come.
		flexi_mine_controller.player_p_comp.shield_time = 60f;
		// Pinned above the start until the chunks around it are built, then standing on the ground.
		Assert.Equal(3f, GameObject.Find("FPSPlayer").GetComponent<CharacterController>().bounds.min.y, 3);
		// By 2000 frames all eight zombies of the waves are in the scene.
		Player.Frames(2000);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("enemy").Length);

		// The four keys are checked below in this order: slot cursor 5, flying on, score panel
		// shown, and exactly one screenshot file written.
		Host.Commands.Run("key Alpha5");
		Host.Commands.Run("key F");
		Host.Commands.Run("key O");
		Player.Frames(1);
		Host.Commands.Run("key M");
		Player.Frames(3);
		Assert.Equal(5, flexi_mine_controller.current_cursor_index);
		Assert.True(flexi_mine_controller.player_cont_comp.is_fly);
		Assert.True(GameObject.Find("score_root").activeSelf);
		Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screenShot*.png"));

		// The item menu pauses; two clicks swap weapon slots 1 and 2; a selected slot is trashed.
		UserPlayer slots = flexi_mine_controller.player_class_obj;
		short first = slots.weapon_slots[0], second = slots.weapon_slots[1];
		Host.Commands.Run("key Escape");
		Player.Frames(2);
		// The open item menu stops time. Closing it restores a time scale of 1.
		Assert.Equal(0f, Time.timeScale);
		flexi_mine_controller c = flexi_mine_controller.SP;
		c.on_slot_button((GameObject)c.slot_array[0]);
		c.on_slot_button((GameObject)c.slot_array[1]);
		Assert.Equal(new[] { second, first }, new[] { slots.weapon_slots[0], slots.weapon_slots[1] });
		// Slot 8 of the slot array is the first item slot, so trashing it zeroes item_slots[0].
		c.on_slot_button((GameObject)c.slot_array[8]);
		Host.Commands.Run("click trash_button");
		Player.Frames(1);
		Assert.Equal(0, slots.item_slots[0]);
		Host.Commands.Run("click item_page_button");
		Player.Frames(1);
		Assert.Equal("2/2", Text("item_page_label"));
		Host.Commands.Run("key Escape");
		Player.Frames(1);
		Assert.Equal(1f, Time.timeScale);

		// Nearly zero time ends the round. The result scene does not load within 2 frames but does
		// within 180 more.
		flexi_mine_controller.round_time = 0.01f;
		Player.Frames(2);
		Assert.Equal("flexi_mine", Application.loadedLevelName);
		Player.Frames(180);
		Assert.Equal("menu_result", Application.loadedLevelName);
	}

	[Fact]
	public void A_zombie_walks_to_the_player_and_its_blows_end_the_match()
	{
		StartMatch(false);
		Player.Frames(70);
		Host.Commands.Run("click ready_button");
		// Wave spawning is turned off so only the zombie made here attacks.
		flexi_mine_controller.SP.is_gene_zombie = false;
		flexi_mine_controller.SP.spawn_zombie(5, 1);
		GameObject zombie = GameObject.Find("zombie_5(Clone)");
		// The zombie is placed 8 units in front of the player and half a unit up, so it has to
		// walk before it can hit.
		zombie.transform.position = flexi_mine_controller.player_obj.transform.position + new Vector3(0f, 0.5f, 8f);
		// The damage of one blow, cut to an int.
		int hit = (int)zombie.GetComponent<flexi_chara_controller>().attack_damage;
		Player.Frames(240);
		// The first blow lands within 240 frames, and the second lands 60 frames after it.
		Assert.Equal((100 - hit).ToString(), Text("health_label"));
		Player.Frames(60);
		Assert.Equal((100 - 2 * hit).ToString(), Text("health_label"));
		// Waits for the remaining blows, one per 60 frames, plus 180 frames for the result scene.
		// For example, hit 10 gives 100 / 10 * 60 + 180 = 780 frames.
		Player.Frames(100 / hit * 60 + 180);
		Assert.Equal("menu_result", Application.loadedLevelName);
		// A death marks the mission as failed.
		Assert.False(FmStatSharp.is_mission_success);
	}

	[Fact]
	public void The_player_is_held_in_the_map_and_a_fall_ends_the_match()
	{
		StartMatch(false);
		Host.Commands.Run("click ready_button");
		flexi_mine_controller.SP.is_gene_zombie = false;
		Player.Frames(2);
		// The player is held inside the map; a fall below the fall death height is a death.
		Host.Commands.Run("hold A");
		// After 480 frames of walking left, x is held at 1.5, the edge of the map.
		Player.Frames(480);
		Assert.Equal(1.5f, GameObject.Find("FPSPlayer").transform.position.x);
		// Placing the player 60 below the ground counts as a fatal fall, and the result scene
		// loads within 181 frames.
		Host.Commands.Run("set FPSPlayer Transform.position 32,-60,32");
		Player.Frames(181);
		Assert.Equal("menu_result", Application.loadedLevelName);
	}

	[Fact]
	public void Object_blocks_of_the_map_become_objects_and_the_player_spawn()
	{
		StartMatch(false);
		Player.Frames(1);
		int[] ids = { 121, 199, 205, 204 };
		// Writes ids 121, 199, 205 and 204 at x 21, 25, 29 and 33 on row y 5, z 21. The map is
		// then saved and the scene restarted so they are read back from the file.
		for (int i = 0; i < ids.Length; i++) MyField.setBlock(21 + 4 * i, 5, 21, ids[i]);
		MyField.save_file_to_storage();
		Host.Start("flexi_mine");
		Player.Frames(1);
		foreach (string name in new[] { "i_prefabSatellite", "i_prefabEnemySpawn", "i_prefabTntGene" })
			Assert.NotNull(GameObject.Find(name + "(Clone)"));
		// The spawn is the cell middle of block (29, 5, 21), id 205: (29 - 0.5, 5 - 0.5, 21 -
		// 0.5).
		Assert.Equal(new Vector3(28.5f, 4.5f, 20.5f), flexi_mine_controller.SP.get_player_spawn_pos());
	}

	[Fact]
	public void Zombies_spawn_on_the_ground_even_at_the_far_edge()
	{
		MyField.is_gene_terrain = true;
		J14_BlocksBreakAndPlaceTests.SmallField();
		// On the 64-wide small field, a point near the far corner with a range of 50 must give y
		// 3.5 for each of the 200 requests.
		for (int i = 0; i < 200; i++)
			Assert.Equal(3.5f, flexi_mine_controller.get_enemy_spawn_pos(new Vector3(60f, 5f, 60f), 50).y);
	}

	[Fact]
	public void Count_down_shows_whole_seconds_rounded_up()
	{
		// Rounded up: 2.01 shows 3 and 0.2 shows 1. A negative time shows 0.
		Assert.Equal("3", flexi_mine_controller.get_count_down_text(2.01f));
		Assert.Equal("1", flexi_mine_controller.get_count_down_text(0.2f));
		Assert.Equal("0", flexi_mine_controller.get_count_down_text(-1f));
	}

	[Fact]
	public void Time_text_pads_seconds_and_clamps_below_zero()
	{
		// 125.7 seconds is 2 minutes and 5.7 seconds: the fraction is dropped and the seconds take
		// two digits. 3600 stays in minutes as 60:00.
		Assert.Equal("2:05", flexi_mine_controller.get_time_text(125.7f));
		Assert.Equal("60:00", flexi_mine_controller.get_time_text(3600f));
		Assert.Equal("0:00", flexi_mine_controller.get_time_text(-3f));
	}
}
