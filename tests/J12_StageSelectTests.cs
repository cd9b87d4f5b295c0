/*
 * Checks that the stage select and map scenes both list the classic stages in their grid, and that
 * the start button starts whichever stage the scrolled panel centres. A panel position between
 * stages starts nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J12_StageSelectTests
{
	static string[] Labels()
	{
		return GameObject.Find("stage_grid").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	[Fact]
	public void Start_button_starts_the_centred_stage()
	{
		Host.Start("menu_stage_select");
		Player.Frames(1);
		Assert.Equal(GameParams.CLLASIC_STAGES, Labels());
		// Scrolling the panel to -1600 centres the boss stage, which starts flexi_mine with game
		// mode 8.
		Host.Commands.Run("set stage_panel Transform.localPosition -1600,0,0");
		Host.Commands.Run("click btn_start");
		Player.Frames(1);
		Assert.Equal("flexi_mine", Application.loadedLevelName);
		Assert.Equal("boss", FmStatSharp.current_game_stage.name);
		Assert.Equal(8, FmStatSharp.current_game_stage.game_mode);
	}

	[Fact]
	public void Map_lists_the_same_stages_and_no_entry_starts_off_centre()
	{
		Host.Start("menu_map");
		Player.Frames(1);
		Assert.Equal(GameParams.CLLASIC_STAGES, Labels());
		// The stage is cleared first so the null check below shows that nothing was chosen.
		FmStatSharp.current_game_stage = null;
		// At -200 no stage is centred, so start keeps menu_map and leaves the stage null.
		Host.Commands.Run("set stage_panel Transform.localPosition -200,0,0");
		Host.Commands.Run("click btn_start");
		Player.Frames(1);
		Assert.Equal("menu_map", Application.loadedLevelName);
		Assert.Null(FmStatSharp.current_game_stage);
	}
}
