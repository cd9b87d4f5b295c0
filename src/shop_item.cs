/*
 * Drives one entry in a scrolling shop list. set_item_info loads the item by name, fills its name,
 * price and icon, and works out whether the player owns it and has it equipped. Each frame, Update
 * sets the BUY, LOCKED or EQUIP caption. While the entry's world x lies in [-0.25, 0.25), Update
 * also tells the weapon window and ShopController which item is centred and which buttons or
 * messages to show. buy_item, equip_item and purchase_item act only when the entry lies within
 * [-0.2, 0.2).
 */
using System;
using UnityEngine;

public class shop_item : MonoBehaviour {
	
	public GameObject name_obj;
	public GameObject price_obj;
	public GameObject speed_obj;
	public GameObject power_obj;
	public GameObject equip_obj;
	public GameObject sprite_obj;
	public GameObject texture_obj;
	private UILabel equip_comp;
	
	/// <summary>
	/// Set by set_item_info and by a successful buy_item; Update picks its captions and buttons
	/// from these.
	/// </summary>
	private bool is_own;
	private bool is_equiped;
	private ShopItem item;
	
	/// <summary>
	/// Shared by all entries and found once by name; buy_item sends it OnClick when gems run short.
	/// </summary>
	[NonSerialized]
	private static GameObject buy_coin_button;

	// Use this for initialization
	public void Start () {
		this.equip_comp = (UILabel)equip_obj.GetComponent(typeof(UILabel));
		if(buy_coin_button == null) buy_coin_button = GameObject.Find("shop_btn_buyCash");
	}
	
	// Update is called once per frame
	public void Update () {
		// For an item not owned, the caption is set once, with the green colour marking that it is
		// done; items with an achievement name show LOCKED.
		if(!is_own){
			if(equip_comp.color != Color.green){
				if (item.achievement_name == null){
					equip_comp.text = "BUY";
				} else {
					equip_comp.text = "LOCKED";
				}
				equip_comp.color = Color.green;
			}
			// When centred, the entry sends its name to the weapon window and shows the buy
			// button, plus a purchase button when it has a purchase id; locked items instead show
			// their achievement message and hide all buttons.
			if(this.transform.position.x >= -0.25f && this.transform.position.x < 0.25f){
				ShopController.weapon_win_obj.SendMessage("set_info", item.name, SendMessageOptions.DontRequireReceiver);
				ShopController.show_buy_button();
				
				if (item.achievement_name == null){
					if(item.purchase_id != string.Empty ){
						ShopController.show_purchase_button();
					} else {
						ShopController.hide_purchase_button();
					}
					ShopController.SP.hide_achievement_mes();
				} else {
					ShopController.SP.show_achievement_mes(item);
					ShopController.hide_buttons();
				}
	
			}
		} else {
			// For an owned item, EQUIP shows only when it is equipped or the weapon1 slot is open;
			// the text check makes this block run once.
			if( is_equiped || ShopController.current_parts == "weapon1" ) {
				if(equip_comp.text != "EQUIP"){
					equip_comp.text = "EQUIP";
					equip_comp.color = Color.yellow;
				
					if(is_equiped){
						// For the equipped entry, moves the grandparent panel by minus the entry's
						// local x and sets its clip x to that x, so an entry at local x 300 puts
						// the panel at -300 with clip x 300.
						var parentBottom1 = this.transform.parent.gameObject.transform.parent.gameObject;
						var p_panel  = (UIPanel)parentBottom1.GetComponent(typeof(UIPanel));
						var p_cr = p_panel.clipRange;
						p_cr.x = this.transform.localPosition.x;
						p_panel.clipRange = p_cr;
						parentBottom1.transform.localPosition = new Vector3(-this.transform.localPosition.x, parentBottom1.transform.localPosition.y, parentBottom1.transform.localPosition.z);
					}
				}
			}
			if(this.transform.position.x >= -0.25f && this.transform.position.x < 0.25f){
				ShopController.weapon_win_obj.SendMessage("set_info", item.name, SendMessageOptions.DontRequireReceiver);
				// A centred owned entry hides the buttons if it is already equipped or the weapon1
				// slot is open; otherwise it offers the equip button.
				if( is_equiped || ShopController.current_parts == "weapon1" ) {
					ShopController.hide_buttons();
				} else {
					ShopController.show_equip_button();
				}
				
				
				ShopController.SP.hide_achievement_mes();
			}
		}
		
		// In every state, the centred entry asks the model object to show the item's model index.
		if(this.transform.position.x >= -0.25f && this.transform.position.x < 0.25f){
			ShopController.SP.obj_models_obj.SendMessage("show_obj", item.shop_model_index, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void set_item_info(string item_name){
		// Does nothing more when the name matches no item.
		this.item = GameParams.GetShopItem(item_name);
		if(this.item != null){
			var name_comp = (UILabel)this.name_obj.GetComponent(typeof(UILabel));
			
			name_comp.text = this.item.show_name;
			// Achievement items show "--G" instead of a price.
			if(this.item.achievement_name == null){
				((UILabel)this.price_obj.GetComponent(typeof(UILabel))).text = this.item.price.ToString()+"G";
			} else {
				((UILabel)this.price_obj.GetComponent(typeof(UILabel))).text = "--G";
			}
			
			((UILabel)equip_obj.GetComponent(typeof(UILabel))).text = string.Empty;
			
			if(this.item.is_own_this()){
				this.is_own = true;
			} else {
				this.is_own = false;
			}
			// Equipped when the name matches the saved head, body or foot item, while weapons only
			// count for the slot that is open.
			this.is_equiped = false;
			if(DataController.data_head_equipment == item_name) this.is_equiped = true;
			if(DataController.data_body_equipment == item_name) this.is_equiped = true;
			if(DataController.data_foot_equipment == item_name) this.is_equiped = true;
			if(DataController.data_weapon1_equipment == item_name && ShopController.current_parts == "weapon1") this.is_equiped = true;
			if(DataController.data_weapon2_equipment == item_name && ShopController.current_parts == "weapon2") this.is_equiped = true;
			
			var mSprite = (UISprite)sprite_obj.GetComponent(typeof(UISprite));
			mSprite.spriteName = item.sprite;
			UITexture mTex = null;
			
			// Icon ids other than 1 take a region of ChunkMaker.uv_textures[2], with the corner
			// from ChunkMaker.uvs and a fixed 0.06 size; id 1 uses the item's character skin
			// material at a fixed rectangle.
			if( item.icon_id != 1 ) { // Weapon Icon Sprite
				mTex = (UITexture)texture_obj.GetComponent(typeof(UITexture));
				ChunkMaker.select_uv((short)item.icon_id);
				ChunkMaker.calcUVs(ChunkMaker.uv_textures[2], ChunkMaker.uvs);
				float u_x = ChunkMaker.uvs[0];
				float u_y = ChunkMaker.uvs[1];
				float u_w = 0.06f;
				float u_h = 0.06f;
				mTex.uvRect = new Rect(u_x, u_y, u_w, u_h);
				
				sprite_obj.SetActive(false);
				texture_obj.SetActive(true);
				
			} else { // Chara Material Sprite
				mTex = (UITexture)texture_obj.GetComponent(typeof(UITexture));
				mTex.material = flexi_material_manager.SP.chara_skins[item.material_i];
				float u_x = 0.0f;
				float u_y = 0.359375f;
				float u_w = 0.15625f;
				float u_h = 0.15625f;
				mTex.uvRect = new Rect(u_x, u_y, u_w, u_h);
				sprite_obj.SetActive(false);
				texture_obj.SetActive(true);
			}
		}
		
	}
	
	public void buy_item(){
		// Only the centred entry buys, and owned items are ignored. With enough gems, it deducts
		// the price, saves the gems and a "<name>_buy" flag of 1, and equips the item; otherwise
		// it plays an alert and sends OnClick to the coin button.
		if(this.transform.position.x >= -0.2f && this.transform.position.x < 0.2f){
			if(this.is_own) return;
			// coin
			if(FlexiDataManager.data_total_gems >= this.item.price){
				this.gameObject.SendMessage("play_se_purchase", SendMessageOptions.DontRequireReceiver);
				FlexiDataManager.data_total_gems -= this.item.price;
				ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
				ZDatabase.instance.WriteEnc(this.item.name+"_buy", 1);
				this.is_own = true;
				this.equip_item();
				PlayerPrefs.Save();
			} else {
				this.gameObject.SendMessage("play_se_alert", SendMessageOptions.DontRequireReceiver);
				buy_coin_button.SendMessage("OnClick", true);
			}
		}
	}
	
	public void equip_item(){
		// set item
		if(this.transform.position.x >= -0.2f && this.transform.position.x < 0.2f){
			// Saves the item name under the key for the open slot and mirrors it in the matching
			// DataController field.
			if(ShopController.current_parts == "head"){
				
				ZDatabase.instance.WriteEnc("data_head_equipment", this.item.name);
				DataController.data_head_equipment = this.item.name;
				
				
			} else if(ShopController.current_parts == "body"){
				
				ZDatabase.instance.WriteEnc("data_body_equipment", this.item.name);
				DataController.data_body_equipment = this.item.name;
								
			} else if(ShopController.current_parts == "foot"){
				
				ZDatabase.instance.WriteEnc("data_foot_equipment", this.item.name);
				DataController.data_foot_equipment = this.item.name;
				
			} else if(ShopController.current_parts == "weapon1"){
				
				ZDatabase.instance.WriteEnc("data_weapon1_equipment", this.item.name);
				DataController.data_weapon1_equipment = this.item.name;
				
			} else if(ShopController.current_parts == "weapon2"){
				
				ZDatabase.instance.WriteEnc("data_weapon2_equipment", this.item.name);
				DataController.data_weapon2_equipment = this.item.name;
				
			}	
			this.is_equiped = true;
		}
	}
	
	public void equip_item(string p_name){
		// Equips only when the given name matches this entry's item.
		if(p_name == this.item.name) this.equip_item();
	}
	
	public void purchase_item(){
		if(this.transform.position.x >= -0.2f && this.transform.position.x < 0.2f){
			// Sends ShopController.SO a product id made of a fixed prefix and the item's purchase
			// id.
			Debug.Log("Purchase item : "+this.item.name+" / "+"com.example.dblocks3"+"."+this.item.purchase_id);
			ShopController.SO.SendMessage("push_purchase_weapon", "com.example.dblocks3"+"."+this.item.purchase_id);
		}
	}
		
}
