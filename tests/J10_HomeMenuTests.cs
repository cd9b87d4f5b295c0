/*
 * Drives the home menu scene through Host console commands and checks where its buttons lead. Home
 * starts the scene with an optional saved name and hands back the home_controller object, whose
 * messages are then sent as command lines. The lobby and multiplayer buttons go to the name scene
 * unless a real name is saved. Back buttons return to the scene in FmStatSharp.pre_scene_name, or
 * to menu_home when it is empty. Shared statics such as FmStatSharp fields are set by hand where a
 * case depends on them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J10_HomeMenuTests
{
	static GameObject Home(string playerName)
	{
		// Each call points the data folder at a new, uniquely named temp path.
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j10_" + Guid.NewGuid().ToString("N"));
		Host.Start("menu_home");
		// The name is stored after the scene has started. A null name stores nothing.
		if (playerName != null) PlayerPrefs.SetString("PlayerName", playerName);
		// One frame is played before the controller is looked up.
		Player.Frames(1);
		return GameObject.Find("home_controller");
	}

	static void Run(params string[] lines) { foreach (string l in lines) Host.Commands.Run(l); }

	[Fact]
	public void Lobby_plays_the_sound_and_home_out_then_asks_for_the_name()
	{
		GameObject c = Home(null);
		Run("send home_controller goto_menu_lobby");
		Assert.Equal("se_screen_change", c.audio.clip.name);
		Assert.True(c.audio.isPlaying);
		Assert.True(GameObject.Find("qmatch_root").animation["Qmatch_all_out"].enabled);
		Assert.True(GameObject.Find("wipe").animation["wipe_in"].enabled);
		// The scene change waits: it is still menu_home after 11 frames and loads on the 12th.
		Player.Frames(11);
		Assert.Equal("menu_home", Application.loadedLevelName);
		Player.Frames(1);
		Assert.Equal("menu_player_name", Application.loadedLevelName);
		// The lobby is remembered as the scene to open once a name has been entered.
		Assert.Equal("menu_lobby", FmStatSharp.after_player_name_scene);
	}

	[Fact]
	public void Player_counts_as_no_name_and_a_real_name_goes_straight_on()
	{
		// A saved "Player" counts as no name, so even the multiplayer button goes through the name
		// scene.
		Home("Player");
		Run("send home_controller goto_multiplayer_menu", "frames 12");
		Assert.Equal("menu_player_name", Application.loadedLevelName);
		Assert.Equal("multiplayer_menu", FmStatSharp.after_player_name_scene);
		// With a real name the lobby loads directly, with no name scene in between.
		Home("Kenta");
		Run("send home_controller goto_menu_lobby", "frames 12");
		Assert.Equal("menu_lobby", Application.loadedLevelName);
	}

	[Fact]
	public void Back_returns_to_the_remembered_scene_else_home()
	{
		Host.Start("menu_stage_select");
		// goto_setting on m remembers menu_stage_select, and back_from_setting on a second
		// controller returns there after 6 frames.
		Run("add m hf_menu_controller", "send m goto_setting", "add b hf_menu_controller", "send b back_from_setting", "frames 6");
		Assert.Equal("menu_stage_select", Application.loadedLevelName);
		// With no remembered scene, the back button falls back to menu_home.
		FmStatSharp.pre_scene_name = "";
		Run("add b hf_menu_controller", "send b back_from_store", "frames 6");
		Assert.Equal("menu_home", Application.loadedLevelName);
	}

	[Fact]
	public void No_stamina_fails_the_check()
	{
		var m = Home(null).GetComponent<hf_menu_controller>();
		Assert.True(m.check_stamina());
		DataController.data_stamina = 0;
		Assert.False(m.check_stamina());
	}

	[Fact]
	public void Home_clears_leftovers_and_plays_home_in()
	{
		Host.Start("empty");
		var left = new GameObject("Persistent");
		// The object is kept across the load, so only play_home_all_in can remove it.
		UnityEngine.Object.DontDestroyOnLoad(left);
		Run("load menu_home");
		// The Unity object's bool conversion is false once the object is destroyed.
		Assert.True(left);
		Run("frames 1", "send home_controller play_home_all_in");
		Assert.False(left);
		Assert.True(GameObject.Find("home_root").animation["home_all_in"].enabled);
	}

	[Fact]
	public void Next_scene_button_loads_after_its_delay()
	{
		Home(null);
		Run("click btn_next_scene", "frames 30");
		// Frame 30 is still home. The delayed load lands on frame 31.
		Assert.Equal("menu_home", Application.loadedLevelName);
		Run("frames 1");
		Assert.Equal("menu_stage_select", Application.loadedLevelName);
	}

	[Fact]
	public void Cyravia_page_depends_on_the_platform()
	{
		Home(null);
		var w = new StringWriter();
		TextWriter old = Console.Out;
		// OpenURL prints to the console, so the output is captured and the old writer is restored
		// in finally. The second call runs after the platform has been switched to Android.
		Console.SetOut(w);
		try { Run("send home_controller OpenCyravia", "platform Android", "send home_controller OpenCyravia"); }
		finally { Console.SetOut(old); }
		// Carriage returns are stripped so the check does not depend on the platform's line
		// endings.
		Assert.Equal("OpenURL: http://apps.studio.example\nOpenURL: http://apps.studio.example/android\n", w.ToString().Replace("\r", ""));
	}
}
