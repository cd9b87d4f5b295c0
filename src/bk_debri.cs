/*
 * gene_debris spawns particles textured for a block type and then destroys this object, except in
 * edit mode, where the object is kept.
 */
using UnityEngine;

[System.Serializable]
public class bk_debri : MonoBehaviour {
	
	public GameObject particle_prefab;
	public GameObject item_particle_prefab;
	public GameObject item_box_prefab;
	public GameObject item_shield_prefab;
	public GameObject item_speed_prefab;

	public void gene_debris(int type){

		GameObject obj = null;
		uv_texture uv = null;
		
		// Off mobile, two extra particles are made per call, except for types 121, 199, 205, 204
		// and 0.
		if(!FmStatSharp.isMobile){
			for(int i = 0; i < 2; i++){
				switch(type){
				case 121:
					continue;
				case 199:
					continue;
				case 205:
					continue;
				case 204:
					continue;
				case 0:
					continue;
				}
				obj = (GameObject)Instantiate(particle_prefab, transform.position, Quaternion.identity);
				uv = (uv_texture)obj.GetComponent("uv_texture");
				uv.set_uv(type);
			}
		}
		
		if(FmStatSharp.is_edit_mode){
			return;
		}
		
		// Type 0 falls to default here and gets an item particle; type 110 gets none here, though
		// it still got the two extra particles above.
		switch(type){
		case 121:
		case 199:
		case 205:
		case 110:
		case 204:
			break;
		case 99:
		case 256:
			obj = (GameObject)Instantiate(particle_prefab, transform.position, Quaternion.identity);
			uv = (uv_texture)obj.GetComponent("uv_texture");
			uv.set_uv(type);
			break;
		default:
			obj = (GameObject)Instantiate(item_particle_prefab, transform.position, Quaternion.identity);
			uv = (uv_texture)obj.GetComponent("uv_texture");
			uv.set_uv(type);
			break;
		}
		Destroy(gameObject);
	}
	
}
