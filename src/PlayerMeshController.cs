/*
 * Drives the visible model of a networked character or titan: animator parameters for crouch,
 * shoot pose, move direction and one-shot hit, reload and melee flags, plus the third-person
 * weapon model, ragdolls, effects and titan boarding. Most methods are RPC entry points that other
 * peers invoke, while helpers such as local_play_ragdoll and just_burn apply a change or broadcast
 * it. Awake caches the animator and skin manager, and Start caches the transform, muzzle flash,
 * target and standing capsule size before the first set_weapon_skin call. Every frame, Update
 * clears the one-shot flags, re-aims the rib bone from camera_axis and runs the titan death fade.
 * Boarding and leaving a titan swap NetworkView viewIDs between rider and titan.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerMeshController : MonoBehaviour
{
	public virtual void Awake()
	{
		// Fetched in Awake so that neutral_titan and set_weapon_skin, which Start calls, find the
		// animator already cached.
		animator = (Animator) GetComponent("Animator");
		chara_skin_comp = (CharaMeshManager) GetComponent(typeof(CharaMeshManager));
		// On a dedicated server the idle clock starts at spawn; Update measures silence from this
		// value.
		if (FmStatSharp.is_dedicated) last_move_time = Time.time;
	}
	
	public virtual void Start()
	{
		my_transform = transform;
		// mflash_transform must exist before the set_weapon_skin call below, because that call
		// moves it when the weapon has a ShopItem.
		if (mflash_obj) mflash_transform = mflash_obj.transform;
		target_comp = (Target) GetComponent(typeof(Target));
		animator.SetBool("is_shoot", true);
		is_shoot = true;
		// Layer 1 is the one Update reads for the OtherMoves states.
		if (animator.layerCount > 1) animator.SetLayerWeight(1, 1);
		if (mflash_obj) mflash_obj.layer = 0;
		set_weapon_skin(current_weapon);
		collider_comp = (CapsuleCollider) GetComponent(typeof(CapsuleCollider));
		if (collider_comp)
		{
			// The standing capsule size is recorded once, so crouch_off can restore the exact
			// values after crouch_on scales them.
			normal_height = collider_comp.height;
			normal_center = collider_comp.center.y;
		}

		// Only instances with is_third assign the static SP; when several exist, the last one to
		// run Start wins.
		if (is_third) SP = (PlayerMeshController) gameObject.GetComponent(typeof(PlayerMeshController));
		// Titans begin crouched unless stand_titan already set dont_start_crouch.
		if (!dont_start_crouch) neutral_titan();
		Vector3 spawn_pos;
		// Titans spawn their effect here, and rpc_show_spawn_effect skips titans, so each kind
		// gets the effect once.
		if (is_titan)
		{
			this_titan_comp = (TitanController) GetComponent(typeof(TitanController));
			spawn_pos = transform.position;
			spawn_pos.y = 2.2f;
			if (titan_spawn_prefab) Instantiate(titan_spawn_prefab, spawn_pos, Quaternion.identity);
		}

		rpc_show_spawn_effect(transform.position);
		// The renderer list is gathered once; invisible_mesh, visible_mesh and the boarding RPCs
		// toggle only these renderers.
		chara_mesh_comps = GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		GameObject shadow;
		// Shop previews remove the scene object named circle_shadow.
		if (is_shop_model)
		{
			shadow = GameObject.Find("circle_shadow");
			if (shadow) Destroy(shadow);
		}

		if (is_self_mesh) hide_upper_body();
		is_muzzle_flash = false;
		shoot_audio_index = 0;
		weapon_model_index = 0;
	}
	
	/// <summary>
	/// Puts a titan into its idle pose: crouched, holding weapon 3, no shoot pose. It sets
	/// is_crouch directly, so the capsule is not resized the way crouch_on resizes it. Non-titans
	/// are unaffected.
	/// </summary>
	public virtual void neutral_titan()
	{
		if (is_titan)
		{
			is_crouch = true;
			animator.SetBool("is_crouch", true);
			current_weapon = 3;
			set_weapon_skin(current_weapon);
			is_shoot = false;
			animator.SetBool("is_shoot", false);
		}
	}
	
	/// <summary>
	/// Keyboard mapping: C toggles crouch, B toggles shoot pose, W/S/D/A pick a direction, N stops
	/// and M raises the melee flag.
	/// </summary>
	public virtual void input_control()
	{
		if (Input.GetKeyDown(KeyCode.C))
			if (is_crouch) crouch_off();
			else crouch_on();
		if (Input.GetKeyDown(KeyCode.B))
			if (is_shoot)
			{
				animator.SetBool("is_shoot", false);
				is_shoot = false;
			}
			else
			{
				animator.SetBool("is_shoot", true);
				is_shoot = true;
			}

		// With the else-if chain, only the first of W, S, D, A pressed in the same frame applies.
		if (Input.GetKeyDown(KeyCode.W))
			move_run();
		else if (Input.GetKeyDown(KeyCode.S))
			move_back();
		else if (Input.GetKeyDown(KeyCode.D))
			move_right();
		else if (Input.GetKeyDown(KeyCode.A)) move_left();
		if (Input.GetKeyDown(KeyCode.N)) move_stop();
		if (Input.GetKeyDown(KeyCode.M)) animator.SetBool("is_attack", true);
	}
	
	public virtual void Update()
	{
		// Remote non-titan players on a dedicated server are reported disconnected once 50 seconds
		// pass since the last set_position. For example, with last_move_time 100 the check fires
		// at Time.time 150.
		if (FmStatSharp.is_dedicated && !is_self_mesh && !is_titan && !(Time.time - last_move_time < 50f)) flexi_mine_controller.SP.OnPlayerDisconnected(GetComponent<NetworkView>().owner);
		if (is_shop_model) return;
	    if (animator)
	    {
	        baseCurrentState = animator.GetCurrentAnimatorStateInfo(0);
	        baseNextState = animator.GetNextAnimatorStateInfo(0);
	        // is_hit, is_reload and is_attack are raised elsewhere and cleared here once layer 1
	        // enters the matching OtherMoves state, so the flag does not stay set after the state
	        // starts.
	        if (animator.layerCount > 1) otherMovesCurrentState = animator.GetCurrentAnimatorStateInfo(1);
	        if (otherMovesCurrentState.IsName("OtherMoves.hit")) animator.SetBool("is_hit", false);
	        if (otherMovesCurrentState.IsName("OtherMoves.reload")) animator.SetBool("is_reload", false);
	        if (otherMovesCurrentState.IsName("OtherMoves.melee")) animator.SetBool("is_attack", false);
	    }

		// The rib bone is rewritten each frame from the body's yaw plus fixed offsets. Remote
		// models and ridden titans tilt X by the received pitch: camera_axis 30 gives an X offset
		// of 150.
		if (is_titan)
		{
			if (is_ridden && is_self_mesh)
				rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3(200, 180, 90);
			else if (is_ridden)
				rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3(180 - camera_axis, 222, 90);
			else
				rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3(180, 222, 90);
		}
		else
		{
		    if (is_self_mesh)
		        rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3(200, 180, 90);
		    else
		        rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3(180 - camera_axis, 222, 90);
		}

		// Titan death runs from time_to_fade, which is 10 by default. Explosions spawn every
		// exp_eff_interval (0.4 s) while at least 3 seconds remain, about the first 7 seconds, and
		// the object is destroyed when the timer reaches 0.
		if (is_titan && is_dead)
		{
			time_to_fade -= Time.deltaTime;
			if (!(time_to_fade > 0)) Destroy(gameObject);
			if (!(time_to_fade < 3f))
				if (!(exp_eff_time < exp_eff_interval))
				{
					Instantiate(exp_prefab, rib_obj.transform.position, Quaternion.identity);
					exp_eff_time = 0;
				}
				else exp_eff_time += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Only yaw is applied to the body. The pitch is kept in camera_axis for the rib bone in
	/// Update, and the transform is skipped if Start has not cached it yet.
	/// </summary>
	[RPC]
	public virtual void set_position(Vector3 pos, float axis_y, float axis_x)
	{
	    if (my_transform)
	    {
	        my_transform.position = pos;
	        Vector3 angles = my_transform.eulerAngles;
	        angles.y = axis_y;
	        my_transform.eulerAngles = angles;
	        camera_axis = axis_x;
	    }

	    // Refreshing the timestamp keeps the idle-disconnect check in Update from firing for this
	    // player.
	    if (FmStatSharp.is_dedicated && !is_self_mesh) last_move_time = Time.time;
	}

	public virtual void set_axis(float p_axis)
	{
		camera_axis = p_axis;
	}

	[RPC]
	public virtual void set_move_anim(bool m_fow, bool m_back, bool m_left, bool m_right)
	{
		// Priority is forward, back, left, right; all false leaves the current direction
		// unchanged, because stopping goes through set_stop_anim.
		if (m_fow)
			move_run();
		else if (m_back)
			move_back();
		else if (m_left)
			move_left();
		else if (m_right) move_right();
	}

	[RPC]
	public virtual void crouch_on()
	{
		// The guard makes repeated calls harmless. The capsule scales to 75%: height 2 and center
		// 1 become 1.5 and 0.7.
		if (is_crouch) return;
		is_crouch = true;
		animator.SetBool("is_crouch", true);
		if (collider_comp)
		{
			collider_comp.height = normal_height * 0.75f;
			Vector3 center = collider_comp.center;
			center.y = normal_center * 0.75f - 0.05f;
			collider_comp.center = center;
		}
	}
	
	[RPC]
	public virtual void crouch_off()
	{
		// Restores the standing values captured in Start rather than reversing the scale.
		if (!is_crouch) return;
		is_crouch = false;
		animator.SetBool("is_crouch", false);
		if (collider_comp)
		{
			collider_comp.height = normal_height;
			Vector3 center = collider_comp.center;
			center.y = normal_center;
			collider_comp.center = center;
		}
	}
	
	[RPC]
	public virtual void set_stop_anim() { move_stop(); }
	
	/// <summary>
	/// direction_type codes sent to the animator are 0 stop, 1 forward, 2 back, 3 right and 4 left;
	/// the early return avoids re-sending the same value. In racing mode the animator is untouched
	/// and only racing_direction and target_angle change.
	/// </summary>
	public virtual void move_stop()
	{
		if (is_racing)
		{
			racing_direction = 0;
			target_angle = 0;
		}
		else
		{
			if (direction_type == 0) return;
			direction_type = 0;
			animator.SetInteger("direction_type", 0);
		}
	}
	
	public virtual void move_run()
	{
		if (is_racing)
		{
			racing_direction = 0;
			target_angle = 0;
		}
		else
		{
			if (direction_type == 1) return;
			direction_type = 1;
			animator.SetInteger("direction_type", 1);
		}
	}
	
	public virtual void move_back()
	{
		if (is_racing)
		{
			racing_direction = 0;
			target_angle = 0;
		}
		else
		{
			if (direction_type == 2) return;
			direction_type = 2;
			animator.SetInteger("direction_type", 2);
		}
	}
	
	/// <summary>
	/// While racing, right is racing_direction 2 with roll -max_roll_degree (-20 by default), and
	/// left is 1 with +20.
	/// </summary>
	public virtual void move_right()
	{
		if (is_racing)
		{
			racing_direction = 2;
			target_angle = -max_roll_degree;
		}
		else
		{
			if (direction_type == 3) return;
			direction_type = 3;
			animator.SetInteger("direction_type", 3);
		}
	}
	
	public virtual void move_left()
	{
		if (is_racing)
		{
			racing_direction = 1;
			target_angle = max_roll_degree;
		}
		else
		{
			if (direction_type == 4) return;
			direction_type = 4;
			animator.SetInteger("direction_type", 4);
		}
	}
	
	public virtual void refresh_weapon_skin() { set_weapon_skin(current_weapon); }
	
	public virtual void hide_all_weapons()
	{
		for (int i = 0; i < weapon_objs.Length; i++)
			if (weapon_objs[i] != null) weapon_objs[i].SetActive(false);
	}
	
	/// <summary>
	/// Records the weapon and hides every model. A self mesh stops there, so the first-person view
	/// shows no third-person weapon, yet current_weapon is still updated for later restores.
	/// </summary>
	[RPC]
	public virtual void set_weapon_skin(int weapon_type)
	{
		current_weapon = weapon_type;
		hide_all_weapons();
		if (is_self_mesh) return;
		// An icon id with no ShopItem clears the shoot pose and muzzle flash and sets the audio
		// index to -1, so rpc_shoot stays silent.
		ShopItem q = GameParams.GetWeaponFromIconId(weapon_type);
		if (q != null)
		{
			// A third_skin_index of -1 means the weapon has no third-person model.
			if (q.third_skin_index != -1 && weapon_objs[q.third_skin_index])
				weapon_objs[q.third_skin_index].SetActive(true);
			if (q.muzzle_flash == 1) is_muzzle_flash = true;
			else is_muzzle_flash = false;
			if (q.shoot_pose == 1)
			{
				animator.SetBool("is_shoot", true);
				is_shoot = true;
			}
			else
			{
				animator.SetBool("is_shoot", false);
				is_shoot = false;
			}

			shoot_audio_index = q.shoot_audio_index;
			// The flash is moved to the weapon's own offsets, which needs mflash_transform from
			// Start.
			mflash_transform.localPosition = new Vector3(q.muzzle_flash_pos_x, q.muzzle_flash_pos_y, q.muzzle_flash_pos_z);
		}
		else
		{
			animator.SetBool("is_shoot", false);
			is_shoot = false;
			is_muzzle_flash = false;
			shoot_audio_index = -1;
		}
	}
	
	[RPC]
	public virtual void rpc_shoot()
	{
		// Shot visuals are for remote copies only. Weapons 103 and 118 also raise the melee flag,
		// which Update clears.
		if (is_self_mesh) return;
		if (is_muzzle_flash) mflash_obj.SendMessage("Shoot");
		if (current_weapon == 103 || current_weapon == 118) animator.SetBool("is_attack", true);
		if (shoot_audio_index != -1) play_sound(sound_objs[shoot_audio_index]);
	}

	[RPC]
	public virtual void rpc_reload() { animator.SetBool("is_reload", true); }
	
	public virtual void play_sound(AudioClip p_clip)
	{
		// Both calls share one AudioSource, so a new shot restarts playback with the new clip and
		// cuts off the previous sound.
		audio.clip = p_clip;
		audio.Play();
	}
	
	public virtual void play_ragdoll()
	{
		// is_dead starts the titan fade in Update. The rigidbody, capsule and animator are removed
		// so the child colliders, now enabled, carry the ragdoll.
		is_dead = true;
		var comp = GetComponent("CapsuleCollider");
		Destroy(rigidbody);
		Destroy(comp);
		Destroy(animator);
		foreach(Collider child_collider in GetComponentsInChildren(typeof(Collider))) child_collider.enabled = true;
		gameObject.layer = 29;
	}
	
	public virtual void local_play_ragdoll()
	{
		play_ragdoll();
		// Applies the ragdoll locally and, when connected, repeats it on the other peers through
		// rpc_play_ragdoll.
		if (Network.peerType != NetworkPeerType.Disconnected) GetComponent<NetworkView>().RPC("rpc_play_ragdoll", RPCMode.Others);
	}
	
	[RPC]
	public virtual void rpc_play_ragdoll() { play_ragdoll(); }
	
	[RPC]
	public virtual void rpc_dead(int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5)
	{
		// The living body is hidden rather than destroyed: layer 18, tag dead_player, renderers
		// off, weapon 99, raised 5 units. A separate ragdoll gets the six skin indices.
		// invisible_mesh saves the weapon first, so rpc_respawn restores the one held at death.
		gameObject.layer = 18;
		gameObject.tag = "dead_player";
		invisible_mesh();
		set_weapon_skin(99);
		Debug.Log("rpc dead");
		var dead_prefab = (GameObject) Instantiate(prefab_ragdoll, my_transform.position, my_transform.rotation);
		var c_mesh = (CharaMeshManager) dead_prefab.GetComponent(typeof(CharaMeshManager));
		c_mesh.change_skin(p_skin_0, p_skin_1, p_skin_2, p_skin_3, p_skin_4, p_skin_5);
		my_transform.position += new Vector3(0, 5, 0);
		flexi_mine_controller.reset_other_players();
	}

	public virtual void titan_dead()
	{
		// Like rpc_dead, but sets is_dead to start the fade and explosions, and the ragdoll keeps
		// its default skin.
		Debug.Log("titan dead");
		is_dead = true;
		gameObject.layer = 18;
		gameObject.tag = "dead_player";
		invisible_mesh();
		var ragdoll = (GameObject) Instantiate(prefab_ragdoll, my_transform.position, my_transform.rotation);
	}

	[RPC]
	public virtual void rpc_respawn()
	{
		// Undoes the layer, tag and visibility changes made by rpc_dead.
		gameObject.layer = 16;
		gameObject.tag = "other_player";
		visible_mesh();
		flexi_mine_controller.reset_other_players();
	}
	
	[RPC]
	public virtual void rpc_show_spawn_effect(Vector3 p_pos)
	{
		// The effect is always placed at height 2.2 whatever p_pos.y is; titans are skipped
		// because Start spawns theirs.
		if (!is_titan && titan_spawn_prefab != null)
		{
			Vector3 spawn_pos = p_pos;
			spawn_pos.y = 2.2f;
			Instantiate(titan_spawn_prefab, spawn_pos, Quaternion.identity);
		}
	}
	
	public virtual void just_burn()
	{
		// Only other peers receive the burn effect; this call spawns nothing locally.
		if (Network.peerType != NetworkPeerType.Disconnected) GetComponent<NetworkView>().RPC("rpc_just_burn", RPCMode.Others);
	}
	
	[RPC]
	public virtual void rpc_just_burn()
	{
		// Parenting keeps the effect on the moving player.
		GameObject just_burn_effect = (GameObject) Instantiate(prefab_just_burning, transform.position, Quaternion.identity);
		just_burn_effect.transform.parent = transform;
	}
	
	[RPC]
	public virtual void rpc_just_poison()
	{
		GameObject just_poison_effect = (GameObject) Instantiate(flexi_prefab_manager.SP.enemy_bullets[3], transform.position, Quaternion.identity);
		just_poison_effect.transform.parent = transform;
	}
	
	[RPC]
	public virtual void Damage(int p_damage) { }
	
	[RPC]
	public virtual void rpc_damage(NetworkPlayer p_owner, int p_weapon_id, float p_dmg, float p_x, float p_y, float p_z) { }

	[RPC]
	public virtual void Damage(BulletMes b_mes)
	{
		// Does nothing unless FmStatSharp.is_ff is set. Otherwise it plays the impact and relays
		// the owner, weapon id and first four bullet_params entries to the other peers.
		if (!FmStatSharp.is_ff) return;
		play_titan_impact();
		if (Network.peerType != NetworkPeerType.Disconnected)
			GetComponent<NetworkView>().RPC("rpc_damage", RPCMode.Others, b_mes.owner, b_mes.weapon_id, b_mes.bullet_params[0], b_mes.bullet_params[1], b_mes.bullet_params[2], b_mes.bullet_params[3]);
	}
	
	[RPC]
	public virtual void send_titan_damage(float p_damage)
	{
		play_titan_impact();
		// For example, hp 50 and damage 60 leave -10, which triggers the ragdoll. this_titan_comp
		// is set in Start only for titans.
		this_titan_comp.hp = this_titan_comp.hp - p_damage;
		Debug.Log("send titan damage : " + this_titan_comp.hp);
		if (!(this_titan_comp.hp > 0)) play_ragdoll();
	}
	
	[RPC]
	public virtual void play_titan_impact()
	{
		GameObject impact = null;
		// The impact sits 4 units up on titans, and 1.2 up and 0.5 along world Z on other models.
		if (is_titan)
		{
			if (titan_impact_prefab)
			{
				impact = (GameObject) Instantiate(titan_impact_prefab, transform.position + new Vector3(0, 4, 0), Quaternion.identity);
				impact.transform.parent = transform;
			}
		}
		else
		{
			if (titan_impact_prefab)
			{
				impact = (GameObject) Instantiate(titan_impact_prefab, transform.position + new Vector3(0, 1.2f, 0.5f), Quaternion.identity);
				impact.transform.parent = transform;
			}
		}
	}
	
	public virtual void OnCollisionEnter()
	{
		// is_played_fall limits the landing effect to the first collision.
		if (is_titan && !is_played_fall)
		{
			if (titan_fall_prefab) Instantiate(titan_fall_prefab, transform.position + new Vector3(0f, 0.2f, 0), Quaternion.identity);
			is_played_fall = true;
		}
	}
	
	public virtual void invisible_mesh()
	{
		foreach(SkinnedMeshRenderer skin_renderer in chara_mesh_comps) skin_renderer.enabled = false;
		// The current weapon is saved before switching to 0 so visible_mesh can restore it.
		pre_invisible_weapon = current_weapon;
		set_weapon_skin(0);
	}
	
	public virtual void visible_mesh()
	{
		foreach(SkinnedMeshRenderer skin_renderer in chara_mesh_comps) skin_renderer.enabled = true;
		set_weapon_skin(pre_invisible_weapon);
	}
	
	public virtual void self_mesh_on() { is_self_mesh = true; }
	
	public virtual void self_mesh_off() { is_self_mesh = false; }
	
	public virtual void toggle_collider()
	{
		// An enabled capsule means the titan is free and is boarded with collider_off; a disabled
		// one is left with collider_on.
		if (collider_comp)
			if (!collider_comp.enabled) collider_on();
			else collider_off();
	}
	
	public virtual void collider_off()
	{
		// Local boarding: the titan loses its capsule and rigidbody, is marked ridden, has its
		// arms shrunk, and records the local player's and its own view ids. Its target label and
		// focus are cleared.
		collider_comp.enabled = false;
		Destroy(rigidbody);
		if (is_titan)
		{
			is_ridden = true;
			hide_upper_body();
			rider_network_id = flexi_mine_controller.player_obj.GetComponent<NetworkView>().viewID;
			titan_network_id = GetComponent<NetworkView>().viewID;
			target_comp.TargetName = string.Empty;
			target_comp.SelectCounter = 0;
			target_comp.no_focus();
			target_comp.Redraw(-1);
		}
	}
	
	public virtual void hide_upper_body()
	{
		if (left_hand_obj) left_hand_obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		if (right_hand_obj) right_hand_obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	public virtual void show_upper_body()
	{
		if (left_hand_obj) left_hand_obj.transform.localScale = new Vector3(1f, 1f, 1f);
		if (right_hand_obj) right_hand_obj.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public virtual void collider_on()
	{
		collider_comp.enabled = true;
		// The restored rigidbody weighs 1000 and may rotate only about Y.
		gameObject.AddComponent(typeof(Rigidbody));
		rigidbody.mass = 1000;
		rigidbody.angularDrag = 0.5f;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		neutral_titan();
		if (is_titan)
		{
			is_ridden = false;
			show_upper_body();
			// Restores the free-titan target label and focus.
			target_comp.TargetName = "ARMOR";
			target_comp.SelectCounter = 0;
			target_comp.set_focus();
			target_comp.Redraw(-1);
		}
	}
	
	[RPC]
	public virtual void request_get_into_titan(NetworkPlayer p_np, NetworkViewID t_nid)
	{
		// Server-side check: finds the tagged titan with the given view id and, if it is neither
		// ridden nor reserved, replies to the requesting player alone. The loop stops at the first
		// match whether or not the titan was free.
		var titans = GameObject.FindGameObjectsWithTag("titan");
		foreach(GameObject titan in titans)
			if (titan.GetComponent<NetworkView>().viewID == t_nid)
		{
			PlayerMeshController pmc = (PlayerMeshController) titan.GetComponent(typeof(PlayerMeshController));
			if (!pmc.is_ridden && !pmc.is_reserved)
		    {
		        is_reserved = true;
		        GetComponent<NetworkView>().RPC("reply_get_into_titan", p_np, t_nid);
		    }
		    break;
		}
	}
	
	[RPC]
	public virtual void reply_get_into_titan(NetworkViewID t_nid)
	{
	}
	
	[RPC]
	public virtual void rpc_get_into_titan(NetworkViewID p_id)
	{
		Debug.Log("rpc_get_into_titan called");
		// Runs on the rider. It hides the rider, marks the titan ridden and copies the target
		// name.
		gameObject.layer = 18;
		gameObject.tag = "dead_player";
		foreach(SkinnedMeshRenderer skin_renderer in chara_mesh_comps) skin_renderer.enabled = false;
		var titans = GameObject.FindGameObjectsWithTag("titan");
		foreach(GameObject titan in titans)
			if (titan.GetComponent<NetworkView>().viewID == p_id)
		{
			titan.tag = "other_player";
			PlayerMeshController p = (PlayerMeshController) titan.GetComponent(typeof(PlayerMeshController));
		    p.is_ridden = true;
			p.titan_network_id = titan.GetComponent<NetworkView>().viewID;
			p.rider_network_id = GetComponent<NetworkView>().viewID;
			p.target_comp.TargetName = target_comp.TargetName;
			p.target_comp.SelectCounter = 0;
			p.target_comp.Redraw(-1);
			// The ids are recorded before the swap. The titan then takes the rider's viewID and
			// the rider takes p_id, so later messages for the rider's id reach the titan.
			titan.GetComponent<NetworkView>().viewID = GetComponent<NetworkView>().viewID;
			GetComponent<NetworkView>().viewID = p_id;
			titan.SendMessage("stand_titan", SendMessageOptions.DontRequireReceiver);
			// The rider is parented at the titan's origin with unit scale.
			transform.parent = titan.transform;
			transform.localPosition = new Vector3(0, 0, 0);
			transform.localScale = new Vector3(1, 1, 1);
			break;
		}

		flexi_mine_controller.reset_other_players();
		set_weapon_skin(99);
	}
	
	public virtual void stand_titan()
	{
		// dont_start_crouch stops a later Start from crouching the titan again; the collider is
		// not resized here.
		dont_start_crouch = true;
		is_crouch = false;
		animator.SetBool("is_crouch", false);
	}
	
	[RPC]
	public virtual void rpc_get_off_titan(NetworkViewID p_id)
	{
		// Runs on the titan. It finds the rider among dead_player objects by p_id, swaps the
		// viewIDs back, shows and unparents the rider, then returns the titan to its crouch.
		gameObject.tag = "titan";
		is_ridden = false;
		is_reserved = false;
		set_stop_anim();
		target_comp.TargetName = "ARMOR";
		target_comp.SelectCounter = 0;
		target_comp.Redraw(-1);
		var dead = GameObject.FindGameObjectsWithTag("dead_player");
		foreach(GameObject rider in dead)
			if (rider.GetComponent<NetworkView>().viewID == p_id)
		{
			rider.layer = 16;
			rider.tag = "other_player";
			PlayerMeshController p = (PlayerMeshController) rider.GetComponent(typeof(PlayerMeshController));
			foreach(SkinnedMeshRenderer skin_renderer in p.chara_mesh_comps) skin_renderer.enabled = true;
			flexi_mine_controller.reset_other_players();
			rider.GetComponent<NetworkView>().viewID = GetComponent<NetworkView>().viewID;
			GetComponent<NetworkView>().viewID = p_id;
			rider.transform.parent = null;
			rider.transform.localScale = new Vector3(1, 1, 1);
			break;
		}

		neutral_titan();
	}
	
	[RPC]
	public virtual void change_skin(int[] p_skin_ind) { chara_skin_comp.change_skin(p_skin_ind); }

	[RPC]
	public virtual void rpc_change_skin(int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5)
	{
		chara_skin_comp.change_skin(p_skin_0, p_skin_1, p_skin_2, p_skin_3, p_skin_4, p_skin_5);
	}
	
	public virtual void set_player_color(int p_color_index)
	{
		if (circle_obj != null) Destroy(circle_obj);
		// Needs at least 4 prefabs, and p_color_index is used directly, so it must be within the
		// array. Any previous circle is destroyed first.
		if (player_circles.Length >= 4)
		{
			circle_obj = (GameObject) Instantiate(player_circles[p_color_index], transform.position, Quaternion.identity);
			circle_obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			circle_obj.transform.parent = transform;
		}
	}

	[RPC]
	public virtual void set_shield()
	{
		// Allows at most one shield. After remove_shield destroys it, Unity's null comparison lets
		// a new one be created.
		if (shield_obj != null) return;
		if (prefab_shield)
		{
			shield_obj = (GameObject) Instantiate(prefab_shield, transform.position, Quaternion.identity);
			shield_obj.transform.localScale = new Vector3(0.65f, 0.9f, 0.65f);
			shield_obj.transform.parent = transform;
		}
	}
	
	[RPC]
	public virtual void remove_shield()
	{
		if (shield_obj) Destroy(shield_obj);
	}

	[RPC]
	public virtual void play_dash_effect()
	{
		if (prefab_dash_effect)
		{
			var dash_eff = (GameObject) Instantiate(prefab_dash_effect, transform.position, transform.rotation);
			dash_eff.transform.parent = transform;
		}
	}
	
	[RPC]
	public virtual void play_warp_effect()
	{
		if (prefab_warp_effect)
		{
			var warp_eff = (GameObject) Instantiate(prefab_warp_effect, transform.position, transform.rotation);
			warp_eff.transform.parent = transform;
		}
	}

	public virtual void Main()
	{
	}
	
	public PlayerMeshController()
	{
		// Defaults: weapon 1, 10-second fade, 20-degree roll and 0.4 s between explosions. Public
		// fields may be overridden by serialized Inspector values.
		current_weapon = 1;
		time_to_fade = 10;
		max_roll_degree = 20f;
		roll_speed = 40f;
		exp_eff_interval = 0.4f;
	}
	
	public Animator animator;

	public AnimatorStateInfo baseCurrentState;

	public AnimatorStateInfo baseNextState;

	public AnimatorStateInfo otherMovesCurrentState;

	public GameObject rib_obj;

	public GameObject right_hand_obj;

	public GameObject left_hand_obj;

	public GameObject mesh_obj;

	private bool is_shoot;

	private bool is_crouch;

	private int weapon_type;

	private int direction_type;

	/// <summary>
	/// Weapon icon id looked up through GameParams; 0 while hidden and 99 after death or boarding.
	/// </summary>
	public int current_weapon;

	private int pre_invisible_weapon;

	public bool is_self_mesh;

	public bool is_titan;

	public bool is_ridden;

	public TitanController this_titan_comp;

	/// <summary>
	/// Seconds left before a dead titan is destroyed.
	/// </summary>
	private float time_to_fade;

	private bool is_dead;

	public GameObject titan_impact_prefab;

	public GameObject titan_spawn_prefab;

	public GameObject titan_fall_prefab;

	public bool is_racing;

	private int racing_direction;

	public float max_roll_degree;

	public float roll_speed;

	private float target_angle;

	public GameObject[] weapon_objs;

	private bool is_muzzle_flash;

	private int shoot_audio_index;

	private int weapon_model_index;

	public GameObject prefab_shield;

	private GameObject shield_obj;

	private float shield_time;

	public GameObject prefab_dash_effect;

	public GameObject prefab_warp_effect;

	public GameObject player_obj;

	public GameObject player_camera_obj;

	public GameObject mflash_obj;

	public AudioClip[] sound_objs;

	public GameObject prefab_ragdoll;

	public GameObject prefab_just_burning;

	private CapsuleCollider collider_comp;

	private float normal_height;

	private float normal_center;

	private Target target_comp;

	/// <summary>
	/// SkinnedMeshRenderers gathered in Start; it stays null until Start runs.
	/// </summary>
	private Component[] chara_mesh_comps;

	private Transform my_transform;

	private Transform mflash_transform;

	public bool is_third;

	[NonSerialized]
	public static PlayerMeshController SP;

	/// <summary>
	/// Pitch received through set_position or set_axis, used only to tilt the rib bone.
	/// </summary>
	private float camera_axis;

	private CharaMeshManager chara_skin_comp;

	public bool is_shop_model;

	/// <summary>
	/// Time of the last set_position on a dedicated server, checked by Update.
	/// </summary>
	private float last_move_time;

	private float pre_car_angle;

	private float exp_eff_time;

	private float exp_eff_interval;

	public GameObject exp_prefab;

	private bool is_played_fall;

	/// <summary>
	/// Filled on boarding from view ids taken before the swap.
	/// </summary>
	public NetworkViewID rider_network_id;

	public NetworkViewID titan_network_id;

	private bool is_reserved;

	/// <summary>
	/// Set by stand_titan so Start skips the initial crouch.
	/// </summary>
	private bool dont_start_crouch;

	public GameObject[] player_circles;

	public GameObject circle_obj;
}
