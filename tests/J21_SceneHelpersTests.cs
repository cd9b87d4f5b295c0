/*
 * Tests small scene scripts, each in the empty scene. Run starts that scene, points DataRoot at a
 * new temp folder and feeds host command lines such as screen, add, set, platform, hold, frames
 * and load. Get finds an object by name and returns one of its components, and Log captures what
 * an action writes to the console. In these tests one frame is 1/60 s: 60 frames give
 * RotateObject's 130 degrees for one second, and 30 frames give BlackStarScript 0.5 s.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Every test drives the one static player, so tests never run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class J21_SceneHelpersTests
{
	static void Run(params string[] lines)
	{
		Host.Start("empty");
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j21_" + Guid.NewGuid().ToString("N"));
		foreach (string l in lines) Host.Commands.Run(l);
	}

	static T Get<T>(string obj) { return GameObject.Find(obj).GetComponent<T>(); }

	/// <summary>
	/// Console.Out is restored in the finally, so later output still reaches the real console even
	/// if the action throws.
	/// </summary>
	static string Log(Action a)
	{
		var w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try { a(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	[Fact]
	public void UIRootScale_gives_height_960_on_1024x768()
	{
		// The expected 960 equals 768 × 1280 / 1024, the height at which a 1280-wide layout fills
		// this 4:3 screen.
		Run("screen 1024 768", "add ui UIRoot UIRootScale", "frames 1");
		Assert.Equal(960, Get<UIRoot>("ui").manualHeight);
		Assert.Equal(UIRoot.Scaling.FixedSize, Get<UIRoot>("ui").scalingStyle);
	}

	[Fact]
	public void UIRootScale_keeps_design_height_on_a_wider_screen()
	{
		Run("screen 1920 800", "add ui UIRoot UIRootScale", "frames 1");
		// Here 800 × 1280 / 1920 is about 533, which is below 720, and the expected height stays
		// 720.
		Assert.Equal(720, Get<UIRoot>("ui").manualHeight);
	}

	[Fact]
	public void hf_panel_scaler_scales_by_aspect()
	{
		Run("add p hf_panel_scaler", "frames 1");
		// The scale is the default 1280/720 aspect times 0.54545 plus 0.031819, which is about
		// 1.0015.
		Assert.Equal(1280f / 720f * 0.54545f + 0.031819f, GameObject.Find("p").transform.localScale.y, 4);
	}

	[Fact]
	public void UISpritePatternAnimation_cycles_names_on_their_times()
	{
		// With the times 0.11, 0.21 and 0.11, the asserts below trace the switches. After 6 frames
		// (0.1 s) nothing is set yet. At 7 frames (0.117 s) the name is b, so the first switch
		// skips a. At 20 frames (0.333 s, past 0.32) it is c, and at 27 frames (0.45 s, past 0.43)
		// it wraps back to a.
		Run("add s UISpritePatternAnimation", "set s UISpritePatternAnimation.spriteName a,b,c",
			"set s UISpritePatternAnimation.spriteTime 0.11,0.21,0.11", "frames 6");
		var sprite = Get<UISprite>("s");
		Assert.Equal("", sprite.spriteName);
		Player.Frames(1);
		Assert.Equal("b", sprite.spriteName);
		Player.Frames(13);
		Assert.Equal("c", sprite.spriteName);
		Player.Frames(7);
		Assert.Equal("a", sprite.spriteName);
	}

	[Fact]
	public void calneniaBeltScroll_offset_follows_time()
	{
		Run("add belt MeshRenderer calneniaBeltScroll", "frames 30");
		// Thirty frames are 0.5 s, which should give a texture offset of -0.35.
		Assert.Equal(-0.35f, GameObject.Find("belt").renderer.material.mainTextureOffset.x, 4);
	}

	[Fact]
	public void RotateObject_turns_130_degrees_a_second_about_its_axis()
	{
		Run("add cube RotateObject", "frames 60");
		// The axis (0.5, 1, 0) is not unit length. Only the y and w parts of the two rotations are
		// compared, to three places.
		Quaternion q = GameObject.Find("cube").transform.rotation, e = Quaternion.AngleAxis(130f, new Vector3(0.5f, 1f, 0f));
		Assert.Equal(e.y, q.y, 3);
		Assert.Equal(e.w, q.w, 3);
	}

	[Fact]
	public void BlackStarScript_spins_150_degrees_a_second()
	{
		Run("add star BlackStarScript", "frames 30");
		Assert.Equal(75f, GameObject.Find("star").transform.localEulerAngles.y, 2);
		// prevT holds the time last seen, which is 0.5 s after 30 frames.
		Assert.Equal(0.5f, Get<BlackStarScript>("star").prevT, 4);
	}

	[Fact]
	public void NextAnimPlay_queues_its_animation_after_the_playing_one()
	{
		Run("add a Animation");
		Animation anim = Get<Animation>("a");
		anim.Play("idle");
		// NextAnimPlay is added while idle is already playing, so after one frame idle is still
		// enabled and run is queued behind it, not started.
		Host.Commands.Run("add a NextAnimPlay");
		Host.Commands.Run("set a NextAnimPlay.nextAnim run");
		Player.Frames(1);
		Assert.True(anim["idle"].enabled);
		Assert.False(anim["run"].enabled);
	}

	[Fact]
	public void AnimTest_enables_clips_plays_idle_and_logs_children()
	{
		Host.Start("empty");
		var go = new GameObject("m");
		go.AddComponent<Animation>().AddClip(new AnimationClip(), "walk");
		new GameObject("kid").transform.parent = go.transform;
		go.AddComponent<AnimTest>();
		// AnimTest's first frame writes one a: line per clip and one child: line per child
		// transform, and those lines are captured here.
		string log = Log(() => Player.Frames(1));
		Assert.Contains("a:walk", log);
		Assert.Contains("child:kid (UnityEngine.Transform)", log);
		Assert.True(go.animation["idle"].enabled);
	}

	[Fact]
	public void flexi_chara_anim_finds_its_animator_on_Awake()
	{
		Run("add c Animator flexi_chara_anim");
		Assert.Same(Get<Animator>("c"), Get<flexi_chara_anim>("c").animator);
	}

	[Fact]
	public void CameraScript_finds_HeroCube()
	{
		Run("add HeroCube", "add cam CameraScript", "frames 1");
		Assert.Same(GameObject.Find("HeroCube"), Get<CameraScript>("cam").hero);
	}

	[Fact]
	public void destroy_in_not_pc_removes_its_object_on_Android()
	{
		Run("platform Android", "add x destroy_in_not_pc", "frames 1");
		Assert.Null(GameObject.Find("x"));
	}

	[Fact]
	public void destroy_persistent_removes_the_object_kept_across_scenes()
	{
		// The calneniaScreenCapture object named Persistent survives load empty.
		// destroy_persistent, given that name, then removes it in its first frame.
		Run("add Persistent calneniaScreenCapture", "frames 1", "load empty");
		Assert.NotNull(GameObject.Find("Persistent"));
		Host.Commands.Run("add d destroy_persistent");
		Host.Commands.Run("set d destroy_persistent.persistent_name Persistent");
		Player.Frames(1);
		Assert.Null(GameObject.Find("Persistent"));
	}

	[Fact]
	public void calneniaScreenCapture_saves_when_C_is_released()
	{
		Run("platform Android", "add cap calneniaScreenCapture", "hold C", "frames 3");
		// The file is named after the time of the next frame, the one in which the release of C is
		// seen. Holding C alone saves nothing.
		string file = Path.Combine(Application.persistentDataPath, (Time.time + Time.deltaTime).ToString() + ".png");
		Assert.False(File.Exists(file));
		Host.Commands.Run("release C");
		Player.Frames(1);
		Assert.True(File.Exists(file));
	}

	[Fact]
	public void material_and_prefab_managers_set_SP_on_Awake()
	{
		Run("add m flexi_material_manager flexi_prefab_manager");
		Assert.Same(Get<flexi_material_manager>("m"), flexi_material_manager.SP);
		Assert.Same(Get<flexi_prefab_manager>("m"), flexi_prefab_manager.SP);
		Assert.Equal("terrain_rep_0", flexi_material_manager.SP.icon_sprites[0].name);
	}
}
