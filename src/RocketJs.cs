/*
 * Runs an explosive round of four kinds. Start sets the weapon id and blast radius per Type, and
 * gives RPG and grenade-launcher rounds a forward impulse. Update counts lifetime and calls
 * exp_effect at timeOut; those two kinds also explode on contact. exp_effect spawns the effect
 * and, unless the object is tagged "other_shot", damages and pushes colliders in range, damages
 * terrain cells around the point and forwards itself to other peers by RPC. The object is
 * destroyed either way.
 */
using UnityEngine;

[System.Serializable]
public class RocketJs : MonoBehaviour {

	public enum Type { RPG, GrenadeLauncher, Grenade, Mine }

	//クラスタイプ
	public Type type;

	//敵の弾かどうか
	public bool is_enemy_bullet = false;

	//寿命
	public float timeOut = 5.0f;
	
	//爆発エフェクト
	public GameObject exp_prefab;

	//爆発半径
	public float Radius = 7.0f;

	//耐用時間経過時間
	private float passed_time;

	private float Force = 2000.0f;

	private float UpForce = 1000.0f;

	/// <summary>
	/// Full damage at the centre; hits scale it by rate = 1 - distance / Radius, so with the RPG
	/// radius of 8 a target 2 units away gets 0.75 × Damage.
	/// </summary>
	public float Damage = 10;
	private float CameraShake = 1;
	private string DamageMethodName = "Damage";

	//武器ID
	private int weapon_id = 0;

	//進む力
	public float impulseForce = 100;

	//トランスフォーム
	private Transform my_transform;

	public void Awake(){
		my_transform = transform;
	}

	public void Start () {

		//耐用時間設定
		passed_time = 0;

		// Every type sets Radius here, so an inspector value for it is replaced once Start runs.
		switch(type){
			case Type.RPG:

				//weapon_id が設定されていなければ RPG 用のをセット
				if(weapon_id == 0){
					// An id given to set_weapon_id before Start survives here; only the default 0
					// becomes 105. GrenadeLauncher and Grenade always overwrite it.
					weapon_id = 105;
				}
				
				Radius = 8.0f;


				GetComponent<Rigidbody>().AddForce(my_transform.forward * impulseForce, ForceMode.Impulse);

				break;
			case Type.GrenadeLauncher:
				
				weapon_id = 109;
				Radius = 6.0f;

				GetComponent<Rigidbody>().AddForce(my_transform.forward * impulseForce, ForceMode.Impulse);

				break;
			case Type.Grenade:
				
				weapon_id = 106;
				Radius = 5.0f;

				break;

			case Type.Mine:
				
				// Only player mines get 300, so a set_damage call before Start is lost on them;
				// enemy mines keep their value.
				if(!is_enemy_bullet) Damage = 300f;
				Radius = 5.0f;

				break;
		}
	}
	
	public void Update () {

		//耐用時間を進める
		passed_time += Time.deltaTime;

		switch(type){
			case Type.RPG:
				
				break;
			case Type.GrenadeLauncher:

				break;
			case Type.Mine:
				
				// Blasts skip damage for rigidbody and local-player hits on layer 29; after one
				// second a mine on that layer moves to 21.
				if(gameObject.layer == 29 && passed_time >= 1.0f){
					gameObject.layer = 21;
				}
				break;

		}

		//耐用時間切れ
		if(passed_time > timeOut){
			exp_effect();
		}

	}

	//ダメージ設定 再利用のため使用できるように
	public void set_damage(float p_damage){
		Damage = p_damage;
	}

	//武器ID設定
	public void set_weapon_id(int p_weapon_id){
		weapon_id = p_weapon_id;
	}

	/// <summary>
	/// Only these two kinds explode on contact, and not when tagged "other_shot"; grenades and
	/// mines wait for timeOut.
	/// </summary>
	public void OnCollisionEnter (Collision collision) {
		
		switch(type){
			case Type.RPG:
				if(gameObject.tag != "other_shot"){
					exp_effect();
				}
				break;
			case Type.GrenadeLauncher:
				if(gameObject.tag != "other_shot"){
					exp_effect();
				}
				break;
		}
	}

	//爆発とダメージ
	[RPC]
	public void exp_effect(){
		
		//爆発エフェクト生成
		Instantiate(exp_prefab, my_transform.position, my_transform.rotation);
		
		//オブジェクト破壊
		if(gameObject.tag != "other_shot"){
			
			// Distance is measured to each collider's transform position, so a collider that
			// reaches into the sphere with its pivot beyond Radius gets a negative rate.
			Collider[] colliders = Physics.OverlapSphere(my_transform.position, Radius);
			
			float rate = 0f;
			
			float[] exp_params = new float[4];
			
			BulletMes mes = null;

			float dist = 0;

			foreach (Collider hit in colliders) {
				
				dist = Vector3.Distance(my_transform.position, hit.transform.position); 
				
				if (hit.GetComponent<Rigidbody>()){

					rate = 1 - dist / Radius;

					if(hit.gameObject.layer == 29){
						//無視
					}else if(hit.GetComponent<Collider>().tag == "other_player" || hit.GetComponent<Collider>().tag == "enemy" || hit.GetComponent<Collider>().tag == "titan" || hit.GetComponent<Collider>().tag == "oil_drum"){

						// Own shots name Network.player as shooter in the BulletMes; enemy shots
						// omit it.
						if(!is_enemy_bullet)
							mes = new BulletMes(Network.player, weapon_id, rate * Damage, my_transform.position);
						else
							mes = new BulletMes(weapon_id, rate * Damage, my_transform.position);

						hit.GetComponent<Collider>().SendMessage(DamageMethodName, mes, SendMessageOptions.DontRequireReceiver);

					}else{
						float[] damage_params = new float[1];
						damage_params[0] = rate * Damage;
						hit.gameObject.SendMessage(DamageMethodName, damage_params, SendMessageOptions.DontRequireReceiver);
					}


					//爆風
					hit.GetComponent<Rigidbody>().AddExplosionForce(Force, transform.position, Radius, UpForce);

				}else{

					//プレイヤー
					vp_FPSController player = hit.GetComponent<vp_FPSController>();

					// With friendly fire off, the player's own shot skips both shake and damage.
					if(player){
						//フレンドリーファイア無効で自分の弾なら終わり
						if(!FmStatSharp.is_ff && !is_enemy_bullet){
							continue;
						}

						rate = 1 - dist / Radius;

						//いわゆるカメラシェイク
						vp_FPSCamera camera = hit.GetComponentInChildren<vp_FPSCamera>();
						
						if(camera) camera.DoBomb(rate * CameraShake);
						
						//damageを呼ぶ
						if(hit.gameObject.layer == 29){
							//無視
						}else{
							// The local player gets a bare float, not a BulletMes.
							hit.gameObject.SendMessage(DamageMethodName, rate * Damage, SendMessageOptions.DontRequireReceiver);
						}

					}else if(hit.GetComponent<Collider>().tag == "other_player" || hit.GetComponent<Collider>().tag == "titan"){
						rate = 1 - dist / Radius;
						
						if(!is_enemy_bullet)
							mes = new BulletMes(Network.player, weapon_id, rate * Damage, my_transform.position);
						else
							mes = new BulletMes(weapon_id, rate * Damage, my_transform.position);

						hit.GetComponent<Collider>().SendMessage(DamageMethodName, mes, SendMessageOptions.DontRequireReceiver);
						
					}else if(hit.GetComponent<Collider>().tag == "bobj"){

						// bobj targets get the full Damage with the blast position, not the
						// distance-scaled value.
						exp_params = BulletMes.gene_param(Damage, my_transform.position);
						hit.GetComponent<Collider>().SendMessage("exp_damage", exp_params, SendMessageOptions.DontRequireReceiver);

					}
				}
			}

			//近場に flexy があった場合の処理


			Vector3 world_position_f = new Vector3(	Mathf.Floor(my_transform.position.x),
													Mathf.Floor(my_transform.position.y),
													Mathf.Floor(my_transform.position.z)	);//端数を切り下げ
																						
			// Terrain damage uses a fixed power of 30, independent of Radius and Damage. It hits
			// the floored cell and its 18 neighbours that share a face or an edge, but not the
			// corner cells. A blast at (3.7, -0.2, 5) centres on cell (3, -1, 5).
			int max_dist = 30;
			float bomb_power = (float)max_dist;
			Vector3 relative_world_pos = world_position_f;

			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos);
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(1f,0f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(-1f,0f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,-1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,0f,1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,0f,-1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(1f,1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(1f,-1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(-1f,1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(-1f,-1f,0f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,1f,1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,-1f,1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,1f,-1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(0f,-1f,-1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(1f,0f,1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(-1f,0f,1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(1f,0f,-1f	));
			flexi_mine_controller.chunk_damage(bomb_power, relative_world_pos + new Vector3(-1f,0f,-1f	));


			//ネットゲームの場合は他のクライアントも爆発エフェクトを出すよう要求
			if(Network.peerType != NetworkPeerType.Disconnected){
				// Peers run this same method; on a copy tagged "other_shot" it only spawns the
				// effect and destroys the object, sending no RPC back.
				networkView.RPC("exp_effect", RPCMode.Others);
			}
		}
		
		Destroy(gameObject);
	}
}
