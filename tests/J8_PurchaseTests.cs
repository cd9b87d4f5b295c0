/*
 * Drives the shop scene through scripted clicks, frames and store messages, then checks the gem
 * balance, weapon ownership, saved prefs and whether the UI camera takes mouse input. Each test
 * opens the shop fresh through J7_ShopTests.Open, and Log captures what a script prints so billing
 * requests can be matched as text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class J8_PurchaseTests
{
	/// <summary>
	/// Swaps Console.Out for a string writer while the script runs and restores it in finally, so a
	/// failing step cannot leave console output redirected for later tests.
	/// </summary>
	static string Log(params string[] lines)
	{
		var w = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(w);
		try { J7_ShopTests.Run(lines); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	static UICamera Ui() { return GameObject.Find("Camera").GetComponent<UICamera>(); }

	[Fact]
	public void Store_completions_add_the_gems_and_the_weapon()
	{
		J7_ShopTests.Open(0, "j8");
		GUI.color = Color.white;
		// Pressing a pack only issues a request: the mouse is switched off and the screen dimmed
		// until the store answers.
		Assert.Contains("add15000g requested", Log("click shop_btn_buyCash", "frames 1", "click shop_btn_add_15000_g", "frames 1"));
		Assert.False(Ui().useMouse);
		Assert.Equal(new Color(0f, 0f, 0f, 0.7f), GUI.color);

		J7_ShopTests.Run("send ShopController store_add_15000_g", "frames 1");
		Assert.Equal(15000, PlayerPrefs.GetInt("data_total_gems", 0));
		Assert.Equal("15000", J7_ShopTests.Label("label_cash_buy_coin"));
		Assert.True(Ui().useMouse);

		J7_ShopTests.Centre(2);
		J7_ShopTests.Run("click shop_btn_purchase", "frames 1", "send ShopController store_weapon shotgun", "frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("shotgun_buy", 0));
		Assert.Equal("shotgun", PlayerPrefs.GetString("data_weapon1_equipment"));
		// The weapon arrives through the store message, so the gem balance stays at 15000 after
		// the purchase.
		Assert.Equal(15000, FlexiDataManager.data_total_gems);
	}

	[Fact]
	public void Unpaid_billing_adds_nothing_and_the_grey_screen_takes_no_click()
	{
		J7_ShopTests.Open(0, "j8");
		J7_ShopTests.Centre(2);
		Assert.Equal("SHOTGUN", J7_ShopTests.Label("label_weapon_name"));
		string log = Log("click shop_btn_buyCash", "click shop_btn_purchase", "frames 1", "click shop_btn_add_200000_g", "frames 120");
		Assert.Contains(".shotgun requested", log);
		Assert.DoesNotContain("add200000g requested", log);
		Assert.False(Ui().useMouse);
		Assert.Equal(0, PlayerPrefs.GetInt("shotgun_buy", 0));
		Assert.Equal(0, FlexiDataManager.data_total_gems);
		Assert.Equal("0", J7_ShopTests.Label("label_cash_buy_coin"));
	}
}
