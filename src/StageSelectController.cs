/*
 * Lists stage entries from GameParams.CLLASIC_STAGES in a grid at Start, passing each name through
 * set_stage_info. On the start button it broadcasts goto_stage to every object under the grid.
 */
using UnityEngine;


[System.Serializable]
public class StageSelectController : MonoBehaviour {
	
	public GameObject item_grid_obj;
	public GameObject item_prefab;
	private UIGrid grid_comp;

	public void Start () {
		
		grid_comp = item_grid_obj.GetComponent<UIGrid>();

		for(int i = 0; i < GameParams.CLLASIC_STAGES.Length; i++) create_item(GameParams.CLLASIC_STAGES[i]);
	}
	public void Update () {
	}
	
	public void create_item(string item_name){

		//挿入
		GameObject obj = (GameObject)Instantiate(item_prefab, new Vector3(0, 0, 0), Quaternion.identity);
		obj.transform.parent = item_grid_obj.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0,0,-10);
		obj.SendMessage("set_stage_info", item_name, SendMessageOptions.DontRequireReceiver);

	}
	public void push_start_button(){

		Debug.Log("start button pushed");
		item_grid_obj.BroadcastMessage("goto_stage");
		
	}

}
