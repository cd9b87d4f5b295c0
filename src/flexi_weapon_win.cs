/*
 * Drives a shop panel that shows an item's stats and lets the player buy damage, magazine size and
 * magazine count upgrades with gems. set_info looks up an item by name and, when it differs from
 * the one shown, calls refresh_info. refresh_info reads the saved upgrade levels, derives stats
 * and costs, fills the labels and hides rows that cannot be upgraded. Each buy method checks a
 * half-second cooldown, the gem balance and ownership. It then deducts gems, raises and saves the
 * level, redraws through refresh_info and asks the shop controller to refresh its top bar. Start
 * must cache the label components before any refresh runs.
 */
using UnityEngine;

public class flexi_weapon_win : MonoBehaviour {
	/// <summary>
	/// Shop controller object, found by name in Awake; the buy methods send it
	/// refresh_top_bar_info.
	/// </summary>
	private GameObject cont_obj;
	/// <summary>
	/// Name of the shown item; starts empty, and set_info skips the refresh when the found item's
	/// name equals it.
	/// </summary>
	private string cur_item_name;

	public GameObject weapon_name_label;
	public GameObject damage_label_obj;
	public GameObject fire_rate_label_obj;
	public GameObject mag_size_label_obj;
	public GameObject mags_label_obj;

	public GameObject damage_num_obj;
	public GameObject fire_late_num_obj;
	public GameObject mag_size_num_obj;
	public GameObject mags_num_obj;

	public GameObject damage_upd_num_obj;
	public GameObject mag_size_upd_num_obj;
	public GameObject mags_upd_num_obj;

	public GameObject damage_cost_obj;
	public GameObject mag_size_cost_obj;
	public GameObject mags_cost_obj;
	
	private UILabel weapon_name_comp;
	private UILabel damage_label_comp;

	private UILabel damage_num_comp;
	private UILabel damage_upd_num_comp;
	private UILabel damage_cost_comp;

	private UILabel fire_late_num_comp;

	private UILabel mag_size_num_comp;
	private UILabel mag_size_upd_num_comp;
	private UILabel mag_size_cost_comp;

	private UILabel mags_num_comp;
	private UILabel mags_upd_num_comp;
	private UILabel mags_cost_comp;
	
	/// <summary>
	/// Gem price of the next level of each upgrade, computed in refresh_info and checked by the
	/// matching buy method.
	/// </summary>
	private int damage_cost;
	private int mag_size_cost;
	private int mags_cost;
	
	/// <summary>
	/// Upgrade levels of the shown item, loaded from saved data in refresh_info and raised by one
	/// per purchase.
	/// </summary>
	private int damage_level;
	private int mag_size_level;
	private int mags_level;
	
	/// <summary>
	/// Cooldown in seconds; each purchase sets it to 0.5 and Update counts it down, so taps within
	/// half a second of a purchase are ignored.
	/// </summary>
	private float buy_time_interval;
	
	public void Awake() {
		this.cur_item_name = string.Empty;
		this.cont_obj      = GameObject.Find("ShopController");
	}
	
	// Use this for initialization
	public void Start () {
		// Caches the UILabel of each display object; refresh_info writes through these, so it must
		// not run before Start.
		this.weapon_name_comp     = (UILabel)weapon_name_label.GetComponent(typeof(UILabel));
		this.damage_label_comp    = (UILabel)this.damage_label_obj.GetComponent(typeof(UILabel));

		this.damage_num_comp      = (UILabel)damage_num_obj.GetComponent(typeof(UILabel));
		this.damage_upd_num_comp  = (UILabel)damage_upd_num_obj.GetComponent(typeof(UILabel));
		this.damage_cost_comp     = (UILabel)damage_cost_obj.GetComponent(typeof(UILabel));

		this.fire_late_num_comp = (UILabel)fire_late_num_obj.GetComponent(typeof(UILabel));

		this.mag_size_num_comp = (UILabel)mag_size_num_obj.GetComponent(typeof(UILabel));
		this.mag_size_upd_num_comp = (UILabel)mag_size_upd_num_obj.GetComponent(typeof(UILabel));
		this.mag_size_cost_comp = (UILabel)mag_size_cost_obj.GetComponent(typeof(UILabel));
		
		this.mags_num_comp = (UILabel)mags_num_obj.GetComponent(typeof(UILabel));
		this.mags_upd_num_comp = (UILabel)mags_upd_num_obj.GetComponent(typeof(UILabel));
		this.mags_cost_comp = (UILabel)mags_cost_obj.GetComponent(typeof(UILabel));
		
		this.buy_time_interval = 0;
	}
	public void Update() {
		// Keeps falling below zero while idle; the buy methods only test whether it is positive.
		this.buy_time_interval -= Time.deltaTime;
	}
	
	public void set_info(string p_name){
		// Unknown names only log a message and leave the panel as it was.
		var cur_weapon_item = GameParams.GetShopItem(p_name);
		if(cur_weapon_item == null){
			Debug.Log("cur weapon didnt found.");
		} else {
			if(cur_weapon_item.name == this.cur_item_name) return;
			this.cur_item_name = cur_weapon_item.name;
			this.refresh_info(cur_weapon_item);
		}
	}
		
	public void refresh_info(ShopItem cur_weapon){
		// Re-enables every row first, since the checks below may have hidden some for a previous
		// item.
		activate_all_disp_objs();
		// Levels default to 0 when nothing is saved under keys such as "<name>_damage_level".
		this.damage_level = DataController.road_int(cur_weapon.name + "_damage_level", 0);
		this.mag_size_level = DataController.road_int(cur_weapon.name + "_mag_size_level", 0);
		this.mags_level = DataController.road_int(cur_weapon.name + "_mags_level", 0);
		
		// calc costs
		this.damage_cost = cur_weapon.cost_damage * (this.damage_level + 1);
		// Each cost grows linearly with the level: a base cost of 100 at level 2 gives 100 * 3 =
		// 300 gems for the next level.
		this.mag_size_cost = cur_weapon.cost_mag_size * (this.mag_size_level + 1);
		this.mags_cost = cur_weapon.cost_mags * (this.mags_level + 1);
		
		// refresh texts
		this.weapon_name_comp.text    = cur_weapon.show_name;
		
		// Each shown stat is the base value plus one step per level; init_damage 10 and upd_damage
		// 2 at level 3 show 16.
		this.damage_num_comp.text     = (cur_weapon.init_damage + cur_weapon.upd_damage * this.damage_level).ToString();
		// Fire rate is shown verbatim from the item; it has no upgrade level.
		this.fire_late_num_comp.text  = cur_weapon.init_fire_rate;
		this.mag_size_num_comp.text   = (cur_weapon.init_mag_size + cur_weapon.upd_mag_size * this.mag_size_level).ToString();
		// The bracketed figure is the total ammo: upgraded magazine count times upgraded size.
		this.mags_num_comp.text       = (cur_weapon.init_mags + cur_weapon.upd_mags * mags_level).ToString() + "(" + ((cur_weapon.init_mags + cur_weapon.upd_mags * mags_level) * (cur_weapon.init_mag_size + cur_weapon.upd_mag_size * this.mag_size_level)).ToString() + ")";
		
		// Shows the step each purchase adds to the stat.
		this.damage_upd_num_comp.text = "+" + cur_weapon.upd_damage.ToString();
		this.mag_size_upd_num_comp.text = "+" + cur_weapon.upd_mag_size.ToString();
		this.mags_upd_num_comp.text = "+" + cur_weapon.upd_mags.ToString();
		
		this.damage_cost_comp.text    = this.damage_cost.ToString()+"G";
		this.mag_size_cost_comp.text  = this.mag_size_cost.ToString()+"G";
		this.mags_cost_comp.text      = this.mags_cost.ToString()+"G";
		
		// A step of zero means the stat cannot be upgraded, so its step label and the parent
		// object of its cost label are hidden.
		if(cur_weapon.upd_damage == 0){
			this.damage_upd_num_obj.SetActive(false);
			this.damage_cost_obj.transform.parent.gameObject.SetActive(false);
		}
		if(cur_weapon.upd_mag_size == 0){
			this.mag_size_upd_num_obj.SetActive(false);
			this.mag_size_cost_obj.transform.parent.gameObject.SetActive(false);
		}
		if(cur_weapon.upd_mags == 0){
			this.mags_upd_num_obj.SetActive(false);
			this.mags_cost_obj.transform.parent.gameObject.SetActive(false);
		}
		
		// head
		if(ShopController.current_parts == "head"){
			// Head items reuse the damage row as a defence value and hide the fire rate, magazine
			// size and magazine count rows.
			this.damage_label_comp.text = "Defence";
			this.fire_rate_label_obj.SetActive(false);
			this.mag_size_label_obj.SetActive(false);
			this.mags_label_obj.SetActive(false);
			this.fire_late_num_obj.SetActive(false);
			this.mag_size_num_obj.SetActive(false);
			this.mags_num_obj.SetActive(false);
		} else {
			this.damage_label_comp.text = "Damage";
		}
	}
	
	/// <summary>
	/// Restores every object refresh_info may hide; without it, rows hidden for one item would stay
	/// hidden for the next.
	/// </summary>
	public void activate_all_disp_objs(){
		this.fire_rate_label_obj.SetActive(true);
		this.mag_size_label_obj.SetActive(true);
		this.mags_label_obj.SetActive(true);
		
		this.fire_late_num_obj.SetActive(true);
		this.mag_size_num_obj.SetActive(true);
		this.mags_num_obj.SetActive(true);
		
		this.damage_upd_num_obj.SetActive(true);
		this.mag_size_upd_num_obj.SetActive(true);
		this.mags_upd_num_obj.SetActive(true);

		this.damage_cost_obj.transform.parent.gameObject.SetActive(true);
		this.mag_size_cost_obj.transform.parent.gameObject.SetActive(true);
		this.mags_cost_obj.transform.parent.gameObject.SetActive(true);
	}
	
	// money buy button
	public void buy_damage(){
		// Ignores taps during the cooldown and when gems fall short of the cost computed at the
		// last refresh.
		if(this.buy_time_interval > 0) return;
		if(FlexiDataManager.data_total_gems < this.damage_cost){
			Debug.Log("Not enough gems");
			return;
		}
		// Reloads the shown item by its stored name for the ownership check and the redraw.
		var cur_weapon_item = GameParams.GetShopItem(this.cur_item_name);
		// An item counts as owned when its saved "<name>_buy" flag is nonzero or its price is
		// zero; otherwise the purchase stops, with a native message box only on Android and iOS.
		if( ZDatabase.instance.ReadEncInt(cur_weapon_item.name+"_buy", 0) == 0 && cur_weapon_item.price != 0){
			Debug.Log("you dont have this item yet.");
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ){
				NativeDialogs.Instance.ShowMessageBox ("Info",
					"You don't have this item yet.",
					new string[] { "OK" }, (string b) => { if(b=="OK") return; });
			}
			return;
		}
		
		// Deducts and saves the gems, then raises the level and saves it under the same key
		// refresh_info reads.
		FlexiDataManager.data_total_gems -= this.damage_cost;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		this.damage_level += 1;
		ZDatabase.instance.WriteEnc(this.cur_item_name+"_damage_level", this.damage_level);
		// Redraws with the new level, which also raises the next cost shown.
		this.refresh_info(cur_weapon_item);
		this.cont_obj.SendMessage("refresh_top_bar_info");
		PlayerPrefs.Save();
		// Starts the half-second cooldown.
		this.buy_time_interval = 0.5f;
	}
	
	/// <summary>
	/// Same flow as buy_damage, for the magazine size level.
	/// </summary>
	public void buy_mag_size(){
		if(this.buy_time_interval > 0) return;
		if(FlexiDataManager.data_total_gems < this.mag_size_cost){
			Debug.Log("Not enough gems");
			return;
		}
		var cur_weapon_item = GameParams.GetShopItem(this.cur_item_name);
		if( ZDatabase.instance.ReadEncInt(cur_weapon_item.name+"_buy", 0) == 0 && cur_weapon_item.price != 0){
			Debug.Log("you dont have this item yet.");
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ){
				NativeDialogs.Instance.ShowMessageBox ("Info",
					"You don't have this item yet.",
					new string[] { "OK" }, (string b) => { if(b=="OK") return; });
			}
			return;
		}
		
		FlexiDataManager.data_total_gems -= this.mag_size_cost;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		this.mag_size_level += 1;
		ZDatabase.instance.WriteEnc(this.cur_item_name+"_mag_size_level", this.mag_size_level);
		this.refresh_info(cur_weapon_item);
		this.cont_obj.SendMessage("refresh_top_bar_info");
		PlayerPrefs.Save();
		this.buy_time_interval = 0.5f;
	}
	
	/// <summary>
	/// Same flow as buy_damage, for the magazine count level, which also changes the bracketed
	/// total ammo.
	/// </summary>
	public void buy_mags(){
		if(this.buy_time_interval > 0) return;
		if(FlexiDataManager.data_total_gems < this.mags_cost){
			Debug.Log("Not enough gems");
			return;
		}
		var cur_weapon_item = GameParams.GetShopItem(this.cur_item_name);
		if( ZDatabase.instance.ReadEncInt(cur_weapon_item.name+"_buy", 0) == 0 && cur_weapon_item.price != 0){
			Debug.Log("you dont have this item yet.");
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ){
				NativeDialogs.Instance.ShowMessageBox ("Info",
					"You don't have this item yet.",
					new string[] { "OK" }, (string b) => { if(b=="OK") return; });
			}
			return;
		}
	
		FlexiDataManager.data_total_gems -= this.mags_cost;
		ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
		this.mags_level += 1;
		ZDatabase.instance.WriteEnc(this.cur_item_name+"_mags_level", this.mags_level);
		this.refresh_info(cur_weapon_item);
		this.cont_obj.SendMessage("refresh_top_bar_info");
		PlayerPrefs.Save();
		this.buy_time_interval = 0.5f;
	}
}
