/*
 * A fire projectile that is pushed forward on Start. On its first collision it damages the target,
 * may attach a burning effect to it and then fades out; it also fades after timeOut. Every ending
 * goes through destroy_enemy_fire, which spawns prefab_fade and destroys the object.
 */
using UnityEngine;


[System.Serializable]
public class enemy_fire : MonoBehaviour {


	//核
	public GameObject prefab_fade;

	//寿命
	public float timeOut = 5.0f;
	
	//耐用時間経過時間
	private float passed_time;

	public float damage = 2.0f;

	//着火する場合
	public GameObject prefab_fire_burning;

	//進む力
	public float impulseForce = 100;

	// Use this for initialization
	public void Start () {

		//耐用時間設定
		passed_time = 0;

		GetComponent<Rigidbody>().AddForce(transform.forward * impulseForce, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	public void Update () {

		//耐用時間を進める
		passed_time += Time.deltaTime;

		//耐用時間切れ
		if(passed_time > timeOut){
			destroy_enemy_fire();
		}

	}

	public void OnCollisionEnter (Collision collision) {
		bool is_fire_the_hit_point = false;

		// Layer 8 takes a plain float and triggers a damage-direction signal built from this
		// projectile's offset from the target.
		if(collision.gameObject.layer == 8){
			is_fire_the_hit_point = true;
			collision.gameObject.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
			flexi_mine_controller.static_go.SendMessage("disp_damage_signal_by_pos", transform.position - collision.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
		}else if(collision.gameObject.tag == "satellite"){
			collision.gameObject.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
		}else if(collision.gameObject.layer == 16 || collision.gameObject.tag == "Box"){
			if(collision.gameObject.layer == 16){
				is_fire_the_hit_point = true;
			}


			Vector3 hitPoint = collision.contacts[0].point;
			BulletMes mes = null;

			// other_player hits take a fixed 3.0 at the projectile position; other layer-16 hits
			// take damage at the first contact point. A Box that is neither gets nothing.
			if(collision.gameObject.tag == "other_player"){
				mes = new BulletMes(Network.player, 116, 3.0f, transform.position);
				collision.gameObject.SendMessage("Damage", mes, SendMessageOptions.DontRequireReceiver);
			}else if(collision.gameObject.layer == 16){
				mes = new BulletMes(Network.player, 116, damage, hitPoint);
				collision.gameObject.SendMessage("Damage", mes, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Only layer 8 and layer 16 hits can burn. The burner sits 1 unit above the target pivot,
		// follows it as a child, and deals half this damage as weapon 116.
		if(is_fire_the_hit_point && prefab_fire_burning != null){
			GameObject ins = (GameObject)Instantiate(prefab_fire_burning, collision.gameObject.transform.position + new Vector3(0,1.0f,0), Quaternion.identity);
			ins.transform.parent = collision.gameObject.transform;
			ins.SendMessage("set_weapon_id", 116, SendMessageOptions.DontRequireReceiver);
			ins.SendMessage("set_damage", damage / 2f, SendMessageOptions.DontRequireReceiver);

			if(Network.peerType != NetworkPeerType.Disconnected){
				collision.gameObject.SendMessage("just_burn", SendMessageOptions.DontRequireReceiver);
			}
		}

		destroy_enemy_fire();
	}

	public void destroy_enemy_fire(){
		Instantiate(prefab_fade, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}

	//ダメージ設定 再利用のため使用できるように
	public void set_damage(float p_damage){
		damage = p_damage;
	}

}
