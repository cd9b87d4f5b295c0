/*
 * Tests the block cursor in the game scene. Play from the weapons tests starts a round, in edit
 * mode when passed true, and Look sets the first-person camera pitch, after which the asserts read
 * the cursor cube and cursor area objects. The edit test clears FmStatSharp.is_edit_mode in its
 * finally block, because that static would otherwise carry the edit mode into later tests.
 */
using UnityEngine;
using Xunit;

public class J19_BlockCursorTests
{
	/// <summary>
	/// Read through the controller singleton on each use, so it always gives the cube of the scene
	/// that is currently loaded.
	/// </summary>
	static Transform Cube { get { return flexi_mine_controller.SP.cursor_cube_obj.transform; } }

	static void Look(float pitch)
	{
		flexi_mine_controller.player_camera_obj.GetComponent<vp_FPSCamera>().Angle = new Vector2(0f, pitch);
		// Waits two frames before any assert reads the cursor.
		Player.Frames(2);
	}

	[Fact]
	public void In_play_the_cursor_marks_near_blocks_only_and_an_enemy_in_view_shows_its_name()
	{
		J18_WeaponsAndHitsTests.Play(false);
		flexi_camera_ray ray = flexi_mine_controller.player_camera_obj.GetComponent<flexi_camera_ray>();
		ray.show_block_cursor();
		// At a 30 degree pitch the view meets a block close by and the cube is shown at height
		// 3.5; at 5 degrees no near block is hit and the cube hides.
		Look(30f);
		Assert.True(Cube.gameObject.activeSelf);
		Assert.Equal(3.5f, Cube.position.y);
		Look(5f);
		Assert.False(Cube.gameObject.activeSelf);

		ray.hide_block_cursor();
		Target target = J18_WeaponsAndHitsTests.Zombie(new Vector3(32f, 4f, 36f)).GetComponent<Target>();
		// Clearing focus first means the label asserted below has to come from looking straight at
		// the zombie.
		target.no_focus();
		Look(0f);
		Assert.Equal("NORMAL Z", target.label_text);
	}

	[Fact]
	public void Edit_cursor_takes_the_cell_in_front_in_add_mode_the_hit_block_in_change_mode_and_box_spans_from_its_start()
	{
		// The finally resets edit mode even when an assert fails.
		try
		{
			J18_WeaponsAndHitsTests.Play(true);
			Look(30f);
			Vector3 front = Cube.position;
			Assert.Equal(new Vector2(32.5f, 3.5f), new Vector2(front.x, front.y));
			// The first key L switches to change mode, so the cursor moves from the free cell in
			// front onto the hit block one unit below; the second key L leaves that mode.
			Host.Commands.Run("key L");
			Look(30f);
			Assert.Equal(front - Vector3.up, Cube.position);
			Host.Commands.Run("key L");
			// Setting a box start makes the cursor area stretch from that start to the cursor.
			// Each whole-cell span of 3 by 1 by 4 is expected to be scaled 0.01 smaller.
			flexi_mine_controller.SP.edit_start_block_pos = front + new Vector3(-1.5f, 0.5f, -2.5f);
			Look(30f);
			Transform area = flexi_mine_controller.player_camera_obj.GetComponent<flexi_camera_ray>().cursor_area_obj.transform;
			Assert.Equal(front, Cube.position);
			Assert.Equal(new Vector3(2.99f, 0.99f, 3.99f), area.localScale);
			Assert.Equal(front + new Vector3(-1f, 0f, -1.5f), area.position);
			Look(5f);
			// While a box is being spanned, the cube stays shown even at a pitch that hides it in
			// play.
			Assert.True(Cube.gameObject.activeSelf);
		}
		finally { FmStatSharp.is_edit_mode = false; }
	}
}
