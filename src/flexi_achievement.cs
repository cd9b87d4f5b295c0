/*
 * Models one achievement tier, whose goal is a saved counter, a saved per-weapon counter, or the
 * player rank, and which carries a gem reward. Tiers come from
 * flexi_achievement_data.get_achievement by name, and chain through ac_cd and level.
 * check_achieved compares the measured value with reach_amount, and the progress methods show that
 * value capped at the goal. store_achieve sets a one-time "ac_"+name flag, while give_reward_gem
 * adds gems on its own, so the caller decides when to grant them.
 */
using System.Linq;
using UnityEngine;

public class flexi_achievement
{



	public string name;
	public string show_name;
	public int achieve_type;
	public int reach_amount;
	public string description;
	public int reward_gem;
	public string data_key;
	public int weapon_icon_id;
	public int level;
	public string ac_cd;
	
	/// <summary>
	/// For type 2 the passed show name and description are ignored and rebuilt from the weapon with
	/// that icon id. Otherwise {0} in p_description takes reach_amount, so kill_2 reads ZOMBIE
	/// HUNTER 2 and Kill 100 zombies.
	/// </summary>
	public flexi_achievement(string p_name,string p_show_name, int p_achieve_type, int p_reach_amount, 
		string p_description, int p_reward_gem, string p_data_key, int p_weapon_icon_id, int p_level, string p_ac_cd)
	{
		if(p_achieve_type==2){
			ShopItem item=GameParams.GetWeaponFromIconId(p_weapon_icon_id);
			show_name=string.Format("{0} master {1}",item.show_name,p_level);
			description=string.Format("Kill {0} zombies with {1}",p_reach_amount,item.show_name);
		}else{
			show_name=string.Format("{0} {1}",p_show_name,p_level);
			description=string.Format(p_description,p_reach_amount);
		}
	
		name = p_name;		
		achieve_type = p_achieve_type;
		reach_amount = p_reach_amount;
		reward_gem = p_reward_gem;
		data_key=p_data_key;
		weapon_icon_id=p_weapon_icon_id;
		
		
		level=p_level;
		ac_cd=p_ac_cd;

	}

	public static flexi_achievement get_achievement(string item_name){		
		return flexi_achievement_data.get_achievement(item_name);
	}

	public flexi_achievement get_pre_achievement(){		
		// Names the tier below: ac_cd kill at level 3 gives kill_2, and level 1 asks for kill_0,
		// for which the shown lookup returns null.
		return flexi_achievement_data.get_achievement(string.Format( "{0}_{1}",ac_cd,level-1));
	}

	public static bool check_achieved_by_name(string p_name){
		flexi_achievement data=get_achievement(p_name);
		if(data==null){
			return false;
		}
		return data.check_achieved();
	}
	
	public bool check_achieved(){
		int value;
		if (achieve_type==1) {
			
			value = DataController.road_int(data_key,0);
			if(value>=reach_amount){
				return true;
			}
			return false;
			
		}
		if (achieve_type==2) {
			
			// The key joins data_key and icon id: data_weapon_kills_ with icon 106 reads
			// data_weapon_kills_106.
			value = DataController.road_int(data_key+weapon_icon_id.ToString(),0);
			if(value>=reach_amount){
				return true;
			}
			return false;
		}
		if (achieve_type==3) {
			
			value = FlexiDataManager.get_player_rank();
			if(value>=reach_amount){
				return true;
			}
			return false;
		}
		return false;
	}


	public string get_progress_text(){
		string text=string.Empty;
		if (achieve_type==1) {
			// Capped at the goal, so 150 kills against 100 reads 100 / 100. Unknown types give an
			// empty string.
			text=Mathf.Min(reach_amount,DataController.road_int(data_key,0)).ToString()+" / "+reach_amount.ToString();
			
		}
		else if (achieve_type==2) {
			
			text=Mathf.Min(reach_amount,DataController.road_int(data_key+weapon_icon_id.ToString(),0)).ToString()+" / "+reach_amount.ToString();
		}
		else if (achieve_type==3) {			
			text=Mathf.Min(reach_amount,FlexiDataManager.get_player_rank()).ToString()+" / "+reach_amount.ToString();
		}
		return text;
	}

	public float get_progress_rate(){
		float rate;
		if (achieve_type==1) {
			// 37 of 50 gives 0.74, and the cap keeps the rate at most 1.
			rate=(float)Mathf.Min(reach_amount,DataController.road_int(data_key,0))/(float)reach_amount;		
		}else if (achieve_type==2) {			
			rate=(float)Mathf.Min(reach_amount,DataController.road_int(data_key+weapon_icon_id.ToString(),0))/(float)reach_amount;	
		}else if (achieve_type==3) {			
			rate=(float)Mathf.Min(reach_amount,FlexiDataManager.get_player_rank())/(float)reach_amount;		
		}else{
			rate=0f;
		}
		return rate;
	}


	/// <summary>
	/// Returns 0 if the ac_ flag is already set, 1 if the goal is met now and the flag is written
	/// as 1, and 2 if the goal is not yet met.
	/// </summary>
	public int store_achieve(){
		int reward = DataController.road_int ("ac_"+name,0);
		if (reward == 0) {
			if (this.check_achieved ()) {				
				MonoSingleton<ZDatabase>.instance.WriteEnc ("ac_"+name, reward + 1);			
				return 1;
			} else {
				return 2;
			}			
		} else {
			return 0;
		}	
	}


	
	/// <summary>
	/// True only when a lower tier exists and is not yet achieved.
	/// </summary>
	public bool is_too_high(){
		if(level>=2){
			flexi_achievement pre_data=get_pre_achievement();
			if(pre_data!=null){
				if(!pre_data.check_achieved()){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Does not look at the ac_ flag.
	/// </summary>
	public  void give_reward_gem(){
		Debug.Log("give_reward_gem : "+name+" , "+reward_gem.ToString());
		FlexiDataManager.data_total_gems += reward_gem;
		MonoSingleton<ZDatabase>.instance.WriteEnc ("data_total_gems"	, FlexiDataManager.data_total_gems);
	}

	/// <summary>
	/// Same test as store_achieve without the write, so it is true exactly when store_achieve would
	/// return 1.
	/// </summary>
	public bool is_achieved_but_not_stored(){
		int reward = DataController.road_int ("ac_"+name,0);
		if (reward == 0) {
			if (check_achieved ()) {		
				return true;
			} else {
				return false;
			}			
		} else {
			return false;
		}	
	}

	/// <summary>
	/// Grants the gems of every achieved entry in ac_list without reading or setting any ac_ flag,
	/// so each call adds them again.
	/// </summary>
	public static void iko_reward_gems ()
	{
		flexi_achievement d;
		foreach(string name in flexi_achievement_data.ac_list){
			d=get_achievement(name);
			if(d==null)continue;
			if(d.check_achieved ()){
				d.give_reward_gem ();
			}
		}
	}



}
