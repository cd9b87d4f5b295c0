/*
 * Breaks and places blocks through the same damage path that bullets use. Positive damage wears a
 * block down, and negative damage places the block in hand and spends one from its slot. Edit mode
 * adds CHANGE, BOX and ADD block modes, a plan scanner that writes a .plan file, a plan tool that
 * copies it, and a key that saves the map for the next scene start. The last cases check the block
 * and chunk coordinate helpers on a small field built by SmallField, which the spawn check in J13
 * also uses. The edit case resets the static edit flags in finally.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J14_BlocksBreakAndPlaceTests
{
	// A block's cell middle, as the bullets report their hits.
	static void Hit(float damage, int x, int y, int z)
	{
		// Converts a block's coordinates to its cell middle, so block (40, 3, 40) is hit at (39.5,
		// 2.5, 39.5).
		flexi_mine_controller.chunk_damage(damage, new Vector3(x - 0.5f, y - 0.5f, z - 0.5f));
	}

	static void Ready()
	{
		// Waits for the chunks, presses ready and plays 30 frames so the match is running.
		Player.Frames(70);
		Host.Commands.Run("click ready_button");
		Player.Frames(30);
	}

	[Fact]
	public void Hits_break_a_block_at_its_hp_and_placing_spends_the_slot()
	{
		J13_BlockWorldMatchTests.StartMatch(false);
		Ready();
		Hit(20f, 40, 3, 40);
		// One 20-point hit leaves the block in place, and the second breaks it to id 0.
		Assert.Equal(1, MyField.getBlock(40, 3, 40));
		Hit(20f, 40, 3, 40);
		Assert.Equal(0, MyField.getBlock(40, 3, 40));
		// The chunk holding the block is flagged for rebuild.
		Assert.True(MyField.getChunk(2, 0, 2).needBlockUpdate);
		Player.Frames(1);
		Assert.NotNull(GameObject.Find("item_particle(Clone)"));

		// Weapon 3 uses slot index 2, the counter checked below.
		flexi_mine_controller.set_current_weapon(3);
		UserPlayer slots = flexi_mine_controller.player_class_obj;
		// Negative damage places the block in hand on the emptied cell and spends one, leaving 63.
		Hit(-1f, 40, 3, 40);
		Assert.Equal(1, MyField.getBlock(40, 3, 40));
		Assert.Equal(63, slots.weapon_slots_num[2]);
		// The player stands at (32, 3.9, 32): its head cell is block (33, 5, 33).
		Hit(-1f, 33, 5, 33);
		// Placing in the player's head cell or at (20, 28, 20) is refused: both stay empty and the
		// count stays at 63.
		Hit(-1f, 20, 28, 20);
		Assert.Equal(new[] { 0, 0 }, new[] { MyField.getBlock(33, 5, 33), MyField.getBlock(20, 28, 20) });
		Assert.Equal(63, slots.weapon_slots_num[2]);
		// Another player's block lands with an empty slot in hand, turned as the sender had it.
		slots.weapon_slots_num[2] = 0;
		// A remote placement of id 10060 at the cell middle of (40, 4, 40) lands there whole, even
		// though the local slot is empty.
		flexi_mine_controller.SP.rpc_damage(-10060f, new Vector3(39.5f, 3.5f, 39.5f));
		Assert.Equal(10060, MyField.getBlock(40, 4, 40));
	}

	[Fact]
	public void Edit_mode_cycles_modes_fills_a_box_scans_a_plan_and_saves_the_map()
	{
		// Edit mode is a static flag, so finally clears it and the block mode for later cases.
		J13_BlockWorldMatchTests.StartMatch(true);
		try
		{
			Player.Frames(70);
			UILabel mode = GameObject.Find("block_mode_label").GetComponent<UILabel>();
			string[] seen = new string[3];
			for (int i = 0; i < 3; i++)
			{
				// Each L press moves to the next block mode, two frames before the label is read.
				Host.Commands.Run("key L");
				Player.Frames(2);
				seen[i] = mode.text;
			}
			Assert.Equal(new[] { "CHANGE", "BOX", "ADD" }, seen);
			// CHANGE: a shot at the top of ground block (40, 3, 40) makes it the block in hand.
			flexi_mine_controller.SP.toggle_block_mode();
			// After the toggle above the mode is CHANGE. Weapon 5 holds block id 3.
			flexi_mine_controller.set_current_weapon(5);
			// The damage array is damage, then x, y, z. The point sits on top of block (40, 3,
			// 40), and CHANGE turns that block into id 3.
			GameObject.Find("chunk_2_0_2").GetComponent<ChunkMaker>().Damage(new[] { -1f, 39.5f, 3f, 39.5f });
			Assert.Equal(3, MyField.getBlock(40, 3, 40));
			// A second toggle moves on to BOX.
			flexi_mine_controller.SP.toggle_block_mode();

			flexi_mine_controller.set_current_weapon(4);
			Hit(-1f, 20, 5, 20);
			// Two BOX corners fill 20..22 by 5..6 by 20..21, which is 3 * 2 * 2 = 12 cells of id
			// 2, summing to 24.
			Hit(-1f, 22, 6, 21);
			Assert.Equal(12 * 2, CountBlocks(20, 5, 20, 22, 6, 21));

			// Item 208 in slot 7 is used through weapon 8.
			flexi_mine_controller.player_class_obj.weapon_slots[7] = 208;
			flexi_mine_controller.refresh_slots();
			flexi_mine_controller.set_current_weapon(8);
			Hit(-1f, 19, 5, 19);
			// The corners (19, 5, 19) and (23, 7, 22) span 5 by 3 by 4 cells, so one .plan file of
			// that size is written.
			Hit(-1f, 23, 7, 22);
			string plan = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.plan"));
			FlexiPlan scanned = MyField.load_plan(plan);
			Assert.Equal(new[] { 5, 3, 4 }, new[] { scanned.x_size, scanned.y_size, scanned.z_size });
			// The cell at index 1 + 1 * 5 of the scanned plan holds id 2 from the box.
			Assert.Equal(2, scanned.blocks[1 + 1 * 5]);
			// The item menu lists the plan; once picked, the plan tool copies its 24 around (40, 5, 40).
			Host.Commands.Run("key Escape");
			Player.Frames(2);
			// Picking the plan in the item menu makes it the one the plan tool with item 104
			// copies.
			Host.Commands.Run("click plan_button(Clone)");
			Player.Frames(1);
			Host.Commands.Run("key Escape");
			Player.Frames(2);
			flexi_mine_controller.player_class_obj.weapon_slots[7] = 104;
			flexi_mine_controller.refresh_slots();
			flexi_mine_controller.set_current_weapon(8);
			Hit(-1f, 40, 5, 40);
			// Copying around (40, 5, 40) puts the same id sum of 24 inside 35..45 by 5..7 by
			// 35..45.
			Assert.Equal(24, CountBlocks(35, 5, 35, 45, 7, 45));

			// Y saves the map. The scene then restarts outside edit mode and reads the box back.
			Host.Commands.Run("key Y");
			Player.Frames(2);
			FmStatSharp.is_edit_mode = false;
			Host.Start("flexi_mine");
			Player.Frames(2);
			Assert.Equal(24, CountBlocks(20, 5, 20, 22, 6, 21));
		}
		finally
		{
			FmStatSharp.is_edit_mode = false;
			FmStatSharp.block_mode = 0;
		}
	}

	// The sum of the block ids in a box.
	static int CountBlocks(int x0, int y0, int z0, int x1, int y1, int z1)
	{
		// Adds up block ids rather than counting cells, so a cell of id 2 adds 2.
		int sum = 0;
		for (int y = y0; y <= y1; y++)
			for (int z = z0; z <= z1; z++)
				for (int x = x0; x <= x1; x++) sum += MyField.getBlock(x, y, z);
		return sum;
	}

	[Fact]
	public void A_world_position_is_in_the_block_above_its_floor_and_that_block_in_its_chunk()
	{
		// Each axis is floored and then raised by one: (15.5, 0.2, 16) gives block (16, 1, 17).
		Vector3 block = MyField.getCurrentBlockPos(new Vector3(15.5f, 0.2f, 16f));
		Assert.Equal(new Vector3(16f, 1f, 17f), block);
		MyField.CHUNKSZ = 16;
		// With 16-block chunks, 16 and 17 fall in chunk 1 and 1 falls in chunk 0.
		Assert.Equal(new Vector3(1f, 0f, 1f), MyField.get_chunk_pos(block));
		// The index is x + z * size + y * size * size, so (1, 2, 3) in 16 gives 1 + 48 + 512.
		Assert.Equal(1 + 3 * 16 + 2 * 256, MyField.toIndex(1, 2, 3, 16));
	}

	// One field of 4 x 2 x 4 chunks of 16, loaded.
	internal static void SmallField()
	{
		Player.Reset();
		// One field of 4 by 2 by 4 chunks, each 16 blocks wide. The sizes are set before init_flds
		// builds the fields.
		MyField.FLDMAX = 1;
		MyField.CHUNKMAX = 4;
		MyField.CHUNKVMAX = 2;
		MyField.CHUNKSZ = 16;
		MyField.init_flds();
		MyField.load_fld(MyField.flds[0, 0], false);
	}

	[Fact]
	public void A_change_at_a_chunk_border_marks_the_chunk_beside_it()
	{
		SmallField();
		// All flags are cleared first, so only the call below can set them.
		foreach (Chunk c in MyField.flds[0, 0].chunks) c.needBlockUpdate = false;
		// Block (16, 3, 20), the first of chunk (1, 0, 1) on x, hit at its cell middle.
		MyField.update_next_chunks(new Vector3(1, 0, 1), new float[] { 30f, 15.5f, 2.5f, 19.5f }, false, false, 3);
		// 15.5 is the middle of block 16, the first block of chunk 1 on x, so the chunk on the low
		// x side is marked too. z 19.5 is block 20, away from a z border, so the chunk in front on
		// z stays unmarked.
		Assert.Equal(new[] { true, true, false, false },
			new[] { MyField.getChunk(1, 0, 1).needBlockUpdate, MyField.getChunk(0, 0, 1).needBlockUpdate,
				MyField.getChunk(2, 0, 1).needBlockUpdate, MyField.getChunk(1, 0, 0).needBlockUpdate });
	}
}
