/*
 * Fills one scoreboard row for a network player: set_player stores the player, and get_info copies
 * name, kills, deaths and score from the matching entry in flexi_mine_controller.playerList.
 */
using UnityEngine;

public class score_line : MonoBehaviour {
	public GameObject name_obj;
	public GameObject kills_obj;
	public GameObject deaths_obj;
	public GameObject score_obj;
	public UILabel name_comp;
	public UILabel kills_comp;
	public UILabel deaths_comp;
	public UILabel score_comp;
	
	public GameObject ran_mark_obj;
	public GameObject rank_label_obj;
	public UILabel rank_label_comp;
	
	public NetworkPlayer np;
	

	// Use this for initialization
	public void Awake () {
		this.name_comp = (UILabel)name_obj.GetComponent(typeof(UILabel));
		this.kills_comp = (UILabel)kills_obj.GetComponent(typeof(UILabel));
		this.deaths_comp = (UILabel)deaths_obj.GetComponent(typeof(UILabel));
		// Score and rank labels are optional; their components stay null when the objects are
		// unassigned, and get_info then skips the score.
		if(score_obj)  this.score_comp = (UILabel)score_obj.GetComponent(typeof(UILabel));
		
		if(rank_label_obj) this.rank_label_comp = (UILabel)rank_label_obj.GetComponent(typeof(UILabel));
	}
	
	public void Start () {
	
	}
	
	public void set_player(NetworkPlayer p_np){
		np = p_np;
		get_info();
	}
	
	public void get_info(){
		foreach(FPSPlayerNodeFm cur_p in flexi_mine_controller.playerList){
			if(cur_p.networkPlayer == np){
				name_comp.text = cur_p.playerName;
				if(kills_comp){
					kills_comp.text = cur_p.kills.ToString();
				}
				deaths_comp.text = cur_p.deaths.ToString();
				if(score_comp){
					score_comp.text = hf_result_controller.calc_score(cur_p).ToString();
				}
				// Names the row by 999999 minus the score, so a score of 120 gives "999879" and a
				// higher score gives a smaller name.
				this.gameObject.name = (999999 - hf_result_controller.calc_score(cur_p)).ToString();
				
				// Hides the mark object on rows of other players, keeping it only on the local
				// player's row.
				if(cur_p.networkPlayer != Network.player)
					if(ran_mark_obj) ran_mark_obj.SetActive(false);
				
				break;
			}
		}
	}
		
	public void set_ran_pan(int p_rank){
		rank_label_comp.text = p_rank.ToString();
	}
}
