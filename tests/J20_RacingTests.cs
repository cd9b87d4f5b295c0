using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class J20_RacingTests
{
	// The game scene of a race (the round clock counting up), in a fresh data folder; the player
	// stands on the ground once the chunks around the start are built.
	static void StartRace(int frames)
	{
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j20_" + Path.GetRandomFileName());
		FmStatSharp.current_game_stage = GameParams.GetGameStage("ambush");
		FmStatSharp.is_edit_mode = false;
		FmStatManager.current_fm_file_path = string.Empty;
		GameParams.ROUND_TIME_MODE = 2;
		try { Host.Start("flexi_mine"); Player.Frames(frames); }
		finally { GameParams.ROUND_TIME_MODE = 1; }
	}

	static GameObject[] Named(string name) { return Player.AllObjects.Where(o => o.name == name && o.activeInHierarchy).ToArray(); }

	static GameObject Put(GameObject prefab, Vector3 pos) { return (GameObject)Object.Instantiate(prefab, pos, Quaternion.identity); }

	static float GlobalSpeed()
	{
		return (float)typeof(vp_FPSController).GetField("global_speed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(flexi_mine_controller.player_cont_comp);
	}

	[Fact]
	public void Race_course_boxes_items_button_hover_and_gauge()
	{
		StartRace(200);
		// Six tiles from the road list, 3 along x by 2 along z, 30 apart, each with a spawn point and a drum.
		Assert.Equal(new[] { 0, 0, 0, 30, 30, 0, 30, 30, 60, 0, 60, 30 },
			hf_game_field.gene_field_array.SelectMany(t => new[] { (int)t.transform.position.x, (int)t.transform.position.z }));
		Assert.All(hf_game_field.gene_field_array_index, i => Assert.Contains(i, FmStatSharp.road_array));
		Assert.Equal(6, hf_game_field.SP.spawn_pos_objs.Length);
		Assert.Equal(6, Named("drum(Clone)").Length);
		Assert.All(Named("drum(Clone)"), d => Assert.Equal(270f, d.transform.eulerAngles.x, 3));
		// The course lies free inside the move range: dropped beside each drum, the player lands on the course's ground.
		foreach (GameObject d in Named("drum(Clone)"))
		{
			flexi_mine_controller.player_obj.transform.position = d.transform.position + new Vector3(0, 4.5f, -2);
			Player.Frames(60);
			Assert.Equal(d.transform.position + new Vector3(0, -0.5f, -2), flexi_mine_controller.player_obj.transform.position);
		}
		Assert.Equal(-10f, GameParams.FALL_DEATH_HEIGHT);

		// Walking bobs the hand weapons by |sin| of real time; zoom brings the hand camera to basic_fov / 1.5.
		Transform hand = GameObject.Find("hand_weapons").transform;
		Host.Commands.Run("hold W");
		Player.Frames(10);
		Assert.Equal(Mathf.Abs(0.025f * Mathf.Sin(2f * Time.realtimeSinceStartup)), hand.localPosition.y, 5);
		Host.Commands.Run("release W");
		Host.Commands.Run("key Alpha1");
		Player.Frames(1);
		Host.Commands.Run("hold Mouse1");
		Player.Frames(20);
		Assert.Equal(FmStatSharp.basic_fov / 1.5f, GameObject.Find("HUDCAMERA_zombie").camera.fov, 2);

		// The health gauge: name, fill and the player's colour.
		Host.Commands.Run("send FPSPlayer Damage 30");
		Assert.Equal("Player", GameObject.Find("player_health_name").GetComponent<UILabel>().text);
		UISprite gauge = GameObject.Find("player_health_gauge").GetComponent<UISprite>();
		Assert.Equal(0.7f, gauge.fillAmount, 3);
		Assert.Equal(Color.red, gauge.color);

		// 20 damage breaks a box into a shield or speed item at 1.5 high.
		GameObject drum = Named("drum(Clone)")[0];
		Vector3 at = drum.transform.position + new Vector3(0, 1, 0);
		Host.Commands.Run("call drum(Clone) hf_item_box.Damage 20");
		Player.Frames(1);
		Assert.False(drum);
		GameObject item = Named("i_prefabItemShield(Clone)").Concat(Named("i_prefabItemSpeed(Clone)")).Single();
		Assert.Equal(at, item.transform.position);

		// A speed item boosts the player who runs into it (on the last tile, past the block world),
		// and no one when another body does.
		flexi_mine_controller c = flexi_mine_controller.SP;
		GameObject other = new GameObject("other_player");
		other.AddComponent<CharacterController>().transform.position = new Vector3(80, 0.5f, 25);
		Put(c.i_prefabItemSpeed, other.transform.position);
		Put(c.i_prefabItemCapsule, other.transform.position);
		Player.Frames(2);
		Assert.Equal(1f, GlobalSpeed());
		Assert.False(hf_racing_item_button.SP.gameObject.activeSelf);
		Transform player = flexi_mine_controller.player_obj.transform;
		player.position = new Vector3(80, 0.5f, 15);
		Put(c.i_prefabItemSpeed, player.position);
		Player.Frames(2);
		Assert.Equal(1.5f, GlobalSpeed());

		// A random item fills the item button; I uses it and hides the button.
		Put(c.i_prefabItemCapsule, player.position);
		Player.Frames(2);
		hf_racing_item_button button = hf_racing_item_button.SP;
		Assert.True(button.gameObject.activeSelf);
		Assert.Equal("item_00" + button.current_racing_item, button.item_sprite_obj.GetComponent<UISprite>().spriteName);
		Host.Commands.Run("key I");
		Player.Frames(1);
		Assert.False(button.gameObject.activeSelf);
		Assert.Equal(-1, button.current_racing_item);
	}

	[Fact]
	public void Item_button_holds_one_item_until_used_and_each_item_works()
	{
		StartRace(100);
		hf_racing_item_button button = hf_racing_item_button.SP;
		vp_FPSPlayer player = flexi_mine_controller.player_p_comp;
		int gems = FlexiDataManager.data_total_gems;
		Host.Commands.Run("send FPSPlayer Damage 50");
		for (int k = 0; k < 5; k++)
		{
			button.set_item_sprite(k);
			button.set_item_sprite((k + 1) % 5);
			Assert.Equal("item_00" + k, button.item_sprite_obj.GetComponent<UISprite>().spriteName);
			Host.Commands.Run("key I");
			Player.Frames(2);
			Assert.Equal(-1, button.current_racing_item);
		}
		Assert.Equal(gems + 10, FlexiDataManager.data_total_gems);
		Assert.Equal(100f, player.m_Health);
		Assert.Equal(1.5f, GlobalSpeed());
		// The mine lies 2 behind the player (facing +z), on the ground.
		Assert.Equal(flexi_mine_controller.player_obj.transform.position.z - 2, Named("i_prefabMine(Clone)").Single().transform.position.z, 3);
	}

	[Fact]
	public void Box_takes_20_damage_and_boxes_and_items_expire()
	{
		StartRace(1);
		flexi_mine_controller c = flexi_mine_controller.SP;
		GameObject box = Put(c.i_prefabBlockDebri.GetComponent<bk_debri>().item_box_prefab, new Vector3(5, 1, 5));
		GameObject item = Put(c.i_prefabItemSpeed, new Vector3(5, 1, 40));
		Player.Frames(1);
		box.SendMessage("Damage", new float[] { 19f });
		Player.Frames(590);
		Assert.True(box);
		Assert.True(item);
		Player.Frames(20);
		Assert.False(item);
		Player.Frames(1180);
		Assert.True(box);
		Player.Frames(20);
		Assert.False(box);
	}
}
