using UnityEngine;

/// <summary>
/// Stage list entry for one classic stage; as in the shop, the entry whose world x is within ±0.2
/// of centre is the selected one and starts its stage on goto_stage.
/// </summary>
public class stage_item : MonoBehaviour {

	public GameObject name_obj;

	private string stage_name;

	public void set_stage_info(string p_name){
		this.stage_name = p_name;
		((UILabel)this.name_obj.GetComponent(typeof(UILabel))).text = p_name;
	}

	public void goto_stage(){
		if(this.transform.position.x >= -0.2f && this.transform.position.x < 0.2f){
			// The stage keeps its own game mode (survival or boss).
			GameStage stage = GameParams.GetGameStage(this.stage_name);
			FlexiGameMode.SetGemeMode(stage.game_mode, stage);
			Application.LoadLevel("flexi_mine");
		}
	}
}
