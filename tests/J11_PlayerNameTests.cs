/*
 * Checks the player name scene. Its input shows the saved name, or "Player" when none is saved or
 * the saved one is empty. Entering a name saves it and loads the scene in
 * FmStatSharp.after_player_name_scene, or menu_home when that is empty. NameScene resets the
 * player, saves any given name and then starts the scene, so the scene reads that name on its
 * first frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J11_PlayerNameTests
{
	static UIInput NameScene(string saved)
	{
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j11_" + Guid.NewGuid().ToString("N"));
		Player.Reset();
		// Save is called before the scene starts, so the scene reads the stored value.
		if (saved != null) { PlayerPrefs.SetString("PlayerName", saved); PlayerPrefs.Save(); }
		Host.Start("menu_player_name");
		Player.Frames(1);
		return GameObject.Find("user_name_input").GetComponent<UIInput>();
	}

	[Fact]
	public void Typed_name_is_saved_and_the_asking_scene_loads()
	{
		Assert.Equal("Player", NameScene(null).text);
		FmStatSharp.after_player_name_scene = "menu_lobby";
		// Runs the whole program on a command script. The scene to go to was set beforehand, and
		// 24 frames cover the delay before it loads.
		Program.Main(new[] { "menu_player_name", "frames 1", "set user_name_input UIInput.text Kenta", "send name_controller set_name_and_go_next", "frames 24" });
		Assert.Equal("menu_lobby", Application.loadedLevelName);
		Host.Start("menu_player_name"); // the next session reads what the last one saved on quitting
		Player.Frames(1);
		Assert.Equal("Kenta", GameObject.Find("user_name_input").GetComponent<UIInput>().text);
	}

	[Fact]
	public void Saved_name_shows_and_empty_one_shows_Player()
	{
		Assert.Equal("Ann", NameScene("Ann").text);
		Assert.Equal("Player", NameScene("").text);
	}

	[Fact]
	public void With_no_asking_scene_it_goes_home()
	{
		NameScene(null);
		// An empty target makes the name scene fall back to menu_home.
		FmStatSharp.after_player_name_scene = "";
		Host.Commands.Run("send name_controller set_name_and_go_next");
		Player.Frames(25);
		Assert.Equal("menu_home", Application.loadedLevelName);
	}
}
