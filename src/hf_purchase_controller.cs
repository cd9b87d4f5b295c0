/*
 * Runs the in-app purchase screen. Each push_purchase_ method locks UI input with enter_process
 * and starts a GoogleIAB purchase, and the matching store_ method grants the reward and calls
 * out_process to restore input, refresh the top bar and save PlayerPrefs. Rewards go into
 * FlexiDataManager.data_total_gems or a weapon flag and are written with ZDatabase.WriteEnc. Start
 * must run before any purchase call, because the input methods use camera_ui_c.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hf_purchase_controller : MonoBehaviour
{
	public Texture blackTexture;
	public GameObject camera_obj;
	public UICamera camera_ui_c;
	private bool deactivated;
	private bool enter_processing;
	public GameObject price_free_label_obj;
	public GameObject price_3000_label_obj;
	public GameObject price_5500_label_obj;
	public GameObject price_11500_label_obj;
	public GameObject price_25000_label_obj;
	public GameObject price_90000_label_obj;
	
	public virtual void Start()
	{
		// Later input-locking calls use this cached UICamera reference.
		camera_ui_c = ((UICamera)(camera_obj.GetComponent("UICamera")));
		init_price_labels();
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnGUI()
	{
		// While a purchase is pending, a full-screen black texture at 70% alpha is drawn over the
		// whole screen.
		if (deactivated)
		{
			GUI.color = new Color(0f, 0f, 0f, 0.7f);
			GUI.DrawTexture(new Rect(0f, 0f, ((float)(Screen.width)), ((float)(Screen.height))), blackTexture);
		}
	}
	
	/// <summary>
	/// Turns off mouse, touch and keyboard on the UI camera, so no second purchase can start while
	/// one is open.
	/// </summary>
	public virtual void enter_process()
	{
		camera_ui_c.useMouse = false;
		camera_ui_c.useTouch = false;
		camera_ui_c.useKeyboard = false;
		deactivated = true;
	}
	
	public virtual void out_process()
	{
		camera_ui_c.useMouse = true;
		camera_ui_c.useTouch = true;
		camera_ui_c.useKeyboard = true;
		deactivated = false;
		// Runs after the reward is stored, so the top bar shows the new gem total.
		gameObject.SendMessage("refresh_top_bar_info");
		PlayerPrefs.Save();
	}
	
	public virtual void push_purchase_weapon(string p_product)
	{
		Debug.Log((("push_purchase_weapon : ") + (p_product)));
		enter_process();
		// The payload string is the same for every product.
		GoogleIAB.purchaseProduct(p_product, "payload that gets stored and returned");
	}
	
	public virtual void store_weapon(string p_weapon_name)
	{
		Debug.Log("weapon Added!!!!");
		// Marks ownership under the weapon name plus "_buy"; for example, "sword" writes
		// "sword_buy" = 1.
		ZDatabase.instance.WriteEnc((p_weapon_name) + ("_buy"), 1);
		gameObject.SendMessage("refresh_info");
		// Tells the shop item grid to equip the new weapon before input comes back.
		ShopController.SP.item_grid_obj.BroadcastMessage("equip_item", p_weapon_name);
		out_process();
	}
	
	public virtual void push_purchase_add_15000_g()
	{
		Debug.Log("push_purchase_addgems");
		enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add15000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_15000_g()
	{
		Debug.Log("15000G Added!!!!");
		// Adds the bundle to the running total, for example 1000 + 15000 = 16000, then persists
		// the new total. The other store_add_ methods follow the same pattern with their own
		// amounts.
		FlexiDataManager.data_total_gems += 15000;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		out_process();
	}
	
	public virtual void push_purchase_add_31500_g()
	{
		Debug.Log("push_purchase_addgems");
		enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add31500g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_31500_g()
	{
		Debug.Log("31500G Added!!!!");
		FlexiDataManager.data_total_gems += 31500;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		out_process();
	}
	
	public virtual void push_purchase_add_49500_g()
	{
		Debug.Log("push_purchase_addgems");
		enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add49500g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_49500_g()
	{
		Debug.Log("49500G Added!!!!");
		FlexiDataManager.data_total_gems += 49500;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		out_process();
	}
	
	public virtual void push_purchase_add_90000_g()
	{
		Debug.Log("push_purchase_addgems");
		enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add90000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_90000_g()
	{
		Debug.Log("90000G Added!!!!");
		FlexiDataManager.data_total_gems += 90000;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		out_process();
	}
	
	public virtual void push_purchase_add_200000_g()
	{
		Debug.Log("push_purchase_addgems");
		enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add200000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_200000_g()
	{
		Debug.Log("200000G Added!!!!");
		FlexiDataManager.data_total_gems += 200000;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		out_process();
	}
	
	public virtual void init_price_labels()
	{
		((UILabel)(price_free_label_obj.GetComponent(typeof(UILabel)))).text = "FREE";
		((UILabel)(price_3000_label_obj.GetComponent(typeof(UILabel)))).text = string.Empty;
		((UILabel)(price_5500_label_obj.GetComponent(typeof(UILabel)))).text = string.Empty;
		((UILabel)(price_11500_label_obj.GetComponent(typeof(UILabel)))).text = string.Empty;
		((UILabel)(price_25000_label_obj.GetComponent(typeof(UILabel)))).text = string.Empty;
		((UILabel)(price_90000_label_obj.GetComponent(typeof(UILabel)))).text = string.Empty;
	}
	
	/// <summary>
	/// Adds points and refreshes the top bar, but does not call out_process, so input state is left
	/// unchanged and PlayerPrefs.Save is not called.
	/// </summary>
	public virtual void get_gold_from_tapjoy(int points)
	{
		FlexiDataManager.data_total_gems += points;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		gameObject.SendMessage("refresh_top_bar_info");
	}
	
	public virtual void Main()
	{
	}
}
