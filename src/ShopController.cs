/*
 * Runs the shop screen, showing one item prefab per name of the selected part category in a grid,
 * and keeps gem labels and the character preview current. The static current_parts string records
 * the category, and refresh_info reads it to rebuild that list after a buy or equip. Each rebuild
 * destroys all objects tagged "Item", creates new ones and flags a grid Reposition that LateUpdate
 * performs. Static button references found in Start let other objects show or hide the equip, buy
 * and purchase buttons.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopController : MonoBehaviour {

	public GameObject item_grid_obj;
	public GameObject item_prefab;

	public GameObject cursor_obj;
	public GameObject obj_models_obj;

	/// <summary>
	/// Static references to this object and component, set in Awake; if several ShopControllers
	/// exist, the last one to wake wins.
	/// </summary>
	public static GameObject SO;
	public static ShopController SP;

	private UISprite global_power_comp;
	private UISprite global_speed_comp;

	public GameObject gems_label_obj;
	private UnityEngine.UI.Text gems_label_comp;

	private GameObject gems_label_buy_coin_obj;
	private UILabel gems_label_buy_coin_comp;
	
	private UIGrid grid_comp;
	/// <summary>
	/// Set by each list rebuild and cleared by LateUpdate, so several rebuilds in one frame cost
	/// one Reposition.
	/// </summary>
	private bool will_reposition = false;

	public static GameObject equip_button_obj;
	public static GameObject buy_button_obj;
	public static GameObject purchase_button_obj;
	
	public GameObject achievement_message_obj;
	public UILabel achievement_message_label;

	public GameObject chara_skin_obj;
	public CharaMeshManager chara_skin_comp;
	
	public static GameObject weapon_win_obj;

	public GameObject head_button_obj;
	public GameObject weapon_button_obj;

	/// <summary>
	/// Static, so the category outlives this instance; Start resets it.
	/// </summary>
	public static string current_parts = "head";

	private ShopItem current_item;

	public void Awake(){
		SO = gameObject;
		SP = this;

		weapon_win_obj = GameObject.Find("weapon_win");
		
	}


	// Use this for initialization
	public void Start () {

		//DBはここでロードしとく

		DataController.load_all_data();

		// The shop still opens on the weapon1 list, since select_weapon1 below replaces this value
		// before refresh_info reads it.
		current_parts = "head";

		chara_skin_comp = chara_skin_obj.GetComponent<CharaMeshManager>();

		grid_comp = item_grid_obj.GetComponent<UIGrid>();
		gems_label_comp = gems_label_obj.GetComponent<UnityEngine.UI.Text>();
		gems_label_comp.text = FlexiDataManager.data_total_gems.ToString();



		// GameObject.Find only returns active objects, so these labels and buttons must be active
		// when Start runs.
		gems_label_buy_coin_obj = GameObject.Find("label_cash_buy_coin");
		gems_label_buy_coin_comp = gems_label_buy_coin_obj.GetComponent<UILabel>();
		gems_label_buy_coin_comp.text = FlexiDataManager.data_total_gems.ToString();

		equip_button_obj = GameObject.Find("shop_btn_equip");
		buy_button_obj = GameObject.Find("shop_btn_buy");
		purchase_button_obj = GameObject.Find("shop_btn_purchase");

		select_weapon1();


		refresh_info();

	}

	public void refresh_info(){
		refresh_top_bar_info();

		// A category string matching none of these branches leaves the list as it is; only the
		// labels and skins are refreshed.
		if(current_parts == "head"){
			select_head();
			head_button_obj.SendMessage("button_on");
			weapon_button_obj.SendMessage("button_off");
		}else if(current_parts == "body"){
			select_body();
		}else if(current_parts == "foot"){
			select_foot();
		}else if(current_parts == "weapon1"){
			select_weapon1();
		}else if(current_parts == "weapon2"){
			select_weapon2();
		}

		refresh_skins();
	}


	
	public void refresh_skins(){
		chara_skin_comp.change_skin(GameParams.GetSkinInd());
		chara_skin_obj.SetActive(false);

		if(current_parts == "weapon2"){

			Debug.Log("weapon2 skin");
			
			// The weapon2 tab previews the equipped weapon2 item, and every other tab previews
			// weapon1. The equipment name is read from ZDatabase and mapped to its icon_id by
			// GameParams.GetShopItem.
			chara_skin_obj.SendMessage("set_weapon_skin", GameParams.GetShopItem(MonoSingleton<ZDatabase>.instance.ReadEncString("data_weapon2_equipment")).icon_id, SendMessageOptions.DontRequireReceiver);
		}else{

			Debug.Log("weapon1 skin");
			
			chara_skin_obj.SendMessage("set_weapon_skin", GameParams.GetShopItem(MonoSingleton<ZDatabase>.instance.ReadEncString("data_weapon1_equipment")).icon_id, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void refresh_top_bar_info(){
		gems_label_comp.text = FlexiDataManager.data_total_gems.ToString();
		gems_label_buy_coin_comp.text = FlexiDataManager.data_total_gems.ToString();
		
	}

	public void LateUpdate(){


		if(will_reposition == true){



			
			grid_comp.Reposition();
			
			will_reposition = false;
		}
	}

	public void select_head(){
		current_parts = "head";

		clear_items();
		for(int i = 0; i < GameParams.HEAD_ITEMS.Length; i++) create_item(GameParams.HEAD_ITEMS[i]);
		will_reposition = true;

		head_button_obj.SendMessage("button_on");
		weapon_button_obj.SendMessage("button_off");

	}
	public void select_body(){
		current_parts = "body";

		clear_items();
		for(int i = 0; i < GameParams.BODY_ITEMS.Length; i++) create_item(GameParams.BODY_ITEMS[i]);
		will_reposition = true;
	}

	public void select_foot(){
		current_parts = "foot";

		clear_items();
		for(int i = 0; i < GameParams.FOOT_ITEMS.Length; i++) create_item(GameParams.FOOT_ITEMS[i]);
		will_reposition = true;
	}

	public void select_weapon1(){
		current_parts = "weapon1";

		clear_items();
		for(int i = 0; i < GameParams.WEAPON1_ITEMS.Length; i++){

			// Any name containing "titan" anywhere, not only as a prefix, is left out.
			if(GameParams.WEAPON1_ITEMS[i].Contains("titan")){
				continue;
			}

			create_item(GameParams.WEAPON1_ITEMS[i]);
		}
		will_reposition = true;

		refresh_skins();

		head_button_obj.SendMessage("button_off");
		weapon_button_obj.SendMessage("button_on");
		
	}

	public void select_weapon2(){
		current_parts = "weapon2";

		clear_items();
		for(int i = 0; i < GameParams.WEAPON2_ITEMS.Length; i++){

			if(GameParams.WEAPON2_ITEMS[i].Contains("titan")){
				continue;
			}

			create_item(GameParams.WEAPON2_ITEMS[i]);
		}
		will_reposition = true;

		refresh_skins();
	}

	public void clear_items(){
		// Finds by tag across the whole scene, so any other object tagged "Item" is destroyed too,
		// not only grid children.
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		foreach(GameObject item in items) Destroy(item);
	}

	public void create_item(string item_name){

		//挿入
		GameObject obj = (GameObject)Instantiate(item_prefab, new Vector3(0, 0, 0), Quaternion.identity);
		obj.transform.parent = item_grid_obj.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0,0,-10);
		// The item name reaches the new object only through set_item_info; the message is
		// optional, so a prefab without that receiver raises no error.
		obj.SendMessage("set_item_info", item_name, SendMessageOptions.DontRequireReceiver);

	}

	public static void show_equip_button(){

		// These static methods need Start to have found the buttons; before that the fields are
		// null.
		equip_button_obj.SetActive(true);
		buy_button_obj.SetActive(false);
		
	}
	
	public static void show_buy_button(){

		equip_button_obj.SetActive(false);
		buy_button_obj.SetActive(true);

	}

	public static void show_purchase_button(){
		purchase_button_obj.SetActive(true);
	}

	public static void hide_purchase_button(){
		purchase_button_obj.SetActive(false);
	}

	public static void hide_buttons(){

		equip_button_obj.SetActive(false);
		buy_button_obj.SetActive(false);
		purchase_button_obj.SetActive(false);
		
	}

	public void show_achievement_mes(ShopItem p_item){
		achievement_message_obj.SetActive(true);

		// The label text is rewritten only when the item name changes, so showing the same item
		// again just reactivates the message.
		if(current_item == null || current_item.name != p_item.name){

			current_item = p_item;

			achievement_message_label.text = p_item.achievement.description + "\nto UNLOCK";

		}

	}
	
	public void hide_achievement_mes(){
		achievement_message_obj.SetActive(false);
	}

	public void push_buy_button(){

		Debug.Log("buy button pushed");
		// BroadcastMessage reaches the grid and all its children; refresh_info then rebuilds the
		// current list and gem labels. A purchase press, unlike buy and equip, triggers no
		// refresh.
		item_grid_obj.BroadcastMessage("buy_item");
		refresh_info();
	}
	
	public void push_equip_button(){

		Debug.Log("equip button pushed");
		item_grid_obj.BroadcastMessage("equip_item");
		refresh_info();
	}

	public void push_purchase_button(){
		
		Debug.Log("purchase button pushed");
		item_grid_obj.BroadcastMessage("purchase_item");
	}


}
