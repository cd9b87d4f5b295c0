/*
 * Tests the store scene. Open starts menu_store, uses a fresh data folder, saves the gem count and
 * waits two frames. Centre slides item_panel by -200 per grid cell to bring an entry to the middle
 * of the carousel. Listed joins the names of all entries tagged Item, and On treats a white tab
 * sprite as the selected tab. Open, Run, Centre and Label are internal, so other test classes in
 * the assembly can call them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class J7_ShopTests
{
	// The store with these gems saved; the weapon1 list shows with the equipped handgun at the centre.
	internal static void Open(int gems, string tag)
	{
		Host.Start("menu_store");
		Player.DataRoot = Path.Combine(Path.GetTempPath(), tag + "_" + Guid.NewGuid().ToString("N"));
		// The gems are saved after the scene starts, and the two frames that follow let the store
		// show them.
		ZDatabase.instance.WriteEnc("data_total_gems", gems);
		Player.Frames(2);
	}

	internal static void Run(params string[] lines) { foreach (string l in lines) Host.Commands.Run(l); }

	// The entry at grid cell i comes to the centre of the carousel.
	internal static void Centre(int i) { Run("set item_panel Transform.localPosition " + (-200 * i) + ",0,0", "frames 1"); }

	internal static string Label(string obj) { return GameObject.Find(obj).GetComponent<UILabel>().text; }

	// Whether a part tab shows as the selected one.
	static bool On(string tab) { return GameObject.Find(tab).GetComponent<UISprite>().color == Color.white; }

	static string Listed()
	{
		return string.Join(",", GameObject.FindGameObjectsWithTag("Item").Select(i => i.GetComponent<shop_item>().name_obj.GetComponent<UILabel>().text));
	}

	[Fact]
	public void Shop_lists_parts_buys_and_equips()
	{
		Open(5000, "j7");
		// The gem count appears both on a UnityEngine.UI.Text and on a UILabel.
		Assert.Equal("5000", GameObject.Find("label_gems").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("5000", Label("label_cash_buy_coin"));
		Assert.Equal("HANDGUN,ASSAULT RIFLE,SHOTGUN,SNIPER RIFLE,LASER GUN", Listed());
		Assert.Equal("HANDGUN", Label("label_weapon_name"));
		Assert.Equal("5(60)", Label("num_mags"));

		Centre(1);
		Assert.Equal("ASSAULT RIFLE", Label("label_weapon_name"));
		// Buying the assault rifle costs 1500 (5000 to 3500), marks it bought and also equips it.
		Run("click shop_btn_buy", "frames 2");
		Assert.Equal("ASSAULT RIFLE", Label("label_weapon_name"));
		Assert.Equal(3500, FlexiDataManager.data_total_gems);
		Assert.Equal("3500", Label("label_cash_buy_coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("rifle_buy", 0));
		Assert.Equal("rifle", PlayerPrefs.GetString("data_weapon1_equipment"));

		Run("click shop_btn_body", "frames 2");
		Assert.Equal("T-SHIRT,ARMOR", Listed());
		Run("click shop_btn_foot", "frames 2");
		Assert.Equal("SNEAKERS,BOOTS", Listed());
		Run("click shop_btn_weapon2", "frames 2");
		Assert.Equal("PUNCH,SWORD,SENTRY GUN", Listed());
		Run("click shop_btn_head", "frames 2");
		Assert.Equal("CAP,HELMET", Listed());
		Assert.Equal("Defence", Label("label_damage"));
		Assert.True(On("shop_btn_head"));
		Assert.False(On("shop_btn_weapon"));

		Centre(1);
		// The helmet costs 800 (3500 to 2700) and is equipped on purchase. Equipping cell 0 then
		// returns to head_default with no further cost.
		Run("click shop_btn_buy", "frames 2");
		Assert.Equal("head_helmet", PlayerPrefs.GetString("data_head_equipment"));
		Centre(0);
		Run("click shop_btn_equip", "frames 1");
		Assert.Equal("head_default", PlayerPrefs.GetString("data_head_equipment"));
		Assert.Equal(2700, PlayerPrefs.GetInt("data_total_gems", 0));

		Run("click shop_btn_weapon", "frames 2");
		Assert.False(On("shop_btn_head"));
		Assert.True(On("shop_btn_weapon"));
	}

	[Fact]
	public void Upgrades_cost_base_times_next_level_half_a_second_apart_and_only_for_owned_items()
	{
		Open(1000, "j7");
		// The two clicks fall in the same frame, so only one damage upgrade of 100 is charged
		// (1000 to 900), and the next level's cost shows as 200G.
		Run("click btn_upgrade_damage", "click btn_upgrade_damage", "frames 1");
		Assert.Equal(900, FlexiDataManager.data_total_gems);
		Assert.Equal("25", Label("num_damage"));
		Assert.Equal("200G", Label("cost_damage"));
		// Each click comes 31 frames, just over half a second, after the last. Damage level 2
		// costs 200, and the first mag size and mags upgrades cost 100 and 150, whose next costs
		// double to 200 and 300.
		Run("frames 31", "click btn_upgrade_damage", "frames 31", "click btn_upgrade_mag_size", "frames 31", "click btn_upgrade_mags", "frames 1");
		Assert.Equal(900 - 200 - 100 - 150, FlexiDataManager.data_total_gems);
		Assert.Equal("300G", Label("cost_damage"));
		Assert.Equal("200G", Label("cost_mag_size"));
		Assert.Equal("300G", Label("cost_mags"));

		Centre(1);
		// The rifle at cell 1 is not owned in this run, so the click spends nothing and its damage
		// level stays 0.
		Run("frames 31", "click btn_upgrade_damage", "frames 1");
		Assert.Equal(450, FlexiDataManager.data_total_gems);
		Assert.Equal(0, PlayerPrefs.GetInt("rifle_damage_level", 0));
	}

	[Fact]
	public void Too_few_gems_plays_the_alert_and_opens_buy_cash()
	{
		Open(100, "j7");
		Assert.Null(GameObject.Find("cash_win"));
		Centre(1);
		// The audio sources are gathered before the click, so the one that ends up playing can be
		// traced back to its entry.
		AudioSource[] sources = GameObject.FindGameObjectsWithTag("Item").Select(i => i.GetComponent<AudioSource>()).ToArray();
		Run("click shop_btn_buy", "frames 1");
		AudioSource played = sources.Single(a => a.isPlaying);
		Assert.Equal("se_alert", played.clip.name);
		Assert.Equal("ASSAULT RIFLE", played.GetComponent<shop_item>().name_obj.GetComponent<UILabel>().text);
		Assert.NotNull(GameObject.Find("cash_win"));
		Assert.Equal(100, FlexiDataManager.data_total_gems);
		Assert.Equal(0, PlayerPrefs.GetInt("rifle_buy", 0));
	}
}
