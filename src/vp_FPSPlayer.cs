/*
 * Runs the local first-person player: it reads input each frame, drives the vp_FPSController and
 * the weapon held by the vp_FPSCamera, and mirrors crouch, fire, reload, skin, position, shield
 * and death to other peers through RPCs when networked. Awake finds the shared scene objects by
 * name, and Start fills the available-weapon list and selects a first weapon; the other methods
 * rely on both having run. Update handles movement, zoom, reload and spread, and LateUpdate then
 * handles firing and boarding, so those two see the state set earlier in the same frame. Health,
 * armor, the shield timer and the riding state work together: while riding, incoming damage goes
 * to the ridden TitanController's hp instead of m_Health. Destroying the titan drops the player
 * off and passes a 100-point hit on to the player.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guarantees the vp_FPSController that Awake fetches with GetComponent on this same object.
/// </summary>
[RequireComponent(typeof(vp_FPSController))]
public class vp_FPSPlayer : MonoBehaviour
{

	// member variables (public)
	public vp_FPSCamera Camera = null;				// handles rendering and transformation of the player's head
	public GameObject top_camera_obj;

	
	// handles the kinematics and physical world interaction
	public vp_FPSController Controller = null;		
	
	// member variables (protected)
	protected bool m_LockCursor = true;	// use the 'LockCursor' setter function to set this
	/// <summary>
	/// Weapon IDs are 1-based indexes into Camera.Weapons, so ID n is Weapons[n - 1]; membership is
	/// checked by GameObject reference.
	/// </summary>
	protected System.Collections.Generic.List<GameObject> m_AvailableWeapons = new System.Collections.Generic.List<GameObject>();	// list of available weapons (read-only, use 'SetWeaponAvailable')
	/// <summary>
	/// Holds the single pending delayed call from ReenableWeaponStatesIn, so a newer call or Reload
	/// can cancel it before it fires.
	/// </summary>
	protected vp_Timer m_ReenableWeaponStatesTimer = null;
	/// <summary>
	/// Reload cancels and replaces this timer on each call, so at most one is pending.
	/// </summary>
	protected vp_Timer m_DoneReloadingTimer = null;
	

	/// <summary>
	/// Kept within 0..100: Cure clamps to that range, the damage paths floor at 0 and respawn
	/// resets it to 100; gauges receive m_Health / 100.
	/// </summary>
	public float m_Health;
	public GameObject hand_weapons_obj;
	/// <summary>
	/// Set by StartReload and cleared only by reload_anim_done; while true, InputFire does nothing
	/// and InputReload calls Reload every frame.
	/// </summary>
	public bool is_reload;
	/// <summary>
	/// True when the trigger is pulled on an empty magazine; false once a pull finds ammo.
	/// </summary>
	public bool is_dry;
	/// <summary>
	/// Set with is_reload for the reload animation; cleared whenever a shot is attempted.
	/// </summary>
	public bool is_reloading;
	public GameObject hand_camera_obj;

	public GameObject dynamic_cross_obj;

	/// <summary>
	/// zoom_pos, zoom_fov and can_zoom are loaded from the shop item in SetWeaponMesh; a can_zoom
	/// of 0 stops show_sniper_scope and hide_sniper_scope before any view change.
	/// </summary>
	public Vector3 zoom_pos;
	public float zoom_fov = 60f;
	public int can_zoom;
	private GameObject sniper_scope_obj;
	private GameObject c_hair_obj;

	public GameObject game_controller_obj;

	public AudioClip damage_sound;
	public AudioClip no_damage_sound;
	public AudioClip titan_damage_sound;
	public AudioClip death_sound;
	public AudioClip ammo_sound;
	public AudioClip item_sound;
	public AudioClip dash_sound;
	
	public GameObject player_health_label_obj;
	public UILabel player_health_label_comp;

	public GameObject titan_health_label_obj;
	public UILabel titan_health_label_comp;
	
	public GameObject titan_health_gauge_obj;

	public GameObject prefab_ragdoll;

	public GameObject prefab_just_burning;


	public bool is_pause;
	

	// network
	private float next_rpc_time;


	public GameObject self_mesh_obj;
	public GameObject self_mesh_mesh;
	private Vector3 self_mesh_local_pos;
	/// <summary>
	/// Holds the player's own body while self_mesh_obj points at a type-1 titan, so get_off_titan
	/// can put it back.
	/// </summary>
	private GameObject invisible_self_mesh;

	// titan riding system
	public bool is_riding_titan;
	/// <summary>
	/// Set only by set_selected_titan when empty; it is the titan that boarding acts on, and it is
	/// kept after getting off.
	/// </summary>
	public GameObject selected_titan_obj;
	public TitanController titan_comp;
	/// <summary>
	/// 0 on foot, otherwise the titan_type that was boarded; InputFire does nothing while it is 2.
	/// </summary>
	public int riding_titan_type;
	
	public GameObject player_health_obj;
	public GameObject titan_ride_button_obj;

	public bool is_ready_go;
	/// <summary>
	/// While true, InputWalk calls MoveBack every frame as if Back were held; start_brake and
	/// end_brake toggle it.
	/// </summary>
	private bool is_braking;

	// armor defence based on skill tree
	private int armor_defence;

	// fall death in local
	private bool is_local_fall_death;

	// count of respawn
	private int respawn_counter;


	/// <summary>
	/// Seconds the boarding press has been held; reaching 3 completes the hold.
	/// </summary>
	private float riding_titan_counter;
	private bool is_riding_process;
	/// <summary>
	/// One-frame latch set by button_titan; InputRindingTitan compares it with the previous frame's
	/// value to find press and release edges, then clears it, so the UI must call button_titan on
	/// every frame that the button is held.
	/// </summary>
	private bool is_pushing_titan_button;
	private bool pre_pushing_titan_button;
	/// <summary>
	/// Seconds spent riding; the on-screen button can only dismount once this reaches 3.
	/// </summary>
	private float riding_titan_time;


	// gui related
	public bool is_crouch;
	/// <summary>
	/// While true, end_crouch does nothing, so the player stays crouched under an obstacle.
	/// </summary>
	public bool is_up_block;
	/// <summary>
	/// Set by start_fire from an on-screen button and handled exactly like holding the Shoot
	/// binding.
	/// </summary>
	public bool is_fire;
	public bool is_not_fire;
	public bool is_release = true;		// button released

	/// <summary>
	/// Set by end_fire; the next InputFire runs its trigger-release path and clears it.
	/// </summary>
	public bool is_end_fire;

	private bool is_zoom;

	public Vector3 init_pos;

	/// <summary>
	/// Timestamp used by button_zoom to ignore toggles closer than 0.2 s.
	/// </summary>
	private float last_button_zoom_time;

	/// <summary>
	/// Remembered from the last death so respawn can reset the fall speed after a fall death.
	/// </summary>
	private bool is_fall_death;

	/// <summary>
	/// Throttle timestamps: wall damage and cure zones act at most once every 0.2 s.
	/// </summary>
	private float last_wall_damage_time;
	private float last_cure_time;

	private int pre_ride_weapon;

	/// <summary>
	/// Prefabs indexed by color; set_player_color only instantiates when the array has at least 4
	/// entries.
	/// </summary>
	public GameObject[] player_circles;
	public GameObject circle_obj;



	/// <summary>
	/// Seconds of shield left; any positive value makes every damage, burn and poison entry return
	/// early, and check_shield counts it down.
	/// </summary>
	public float shield_time;
	/// <summary>
	/// Extra spread from firing: increase_accuracy adds to it up to 7, and update_accuracy decays
	/// it each frame.
	/// </summary>
	public float shoot_accuracy;





	/// <summary>
	/// The setter applies the lock at once; Update also reapplies the field every frame.
	/// </summary>
	public bool LockCursor { get { return m_LockCursor; } set { m_LockCursor = value; Screen.lockCursor = value; } }


	// returns a reference to the current weapon
	public vp_FPSWeapon CurrentWeapon
	{
		get
		{
			// All four of these properties forward to the vp_FPSCamera found among the children in
			// Awake, which owns the weapon list and the current selection.
			return Camera.CurrentWeapon;
		}
	}


	// returns current weapon ID
	public int CurrentWeaponID
	{
		get
		{
			return Camera.CurrentWeaponID;
		}
	}
	
	
	// returns a reference to current weapon's shooter
	public vp_FPSShooter CurrentShooter
	{
		get
		{
			return Camera.CurrentShooter;
		}
	}
	
	
	// returns number of weapons available in weapon list
	public int WeaponCount
	{
		get
		{
			return Camera.Weapons.Count;
		}
	}
	
	/// <summary>
	/// unlock_cursor and lock_cursor change only the field; the next Update copies it to
	/// Screen.lockCursor.
	/// </summary>
	void unlock_cursor()
	{
		m_LockCursor = false;
	}

	void lock_cursor()
	{
		m_LockCursor = true;
	}

	void Awake()
	{
		m_Health = 100;
		// GameObject.Find only returns active objects, so each named scene object looked up here
		// must exist and be active when the player awakes.
		player_health_label_obj = GameObject.Find("health_label");
		player_health_label_comp = (UILabel)player_health_label_obj.GetComponent(typeof(UILabel));

		titan_health_gauge_obj = GameObject.Find ("titan_health");
		// The gauge label is set again by get_into_titan to match the type of titan boarded.
		titan_health_gauge_obj.SendMessage ("set_player_name", "ARMOR", SendMessageOptions.DontRequireReceiver);

		game_controller_obj = GameObject.Find ("GameController");
		hand_weapons_obj = GameObject.Find ("hand_weapons");

		hand_camera_obj = GameObject.Find ("HUDCAMERA_zombie");	// for invisible of the hud camera


		self_mesh_obj = GameObject.Find ("SelfMesh");
		self_mesh_local_pos = self_mesh_obj.transform.localPosition;


		is_pause = false;

		// Camera is searched among the children, while Controller must be on this object.
		Camera = gameObject.GetComponentInChildren<vp_FPSCamera>();
		Controller = gameObject.GetComponent<vp_FPSController>();

		sniper_scope_obj = GameObject.Find("sniper_scope");
		c_hair_obj = GameObject.Find ("SlicedSprite (crosshair)");



		// name
		Target t = GetComponent<Target> ();
		// The stored name defaults to "Player" and is cut to 10 characters; a 14-character name
		// keeps its first 10.
		string name_str = DataController.road_string ("PlayerName", "Player");
		if (name_str.Length > 10) {
			name_str = name_str.Substring (0, 10);		
		}
		t.TargetName = name_str;


		is_ready_go = false;

		is_braking = false;		// for acceleration system

		last_wall_damage_time = 0.0f;

		last_cure_time = 0.0f;

		// Subtracted from each armor-affected hit in rpc_damage and simple_Damage.
		armor_defence = GameParams.GetArmorDefence ();
		// armor setting based upon skil tree.

		is_local_fall_death = false;

		riding_titan_type = 0;
	}
	
	void Start()
	{
		if (FmStatSharp.is_dedicated) {
			// A dedicated host hides its own body mesh.
			self_mesh_mesh.SetActive (false);
		}

		// The titan gauge and ride button stay hidden until get_into_titan or set_selected_titan
		// shows them.
		titan_health_gauge_obj.SetActive (false);
		titan_ride_button_obj.SetActive (false);

		// The skin is applied locally and sent with OthersBuffered, so peers that join later also
		// receive it; player_skin_ind needs at least six entries.
		self_mesh_obj.SendMessage ("change_skin", FmStatSharp.player_skin_ind, SendMessageOptions.DontRequireReceiver);
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("rpc_change_skin", RPCMode.OthersBuffered, FmStatSharp.player_skin_ind[0], FmStatSharp.player_skin_ind[1]
			                , FmStatSharp.player_skin_ind[2], FmStatSharp.player_skin_ind[3]
			                , FmStatSharp.player_skin_ind[4], FmStatSharp.player_skin_ind[5]);
		}


		is_fire = false;

		// Every weapon starts available.
		foreach(GameObject wpn in Camera.Weapons)
		{
			m_AvailableWeapons.Add(wpn);
		}

	
		
		// Selects weapon ID 3 whenever any weapon exists, going directly through the camera and so
		// skipping the WeaponAvailable check and the state re-enable timer of SetWeapon.
		if(WeaponCount > 0)
			Camera.SetWeapon(3);
		
	}
	
	
	void Update()
	{

		// always ensure cursor lock state
		Screen.lockCursor = LockCursor;
		

		// With time stopped or the player frozen, the whole frame is skipped, including the shield
		// countdown, the health label and position sync.
		if (Time.timeScale == 0.0f || FmStatSharp.is_player_no_move) {
			return;
		}
		
		check_shield ();
		
		// A paused or dead player gets no movement, zoom, reload or spread updates.
		if (!is_pause && m_Health > 0) {		// player is not died.
			//player inputs (just as in vp_FPSInput)
			InputWalk ();
			InputJump ();
			InputCrouch ();
			InputZoom ();
			InputReload ();
			InputSetWeapon ();
			
			// fire accuracy
			update_accuracy ();		// automatically increase and decrease fire accuracy.
			
		}
		

		player_health_label_comp.text = m_Health.ToString ();


		// When you connect
		// add the parameters of the player
		if (Network.peerType != NetworkPeerType.Disconnected && !FmStatSharp.is_dedicated) {
			// next_rpc_time adds up frame times, and a position RPC goes out once it reaches
			// 0.0303 s, which is about 33 sends per second. At 60 fps two frames of 0.0167 s reach
			// 0.0333, so a send happens about every other frame. Resetting to 0 discards the
			// overshoot. A dedicated host never sends.
			next_rpc_time = next_rpc_time + Time.deltaTime;
			if (next_rpc_time >= 0.0303f) {
				// Sends body position, body yaw and camera pitch.
				networkView.RPC ("set_position", RPCMode.Others, gameObject.transform.position, gameObject.transform.eulerAngles.y, Camera.transform.eulerAngles.x);
				next_rpc_time = 0.0f;
			}
		}
		
		// Pitch is pushed to the own body mesh every frame, even while paused or dead.
		self_mesh_obj.SendMessage ("set_axis", Camera.transform.eulerAngles.x, SendMessageOptions.DontRequireReceiver);
		

	}

	void set_yaw(float p_yaw) {
		Camera.SetYaw (p_yaw);
	}

	
	/// <summary>
	/// Firing and boarding run here, after Update has handled this frame's reload, zoom and crouch.
	/// </summary>
	void LateUpdate()
	{
		if (!is_pause && m_Health > 0) {		// player is not died.
		
			// button click
			InputFire ();

			// input to acquire or release control of titan.
			InputRindingTitan ();

		}

		
	}

	// self device => other devices.
	[RPC]
	public void change_skin(int[] p_skin_ind) {

	}
	
	[RPC]
	public void set_position(Vector3 pos, float a_y, float a_x) {

	}

	/// <summary>
	/// is_pause stops input in Update and LateUpdate, but the health label and network sync keep
	/// running.
	/// </summary>
	public void pause_player()
	{
		is_pause = true;
	}

	public void pause_off_player()
	{
		is_pause = false;
	}


	public void button_titan()
	{
		// Latches the press for one frame, and only when a titan is selected; InputRindingTitan
		// consumes it.
		if (selected_titan_obj != null) {
			is_pushing_titan_button = true;
		}
		// clicking handle the whole perform of the acquire of control. long pressing handle the progress circle display.

	}

	public void button_titan2()
	{
		// An immediate toggle with no 3-second hold, ignored while the item slots are displayed.
		if (FmStatSharp.is_item_slots_disp) {		// if shop inventory, it does not work.
			return;
		}

		if (is_riding_titan) {
			get_off_titan ();
		} else {
			get_into_titan ();
		}
	}


	protected void InputRindingTitan() {
		// V boards at once and B dismounts at once; V also calls MoveUp in InputWalk.
		if (Input.GetKeyDown (KeyCode.V)) {			// riding desicion
			get_into_titan();
		}

		if (Input.GetKeyDown (KeyCode.B)) {			// finish riding
			get_off_titan();
		}
			
		// if rinding on titan, timer on
		if (is_riding_titan) {
			riding_titan_time += Time.deltaTime;
		}
		

		if (is_riding_process) {			// try to rind on titan or get off
			riding_titan_counter = riding_titan_counter + Time.deltaTime;
			// The counter is not reset here, so after 3 s this branch runs every frame until
			// terminate_riding_process. Server and offline players board locally, and
			// get_into_titan returns at once if already riding. A client instead sends
			// request_get_into_titan every frame, and the server's answer arrives at
			// reply_get_into_titan.
			if (riding_titan_counter >= 3.0f) {
				if (Network.isServer) {
					get_into_titan();
				} else if (Network.peerType == NetworkPeerType.Disconnected) {
					get_into_titan();
				} else if (selected_titan_obj != null) {
					// send the message from client(player) to server.
					networkView.RPC ("request_get_into_titan", RPCMode.Server, Network.player, selected_titan_obj.networkView.viewID);
				}
				
			}
		}

		// Press edge, from the F key or from the latch turning on. While riding, F dismounts at
		// once, but the button only does so after 3 s of riding. On foot the hold starts even with
		// no titan selected; the progress circle is only shown when one is.
		if( Input.GetKeyDown(KeyCode.F) || (!pre_pushing_titan_button && is_pushing_titan_button)) {	
			if (is_riding_titan) {
				if (is_pushing_titan_button) {
					if (riding_titan_time >= 3.0f) {			// during rinding on titan,
						get_off_titan ();
					}
				} else {
					get_off_titan ();
				}
			} else {
				if (selected_titan_obj != null) {
					game_controller_obj.SendMessage ("show_progress_circle");
				}
			
				is_riding_process = true;
			}
		}

		// Release edge ends the hold. On desktop the hold also ends whenever F is not held, so the
		// button latch alone cannot complete it there.
		if( Input.GetKeyUp(KeyCode.F) || (pre_pushing_titan_button && !is_pushing_titan_button)) {
			terminate_riding_process ();
		} else if (is_riding_process) {
			// I make pressing a screen to indicating the progress circle instead of F key
			if (!FmStatSharp.isMobile && !Input.GetKey(KeyCode.F)) {
				terminate_riding_process();
			}
		}

		// Remember this frame's latch for edge detection, then clear it so it must be set again
		// next frame.
		pre_pushing_titan_button = is_pushing_titan_button;
		is_pushing_titan_button = false;
		
	}


	[RPC]
	public void request_get_into_titan(NetworkPlayer p_np, NetworkViewID t_nid) {
		
	}


	protected void terminate_riding_process() {
		// The circle is only hidden if a hold was running, but the counter is reset either way.
		if (is_riding_process) {
			game_controller_obj.SendMessage("hide_progress_circle");
		}

		is_riding_process = false;
		riding_titan_counter = 0.0f;
	}

	public void ready_go() {
		is_ready_go = true;
		
	}
	
	
	
	// moving function
	protected void InputWalk()
	{
		// Named bindings go through cInput; V and Q are read as raw keys.
		if (cInput.GetKey("Forward"))
			Controller.MoveForward();
			
		if (cInput.GetKey("Back") || is_braking)
			Controller.MoveBack();
			
		if (cInput.GetKey("Left"))
			Controller.MoveLeft();
			
		if (cInput.GetKey("Right"))
			Controller.MoveRight();

		if (Input.GetKey(KeyCode.V))
			Controller.MoveUp();
		if (Input.GetKey(KeyCode.Q))
			Controller.MoveDown();
	}


	public void start_brake() {
		Debug.Log ("break");
		is_braking = true;
	}

	public void end_brake() {
		Debug.Log ("break off");
		is_braking = false;
	}


	protected void InputRun()
	{
		// Shift press turns Zoom off and Run on through SetState; release turns Run off.
		if (Input.GetKeyDown(KeyCode.LeftShift))
		{
			SetState("Zoom", false);
			SetState("Run", true);
		}
		if (Input.GetKeyUp(KeyCode.LeftShift))
		{
			SetState("Run", false);
		}
	
	}
	
	protected void InputJump()
	{
		if (cInput.GetKeyDown("Jump"))
			Controller.Jump();
	}

	
	protected void InputCrouch()
	{
		if (cInput.GetKeyDown("Crouch")) {
			start_crouch();
		}
		// The else branch also ends a crouch begun by start_crouch from outside, on the next
		// frame, unless the Crouch binding is held; while is_up_block keeps it crouched, this
		// retries every frame.
		if (cInput.GetKeyUp("Crouch")) {
			end_crouch();
		} else if (is_crouch && !cInput.GetKey("Crouch")) {		// control the position of crouching of mouse button or keyboard button "c".
			end_crouch();
		}
		
		// Compact mirrors is_crouch every frame, so any change to is_crouch reaches the controller
		// here.
		if (is_crouch) {
			Controller.Compact = true;
		} else {
			Controller.Compact = false;
		}
	}

	public void start_crouch() {

		// Changes the local state and body, then tells the peers.
		SetState("Crouch", true);
		
		is_crouch = true;
		
		self_mesh_obj.SendMessage ("crouch_on");
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC("crouch_on", RPCMode.Others);
		}
	}

	public void end_crouch() {
		
		// Does nothing while blocked overhead; InputCrouch calls it again each frame until it
		// succeeds.
		if (!is_up_block) {		// in above of player head thers is no block
			SetState("Crouch", false);
			is_crouch = false;
			
			self_mesh_obj.SendMessage ("crouch_off");
			if (Network.peerType != NetworkPeerType.Disconnected) {
				networkView.RPC("crouch_off", RPCMode.Others);
			}
		}
	}

	[RPC]
	public void crouch_on() {

	}


	[RPC]
	public void crouch_off() {
		
	}
	
	protected void InputFire()
	{


		// No firing during a reload, on a dedicated host or while driving a type-2 titan.
		if (is_reload || FmStatSharp.is_dedicated || riding_titan_type == 2) {		// command from server have no firing.
			return;
		}

		if(cInput.GetKey("Shoot") || is_fire)
		{
			// check empty ammo
			if (CurrentShooter.AmmoCount < 1) {			// at least, there is no bullet in the gun

				if (CurrentShooter.stock_ammo_count > 0 && is_release) {
					StartReload ();
					if (is_reload) {
						if (CurrentShooter != null) {
							Reload (CurrentShooter.AmmoMaxCount);

							if (Network.peerType != NetworkPeerType.Disconnected) {
								networkView.RPC ("rpc_reload", RPCMode.Others);
							}
							self_mesh_obj.SendMessage ("rpc_reload");
						}

						return;
					} else {
						is_dry = true;
					}

					is_dry = true;
					
				} else {							// stock of bullet is nothing. though you press r key or this ingame reload button.
					is_dry = true;
				}
				
				is_dry = true;
				
			} else {
				is_dry = false;
			}
			
			// Crouch and Run weapon states are switched off before firing; the release path
			// restores them 0.5 s later through ReenableWeaponStatesIn.
			if (CurrentWeapon != null) {
				if (CurrentWeapon.StateEnabled ("Crouch")) {
					CurrentWeapon.SetState ("Crouch", false);
				}
				if (CurrentWeapon.StateEnabled ("Run")) {
					CurrentWeapon.SetState ("Run", false);
				}
                // weapon fire!
				if (CurrentShooter != null && LockCursor) {
					// A shot is only attempted while the cursor is locked.
					is_reloading = false;


					// Peers are told of a shot only when the magazine has ammo and the fire
					// cooldown has passed, so presses during cooldown are not broadcast.
					if (Network.peerType != NetworkPeerType.Disconnected && CurrentShooter.m_AmmoCount > 0 && Time.time >= CurrentShooter.m_NextAllowedFireTime) {

						networkView.RPC("rpc_shoot", RPCMode.Others);
					}

					CurrentShooter.Fire ();
				}
			}
			// Stays false until release, which stops an automatic reload from retriggering while
			// the trigger is held.
			is_release = false;	// fire trigger lock.
		}

		if(cInput.GetKeyUp("Shoot") || is_end_fire)
		{

			is_release = true;	// trigger lock off.
			is_end_fire = false;


			ReenableWeaponStatesIn(0.5f);

			// if no bullet in the gun, kill cooldown time.
			if (CurrentShooter != null && CurrentShooter.AmmoCount == 0) {
				// Clearing the cooldown on an empty magazine lets the next press reach the
				// automatic reload at once.
				CurrentShooter.NextAllowedFireTime = Time.time;
			}

		}

	}

	[RPC]
	public void rpc_shoot() {

	}


	[RPC]
	public void rpc_reload() {

	}


	public void start_fire () {

		is_fire = true;

	}

	public void end_fire() {

		// Button release: does the same cleanup as key release, then sets is_end_fire so InputFire
		// runs its release path too, which restarts the 0.5 s timer.
		if (is_fire) {
			// if no bullet in the gun, kill cooldown time.

			ReenableWeaponStatesIn(0.5f);

			if (CurrentShooter != null && CurrentShooter.AmmoCount == 0) {
				CurrentShooter.NextAllowedFireTime = Time.time;
			}

		}

		is_fire = false;
		is_end_fire = true;

	}
	
	protected void InputZoom()
	{
		// On desktop, zoom follows the held Zoom binding; mobile uses button_zoom.
		if (!(FmStatSharp.isMobile)) {
			if(cInput.GetKeyDown("Zoom"))
			{
				zoom_in ();
			}
		
			// deactivation zoom mode
			if(cInput.GetKeyUp("Zoom"))
			{
				zoom_out ();
			}
		}

		
		// special case
		// reload during firing => aiming off, enemy can see player's weapon don't aimed at enemy.
		if (CurrentShooter != null && Time.time < CurrentShooter.m_NextAllowedFireTime) {		// reload or cooldown
			// While the shooter is on cooldown or reloading, a sniper zoom is dropped at once.
			if (CurrentShooter.is_sniper && is_zoom) {
				SetState ("Zoom", false);

				hide_sniper_scope ();
				is_zoom = false;
			}

			return;
		}

	}


	public void button_zoom()
	{
		Debug.Log ("button zoom");
		// 0.2 s debounce: presses at 1.00 s and 1.15 s toggle once, and a press at 1.25 s toggles
		// back.
		if (Time.time - last_button_zoom_time >= 0.2f) {
			if (is_zoom) {
				zoom_out();
			} else {
				zoom_in ();
			}

			last_button_zoom_time = Time.time;	// prevent from oscilation of incoming and outgoind zoom mode during transition state where pressing state continues.
		}

	}



	public void zoom_in() {
		// Showing only on the off-to-on transition keeps sensitivity from being halved twice by
		// repeated calls.
		if (!is_zoom) {
			show_sniper_scope();
		}
		is_zoom = true;

	}

	public void zoom_out() {
		// Mirrors zoom_in, so each halving in show_sniper_scope is paired with one doubling in
		// hide_sniper_scope.
		if (is_zoom) {					// prevent from oscilation.
			hide_sniper_scope ();
		}

		is_zoom = false;
		// restore procedure
		ReenableWeaponStatesIn (0.5f);
	}
	
	public void show_sniper_scope() {
		// Sensitivity and acceleration are halved before the can_zoom check, so this happens even
		// on weapons that cannot zoom. hide_sniper_scope doubles them back, for example 4 becomes
		// 2 and then 4 again.
		Camera.game_sensi /= 2;						//Minus game sensitivity
		Controller.MotorAcceleration /= 2;			//Minus Acceleration rate

		if (can_zoom == 0) {			// zoom is disable
			return;
		}



		// A sniper shows the scope overlay, hides the weapon camera and divides the base field of
		// view by 3, so 60 becomes 20. Other weapons move the weapon model to zoom_pos and use
		// zoom_fov.
		if (CurrentShooter.is_sniper) {
			sniper_scope_obj.SetActive (true);		// do display sniper_scopes
			hand_camera_obj.camera.enabled = false;	//Turn off weapon view camera
			Camera.RenderingFieldOfView = FmStatSharp.basic_fov / 3.0f;
		} else {
			hand_weapons_obj.SendMessage ("set_target_zoom", zoom_pos, SendMessageOptions.DontRequireReceiver);
			Camera.RenderingFieldOfView = zoom_fov;
			Camera.CurrentShooter.muzzle_zoom();
		}




		c_hair_obj.SetActive(false);				// hide cross hair
		
		Camera.RenderingZoomDamping = 0.2f;

		Camera.Zoom();
	}
	
	public void hide_sniper_scope() {
		Camera.game_sensi *= 2;
		Controller.MotorAcceleration *= 2;
		
		
		if (can_zoom == 0) {			// zoom is disable
			return;
		}

		// Undoes show_sniper_scope and restores the base field of view.
		Camera.CurrentShooter.muzzle_zoom_back();

		if (CurrentShooter.is_sniper) {
			sniper_scope_obj.SetActive (false);
			hand_camera_obj.camera.enabled = true;
		} else {
			hand_weapons_obj.SendMessage ("set_target_zoom", new Vector3(0, 0, 0), SendMessageOptions.DontRequireReceiver);
		} 

		c_hair_obj.SetActive (true);				// display cross hair
		Camera.RenderingFieldOfView = FmStatSharp.basic_fov;
		Camera.RenderingZoomDamping = 0.2f;
		Camera.Zoom ();
	}
	
	protected void InputReload()
	{
		if(cInput.GetKeyDown("Reload"))
		{
			StartReload();
			
		}
		
		// Called every frame while is_reload is set; Reload's NextAllowedReloadTime check decides
		// which calls act.
		if(is_reload && CurrentShooter != null)
		{
			Reload(CurrentShooter.AmmoMaxCount);
		}
	}

	// Reload button is for mobile device.
	public void ButtonReload() {
		// Same sequence as InputReload, started from a button instead of the Reload binding.
		StartReload ();
		
		if (is_reload && CurrentShooter != null) {
			Reload(CurrentShooter.AmmoMaxCount);
		}
	}
	
	public void StartReload() {
		// With no stock the player is told so; a full magazine leaves everything unchanged.
		// Otherwise the reload flags are set and peers and the own mesh are told.
		if (CurrentShooter.stock_ammo_count == 0) {
			game_controller_obj.SendMessage ("disp_no_ammo");
		} else if (CurrentShooter.m_AmmoCount != CurrentShooter.AmmoMaxCount) {
			is_reload = true;
			is_reloading = true;				// for reload animation

			if (Network.peerType != NetworkPeerType.Disconnected) {
				networkView.RPC("rpc_reload", RPCMode.Others);
			}
			self_mesh_obj.SendMessage("rpc_reload");
		}

	}

	
	public void reload_anim_done() {
		// is_reload, which blocks firing, stays set until this is called.
		is_reload = false;
	}
	
	protected void InputSetWeapon()
	{
	
	}
	
	protected void InputCycleWeapon()
	{
		// E selects the next weapon and Q the previous one; Q also calls MoveDown in InputWalk.
		if (Input.GetKeyDown(KeyCode.E))
		{
			SetNextWeapon();
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			SetPrevWeapon();
		}
	
	}
	
	
	protected void SetPrevWeapon()
	{
		
		// Steps down with wraparound; with 4 weapons and current ID 1 it tries 4, 3, 2, 1, and it
		// gives up once tries exceeds WeaponCount.
		int i = CurrentWeaponID - 1;
		if (i < 1)
			i = WeaponCount;
			
		int tries = 0;
		while(!SetWeapon(i))		// change current weapon.
		{
			i--;
			if(i < 1)
				i = WeaponCount;
			tries++;
			if(tries > WeaponCount)
				break;		// no weapon is ready
		}
	
	}
	
	
	public void SetNextWeapon()
	{
			
		// Steps up with wraparound; with 4 weapons and current ID 4, ID 5 fails, then i wraps to 0
		// and is incremented to 1.
		int i = CurrentWeaponID + 1;
		
		int tries = 0;
		while(!SetWeapon(i))
		{
			if(i > WeaponCount)
			{
				i = 0;
			}
			i++;
			tries++;
			if(tries > WeaponCount)
				break;		// no weapon is ready
		}
	
	}
	
	
	// change to specific weapon.
	public bool SetWeapon(int weapon)
	{
		
		// ID 0 is always accepted and selects no weapon; positive IDs must be in
		// m_AvailableWeapons.
		if(weapon > 0 && !WeaponAvailable(weapon))
			return false;

			
		Camera.SwitchWeapon(weapon);


		// Weapon states are restored 0.5 s after each switch.
		ReenableWeaponStatesIn(0.5f);


		return true;
	}
	
	
	
	[RPC]
	public void set_weapon_skin(int weapon) {
	}


	// for multiplayer gamer
	public void SetWeaponMesh(int weapon) {


		// The zoom field of view is the base field of view divided by the item's factor, so 60 / 2
		// gives 30. With no shop item the previous zoom values stay, but the skin is still sent.
		ShopItem shop_item = ShopItem.get_shop_item (weapon);

		if (shop_item != null) {
			zoom_pos = new Vector3 (shop_item.zoom_x, shop_item.zoom_y, shop_item.zoom_z);
			zoom_fov = FmStatSharp.basic_fov / shop_item.zoom_fov;
			can_zoom = shop_item.can_zoom;

		}
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("set_weapon_skin", RPCMode.Others, weapon);
		}

		self_mesh_obj.SendMessage ("set_weapon_skin", weapon);
			
			

	}


	/// <summary>
	/// Cancelling the pending re-enable keeps zoom, crouch or run weapon states from coming back in
	/// the middle of a reload.
	/// </summary>
	public void Reload(int amount)
	{
		//Return if no current shooter
		if (CurrentShooter == null)
			return;
		
		//Do nothing if shooter doesn't allow reloading yet
		if (Time.time < CurrentShooter.NextAllowedReloadTime)
			return;
		
		//Deprioritize a previous call to re-enable weapon states
		if (m_ReenableWeaponStatesTimer != null)
			m_ReenableWeaponStatesTimer.Cancel();
		
		//Do 'Reload'
		CurrentShooter.Reload(amount);
		
		//Deprioritize a previous call that re-enables weapon states
		if (m_DoneReloadingTimer != null)
			m_DoneReloadingTimer.Cancel();
		
		m_DoneReloadingTimer = vp_Timer.In(CurrentShooter.AmmoReloadTime, delegate() {

			return;
			
		});
		
	}
	
		
	
	public void SetState(string state, bool isEnabled)
	{
		if (Controller != null && Camera != null)
		{
			// I block some setting
			
		}
	}
		

	public void AllowState(string state, bool isAllowed)
	{
		if (Controller != null)
		{
			// Forwards to the controller, which applies it down its hierarchy.
			Controller.AllowStateRecursively(state, isAllowed);
			// I block some setting

		}
	}
	
	
	public void ReenableWeaponStatesIn(float seconds)
	{
		// Only one delayed call is pending: a release at t = 10 schedules 10.5, and a weapon
		// switch at 10.3 replaces it with 10.8.
		if (m_ReenableWeaponStatesTimer != null)
			m_ReenableWeaponStatesTimer.Cancel();


		// call the function after delay of second parameter.
		m_ReenableWeaponStatesTimer = vp_Timer.In(seconds, delegate() {

			// Zoom takes precedence: if the controller has Zoom enabled, only Zoom is restored and
			// Crouch and Run are skipped; otherwise Crouch and Run are restored independently.
			if (Controller.StateEnabled("Zoom"))
			{
				if (CurrentWeapon != null)
					CurrentWeapon.SetState("Zoom", true);
				if (CurrentShooter != null)
					CurrentShooter.SetState("Zoom", true);
				return;
			} else {

				if (Controller.StateEnabled("Crouch"))
				{
					if (CurrentWeapon != null)
						CurrentWeapon.SetState("Crouch", true);
					if (CurrentShooter != null)
						CurrentShooter.SetState("Crouch", true);
				}
				if (Controller.StateEnabled("Run"))
				{
					if (CurrentWeapon != null)
						CurrentWeapon.SetState("Run", true);
					if (CurrentShooter != null)
						CurrentShooter.SetState("Run", true);
				}
			}
			
		});
	}
	
	
	public void ResetState()
	{
		// Each part is reset only if present; the weapon and shooter are reached through Camera.
		if (Controller != null)
			Controller.ResetState();
		
		if (Camera != null)
		{
			Camera.ResetState();
			if (CurrentWeapon != null)
				CurrentWeapon.ResetState();
			if (CurrentShooter != null)
				CurrentShooter.ResetState();
		}
	}
	
	
	// enable or disable weapon used
	public void SetWeaponAvailable(int weapon, bool isAvailable)
	{

		try
		{
			// Rejects an empty list or an out-of-range 1-based ID; any exception inside is caught
			// and logged.
			if (WeaponCount < 1)
			{
				Debug.LogError("Error: Tried to update weapon availability with an empty weapon list.");
				return;
			}
			
			if (weapon < 1 || weapon > WeaponCount)
			{
				Debug.LogError("Error: No such weapon ID: "+weapon);
				return;
			}
			
			if (isAvailable)
			{
				// The Contains check prevents duplicates, and if nothing is held, the newly
				// enabled weapon can be picked by SetNextWeapon.
				if (!m_AvailableWeapons.Contains(Camera.Weapons[weapon - 1]))		// input of a weapon.
					m_AvailableWeapons.Add(Camera.Weapons[weapon - 1]);
				if (CurrentWeaponID == 0)											// a weapon is empty.
					SetNextWeapon();
			}
			else		// no weapon.
			{
				// Removing the last available weapon switches to ID 0; otherwise, if the held
				// weapon became unavailable, selection moves on.
				m_AvailableWeapons.Remove(Camera.Weapons[weapon - 1]);
				if (m_AvailableWeapons.Count == 0)
				{
					Camera.SwitchWeapon(0);
					return;
				}
				if (CurrentWeaponID != 0 && !WeaponAvailable(CurrentWeaponID))
					SetNextWeapon();
			}
		}
		catch
		{
			Debug.LogError("Error: 'SetWeaponAvailable' failed. NOTE: It's risky to call this method from an external 'Awake' or 'Start' method (weapon lists must be populated first).");
		}
	}
	
	
	// returns true if weapon is available
	public bool WeaponAvailable(int weapon)
	{
		
		try
		{
			if (WeaponCount < 1)
				return false;
			
			// With 4 weapons, IDs 0 and 5 return false.
			if (weapon < 1 || weapon > WeaponCount)
				return false;
			
			return m_AvailableWeapons.Contains(Camera.Weapons[weapon - 1]);
		}
		catch
		{
			Debug.LogError("Error: 'WeaponAvailable' failed. NOTE: It's risky to call this method from an external 'Awake' or 'Start' method (weapon lists must be populated first).");
			return false;
		}
		
	}	
	
	// cure of player health
	public void Cure(int cure_amount)
	{
		// 98 + 3 clamps to 100; the gauge gets 1.0 and networked games broadcast it through the
		// game controller.
		m_Health = Mathf.Clamp (m_Health + cure_amount, 0, 100);		// health is between 0 and 100 percent. 
		player_health_obj.SendMessage ("set_gauge", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);

		if (Network.peerType != NetworkPeerType.Disconnected) {
			game_controller_obj.SendMessage ("send_my_health", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void just_burn() {

		// Only the peers get the burn effect from here; rpc_just_burn spawns it and parents it to
		// the player so it follows.
		if (shield_time > 0.0f) {
			return;
		}

		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("rpc_just_burn", RPCMode.Others);
		}

	}

	[RPC]
	public void rpc_just_burn() {

		if (shield_time > 0.0f) {
			return;
		}

		GameObject ball = Instantiate(prefab_just_burning, transform.position, transform.rotation) as GameObject;
		ball.transform.parent = this.gameObject.transform;
	}

	public void just_poison() {

		// Like just_burn: blocked by the shield, and otherwise only sent to the peers.
		if (shield_time > 0.0f) {
			return;
		}
		
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("rpc_just_poison", RPCMode.Others);
		}
		
	}

	[RPC]
	public void rpc_just_poison() {
		
	}



	// receive message
	[RPC]
	public void rpc_damage(NetworkPlayer np, int p_weapon_id, float p_damage, float p_x, float p_y, float p_z)
	{
		// A shield blocks the hit entirely, including the titan route.
		if (shield_time > 0.0f) {
			return;
		}
		
		if (is_riding_titan) {
			rpc_damage_titan(np, p_weapon_id, p_damage, p_x, p_y, p_z);
		} else {



			// Hits on an already dead player are ignored, so death is reported once.
			if (m_Health <= 0) {		// already dead
				return;
			}



			// these weapons ignore armor.
			if (p_weapon_id == 116 || p_weapon_id == 255) {
				p_damage = Mathf.Max(p_damage, 0);
			} else {
				p_damage = Mathf.Max (p_damage - armor_defence, 0);
			}

			// Weapon IDs 116 and 255 keep their full damage; others lose armor_defence, floored at
			// 0. Damage 12 with armor 5 leaves 7, and damage 4 leaves 0, which returns here.
			if (p_damage <= 0) {		// above is the defence of armor
				Debug.Log ("Defence, no damage!");
				return;
			}

			// Health loses the damage truncated to an int, so 7.9 removes 7, floored at 0. The
			// offset from the player to the hit point drives the HUD direction signal.
			game_controller_obj.SendMessage ("damaged");
			self_mesh_obj.SendMessage ("play_titan_impact", SendMessageOptions.DontRequireReceiver);

			game_controller_obj.SendMessage ("disp_damage_signal_by_pos", new Vector3 (p_x, p_y, p_z) - transform.position, SendMessageOptions.DontRequireReceiver);

			// calc damage and display
			m_Health = Mathf.Max (m_Health - (int)p_damage, 0);
			
			player_health_obj.SendMessage ("set_gauge", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
			
			if (Network.peerType != NetworkPeerType.Disconnected) {
				game_controller_obj.SendMessage ("send_my_health", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
				networkView.RPC ("play_titan_impact", RPCMode.Others);		// to other
			}

			Camera.DoEarthQuake (0.05f, 0.2f, 0.5f, 1.0f, 0.0f);
			
			// Passing the killer and weapon lets the game controller credit the kill.
			if (m_Health <= 0) {
				player_death(false, np, p_weapon_id);
			}				
		}
	}

	[RPC]
	public void mes_Damage(BulletMes p_mes)
	{
		if (shield_time > 0.0f) {
			return;
		}

		// bullet_params holds the damage at index 0 and the hit position at indexes 1 to 3.
		rpc_damage ( p_mes.owner, p_mes.weapon_id, p_mes.bullet_params[0], p_mes.bullet_params[1], p_mes.bullet_params[2], p_mes.bullet_params[3]);
	}



	[RPC]
	public void Damage(int damage)
	{
		// Network entry point that always applies armor.
		simple_Damage (damage, true);
	}




	public void simple_Damage(int damage, bool is_apply_defence) {
		// Like rpc_damage without position or killer; a hit fully absorbed by armor shakes the
		// camera and plays no_damage_sound instead.
		if (shield_time > 0.0f) {
			return;
		}

		if (is_riding_titan) {
			damage_titan (damage);
		} else {

			if (m_Health <= 0) {		// already dead
				return;
			}

			if (is_apply_defence) {
				damage = Mathf.Max (damage - armor_defence, 0);
			} else {
				damage = Mathf.Max (damage, 0);
			}

			if (damage <= 0) {		// above is the defence of armor
				Debug.Log ("Defence, no damage!");
				Camera.DoBomb (0.4f);
				
				audio.clip = no_damage_sound;
				audio.Play ();
				return;
			}

			game_controller_obj.SendMessage ("damaged");

			self_mesh_obj.SendMessage ("play_titan_impact", SendMessageOptions.DontRequireReceiver);
			// The damage sound only starts when nothing is playing, so rapid hits do not restart
			// it.
			if (!audio.isPlaying && m_Health > 0) {
				audio.clip = damage_sound;
				audio.Play ();
			}

			m_Health = Mathf.Max (m_Health - damage, 0);
			player_health_obj.SendMessage ("set_gauge", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);

			if (Network.peerType != NetworkPeerType.Disconnected) {
				game_controller_obj.SendMessage ("send_my_health", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
				networkView.RPC ("play_titan_impact", RPCMode.Others);		// to other
			}

			Camera.DoEarthQuake (0.05f, 0.2f, 0.5f, 1.0f, 0.0f);
			

			if (m_Health <= 0) {
				// This overload reports killed_by with the local player as the killer.
				player_death ();
			}
		}
	}

	// to another device(s).
	[RPC]
	public void play_titan_impact() {
		
	}
	


	public void rpc_damage_titan(NetworkPlayer np, int p_weapon_id,
	                             float p_damage, float p_x, float p_y, float p_z) {
		
		// calc damage and display
		game_controller_obj.SendMessage ("damaged");
		
		// The shield was already checked by rpc_damage, and armor does not apply to titan hp.
		selected_titan_obj.SendMessage("play_titan_impact", SendMessageOptions.DontRequireReceiver);
		 
		game_controller_obj.SendMessage ("disp_damage_signal_by_pos", new Vector3 (p_x, p_y, p_z) - transform.position, SendMessageOptions.DontRequireReceiver);
		
		titan_comp.hp = Mathf.Max (titan_comp.hp - (int)p_damage, 0);

		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("send_titan_damage", RPCMode.Others, p_damage);
		}
		
		// set gauge.
		titan_health_gauge_obj.SendMessage ("set_gauge", 1.0f * titan_comp.hp / 200.0f, SendMessageOptions.DontRequireReceiver);
		
		Camera.DoEarthQuake (0.05f, 0.2f, 0.5f, 1.0f, 0.0f);
		
		if (titan_comp.hp <= 0) {
			// The titan is cached before get_off_titan, and after the drop-off rpc_damage goes to
			// the player path. The 100 still passes through armor, so with armor_defence 5 a
			// full-health player is left with 5.
			GameObject t_obj = selected_titan_obj;
			get_off_titan();
			t_obj.SendMessage("local_play_ragdoll");
			
			if (Network.peerType != NetworkPeerType.Disconnected) {
				game_controller_obj.SendMessage ("titan_killed_by", new KillMes( np, p_weapon_id), SendMessageOptions.DontRequireReceiver);
			}
			
			rpc_damage (np, p_weapon_id, 100, p_x, p_y, p_z);
		}
	}

	public void damage_titan(int damage)
	{
		// A titan hit always plays no_damage_sound; the float cast matches the send_titan_damage
		// signature.
		audio.clip = no_damage_sound;
		audio.Play();
		
		
		game_controller_obj.SendMessage ("damaged");

		selected_titan_obj.SendMessage("play_titan_impact", SendMessageOptions.DontRequireReceiver);

		titan_comp.hp = Mathf.Max (titan_comp.hp - damage, 0);

		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("send_titan_damage", RPCMode.Others, (float)damage);
		}
			
		titan_health_gauge_obj.SendMessage("set_gauge", 1.0f * titan_comp.hp / 200.0f, SendMessageOptions.DontRequireReceiver);
		
		Camera.DoEarthQuake (0.05f, 0.2f, 0.5f, 1.0f, 0.0f);
		
		if (titan_comp.hp <= 0) {
			GameObject t_obj = selected_titan_obj;
			get_off_titan();

			t_obj.SendMessage("local_play_ragdoll");
		}
	}

	[RPC]
	public void send_titan_damage(float p_damage) {

	}


	[RPC]
	public void rpc_play_ragdoll() {
		Debug.Log ("FPSPlayer rpc_play_ragdoll");
	}

	public void player_death_fall() {

		// Offline outside edit mode, a fall death is handled once; in networked games the flag is
		// never set, so every fall is handled.
		if (is_local_fall_death) {
			return;
		}
		
		if (Network.peerType == NetworkPeerType.Disconnected && !FmStatSharp.is_edit_mode) {
			is_local_fall_death = true;
		}

		player_death (true);
		game_controller_obj.SendMessage ("killed_by", Network.player, SendMessageOptions.DontRequireReceiver);
		
	}

	public void player_death() {
		// Every overload runs player_death(bool) first, then reports the killer to the game
		// controller.
		player_death (false);
		game_controller_obj.SendMessage ("killed_by", Network.player, SendMessageOptions.DontRequireReceiver);
	}
	
	public void player_death(bool is_fall, NetworkPlayer killer_player, int p_weapon_id) {
		player_death (is_fall);
		game_controller_obj.SendMessage ("killed_by", new KillMes( killer_player, p_weapon_id ), SendMessageOptions.DontRequireReceiver);
	}

	public void player_death(bool is_fall) {

		audio.clip = death_sound;
		audio.Play();
		
		if (is_fall) {
			is_fall_death = true;
		} else {
			is_fall_death = false;
		}

		
		// Networked: the controller is marked dead and the player moves to layer 18 with tag
		// dead_player. Both meshes are hidden, a skinned ragdoll is left at the spot, the body is
		// raised 1 unit and peers are told. respawn restores the layer and tag.
		if (Network.peerType != NetworkPeerType.Disconnected) {			// n player battle
			Controller.is_dead = true;
			
			gameObject.layer = 18;				// prevent from collision detection.
			gameObject.tag = "dead_player";

			

			self_mesh_mesh.SetActive(false);		// self body mesh cover
			hand_camera_obj.camera.enabled = false;		// hand camera cover
			
			Debug.Log ("dead in fpsplayer");
			
			GameObject ragdoll_player_obj = Instantiate(prefab_ragdoll, transform.position, transform.rotation) as GameObject;
			ragdoll_player_obj.SendMessage("change_skin", FmStatSharp.player_skin_ind, SendMessageOptions.DontRequireReceiver);
			
			transform.position += new Vector3 (0.0f, 1.0f, 0.0f);
			
			// other device
			if (Network.peerType != NetworkPeerType.Disconnected) {
				networkView.RPC("rpc_dead", RPCMode.Others, FmStatSharp.player_skin_ind[0], FmStatSharp.player_skin_ind[1]
				                , FmStatSharp.player_skin_ind[2], FmStatSharp.player_skin_ind[3]
				                , FmStatSharp.player_skin_ind[4], FmStatSharp.player_skin_ind[5]);
			}
			
			// Both branches send the same message; only the log differs for a fall.
			if (!is_fall) {
				
				game_controller_obj.SendMessage("self_player_dead", true);
				
			} else {
				Debug.Log ("Fall and decrease ticket");
				
				game_controller_obj.SendMessage("self_player_dead", true);
				
			}
			
		} else {
			
			// Offline: a non-fall death detaches the camera and places it at a fixed pose, then
			// edit mode and normal play notify the game controller differently.
			if (!is_fall) {
				Camera.transform.parent = null;
				// camera jump
				Camera.transform.rotation = Quaternion.Euler(306.5598f, 159.5588f, 87.18304f);
				Camera.transform.position = new Vector3(113, 105, -67);
			}
			
			if (FmStatSharp.is_edit_mode) {
				game_controller_obj.SendMessage ("self_player_dead_in_edit_mode");
			} else {
				game_controller_obj.SendMessage("GameOver2");
				game_controller_obj.SendMessage ("show_game_over", SendMessageOptions.DontRequireReceiver);		// for single play!
			}
			
			
		}
	}
		
	[RPC]
	public void rpc_dead(int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5) {
		
	}


	// if respawn function is called, the avatar is arranged on specific point.
	public void respawn(Vector3 p_pos) {
		// Clears health and visibility but not Controller.is_dead; start_from_respawn must be
		// called afterwards to let the player move.
		m_Health = 100;
		player_health_obj.SendMessage ("set_gauge", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
		
		if (Network.peerType != NetworkPeerType.Disconnected) {
			game_controller_obj.SendMessage ("send_my_health", m_Health / 100.0f, SendMessageOptions.DontRequireReceiver);
		}

		// After a fall death the fall speed is reset, so the player does not land with the fall's
		// speed.
		if (is_fall_death) {
			Controller.m_FallSpeed = 0.2f;
			Controller.m_LastFallSpeed = 0.2f;
		}
		// A queued spawn object overrides p_pos and the camera yaw, but the spawn effect and chunk
		// damage still use p_pos.
		if (FmStatSharp.next_spawn_obj == null) {
			transform.position = p_pos;
		} else {
			transform.position = FmStatSharp.next_spawn_obj.transform.position;
			Camera.m_Yaw = FmStatSharp.next_spawn_obj.transform.rotation.eulerAngles.y;
		}
		// Restores the layer and tag that player_death changed.
		gameObject.layer = 8;	// original layer.
		gameObject.tag = "Player";

		self_mesh_mesh.SetActive(true);
		self_mesh_obj.SendMessage ("rpc_show_spawn_effect", p_pos);

		hand_camera_obj.camera.enabled = true;
		
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC("rpc_respawn", RPCMode.Others);

			networkView.RPC ("rpc_show_spawn_effect", RPCMode.Others, p_pos);
		}
		
		
		game_controller_obj.SendMessage ("refresh_weapon_skin");
		game_controller_obj.SendMessage ("respawn_chunk_damage", p_pos);

	}
	
	public void start_from_respawn() {
		Controller.is_dead = false;
		play_dash_sound ();
	}


	[RPC]
	public void rpc_respawn() {
		
	}

	[RPC]
	public void rpc_show_spawn_effect(Vector3 p_pos) {

	}
		

	public void play_ammo_sound() {
		// Every sound shares one AudioSource, so playing one clip stops any clip already playing.
		audio.clip = ammo_sound;
		audio.Play();
	}


	public void play_item_sound() {
		audio.clip = item_sound;
		audio.Play();
	}


	public void play_dash_sound() {
		audio.clip = dash_sound;
		audio.Play();
	}

	// collider of character controller collided to the collider of other object.
	public void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.gameObject.layer == 21) {
			// Objects on layer 21 are told to play exp_effect on contact.
			hit.gameObject.SendMessage ("exp_effect", SendMessageOptions.DontRequireReceiver);
		}

		// collided to rock.
		if (hit.gameObject.layer == 17) {
			
		}

		// collided to wall
		if ((hit.gameObject.layer == 22) && (Time.time - last_wall_damage_time) > 0.2f) {
			// Damage applies armor, so an armor_defence of 3 or more turns wall contact into the
			// no-damage effect. The 0.2 s throttle allows at most 5 hits, about 15 health, per
			// second.
			Damage(3);
			last_wall_damage_time = Time.time;
		}

	}


	public void OnCureZone() {
		// max heath is 100
		if ((Time.time - last_cure_time) > 0.2f) {
			Cure (3);
			last_cure_time = Time.time;
		}
	}

	// to prevent from error related to the object released from the game.
	public bool is_titan_available(GameObject t_obj) {
		// Unity's overloaded == makes a destroyed object compare equal to null, so this also
		// catches destroyed titans.
		if (t_obj == null) {
			return false;
		} else {
			return true;
		}
	}

	// action of rinding on the titan.
	[RPC]
	public void reply_get_into_titan(NetworkViewID t_nid) {
		// The server's reply is acted on only if it names the currently selected titan.
		if ((selected_titan_obj.networkView.viewID == t_nid)) {
			get_into_titan();
		}
	}


	public void get_into_titan() {
		if (selected_titan_obj == null) {		// no select
			return;
		}
		
		if (is_riding_titan) {
			return;
		}
		
		if (selected_titan_obj) {


			// Boarding ends any shield, and set_shield refuses while riding.
			remove_shield();		// player is not appropriate to bear shield.
			
			
			is_riding_titan = true;
			titan_comp = selected_titan_obj.GetComponent<TitanController> ();
			
			// Type 1: the player takes the titan's pose and scale, and the titan becomes the
			// player's child. self_mesh_obj then points at the titan, so later body messages such
			// as pitch and shield go to it, while the real body is stored in invisible_self_mesh.
			// Weapons and cash are swapped through the game controller, and crouch is ended.
			if (titan_comp.titan_type == 1) {
				riding_titan_type = 1;

				titan_comp.refresh_current_weapons ();
				game_controller_obj.SendMessage ("change_to_titan_weapons");

				titan_health_gauge_obj.SetActive(true);
				titan_health_gauge_obj.SendMessage ("set_player_name", "ARMOR", SendMessageOptions.DontRequireReceiver);
				titan_health_gauge_obj.SendMessage ("set_gauge", 1.0f * titan_comp.hp / 200.0f, SendMessageOptions.DontRequireReceiver);
				
				
				transform.rotation = selected_titan_obj.transform.rotation;
				transform.position = selected_titan_obj.transform.position;
				transform.localScale = selected_titan_obj.transform.localScale;
				
				
				
				selected_titan_obj.SendMessage ("collider_off");
				selected_titan_obj.SendMessage ("self_mesh_on");
				selected_titan_obj.transform.parent = transform;
				
				
				self_mesh_obj.SendMessage ("invisible_mesh");			// invisible player body in tpp
				invisible_self_mesh = self_mesh_obj;
				self_mesh_obj = selected_titan_obj;
				
				// multiplay
				if (Network.peerType != NetworkPeerType.Disconnected) {
					networkView.RPC ("rpc_get_into_titan", RPCMode.Others, selected_titan_obj.networkView.viewID);
				}
				
				game_controller_obj.SendMessage ("set_weapon_and_cash");
			
				
				end_crouch ();
				
			} else if (titan_comp.titan_type == 2) {
				// Type 2: the player becomes the vehicle's child, 1.8 units above and 1 unit ahead
				// of it at scale 0.1, and the vehicle takes input. self_mesh_obj is not swapped.
				riding_titan_type = 2;
				
				selected_titan_obj.SendMessage ("enable_user_input");
				
				titan_health_gauge_obj.SetActive(true);
				titan_health_gauge_obj.SendMessage ("set_player_name", "CAR", SendMessageOptions.DontRequireReceiver);
				titan_health_gauge_obj.SendMessage ("set_gauge", 1.0f * titan_comp.hp / 200.0f, SendMessageOptions.DontRequireReceiver);
				
				
				transform.rotation = selected_titan_obj.transform.rotation;
				transform.position = selected_titan_obj.transform.position + 1.8f * selected_titan_obj.transform.up + selected_titan_obj.transform.forward;
				transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				
				transform.parent = selected_titan_obj.transform;
				
				self_mesh_obj.SendMessage ("invisible_mesh");			// invisible player body in tpp
				
				hand_camera_obj.camera.enabled = false;		// for 1st person view.
				invisible_self_mesh = self_mesh_obj;
			}
		}
	}
	
	
	[RPC]
	public void rpc_get_into_titan(NetworkViewID p_id) {
		
	}


	
	public void get_off_titan() {
		
		if (!is_riding_titan) {
			return;
		}
		
		is_riding_titan = false;
		// The ride time resets so the next ride starts counting from 0.
		riding_titan_time = 0.0f;
		
		if (selected_titan_obj) {
			// Type 1 reverses boarding: the titan is unparented with its collider back, the body
			// is restored at scale 1, and weapons come back from the cache.
			if (titan_comp.titan_type == 1) {

				titan_health_gauge_obj.SetActive(false);


				self_mesh_obj.SendMessage ("set_stop_anim");
				selected_titan_obj.transform.parent = null;
				selected_titan_obj.SendMessage ("collider_on");
				selected_titan_obj.SendMessage ("self_mesh_off");
				
				self_mesh_obj = invisible_self_mesh;
				invisible_self_mesh = null;
				
				
				game_controller_obj.SendMessage ("back_to_player_weapons");
				
				transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				self_mesh_obj.SendMessage ("visible_mesh");

				if (Network.peerType != NetworkPeerType.Disconnected) {
					networkView.RPC ("set_stop_anim", RPCMode.Others);
				}

				// multiplay
				if (Network.peerType != NetworkPeerType.Disconnected) {
					networkView.RPC ("rpc_get_off_titan", RPCMode.Others, selected_titan_obj.networkView.viewID);
				}


				game_controller_obj.SendMessage ("set_weapon_from_cash");
				
				
			} else if (titan_comp.titan_type == 2) {
				// Type 2: the player is unparented and placed 1.5 units to the vehicle's left, at
				// scale 1.
				selected_titan_obj.SendMessage ("disable_user_input");
				
				titan_health_gauge_obj.SetActive(false);
				
				
				transform.parent = null;
				self_mesh_obj = invisible_self_mesh;
				invisible_self_mesh = null;
				
				transform.position = selected_titan_obj.transform.position - 1.5f * selected_titan_obj.transform.right;
				
				
				transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				self_mesh_obj.SendMessage ("visible_mesh");

				if (Network.peerType != NetworkPeerType.Disconnected) {
					networkView.RPC ("set_stop_anim", RPCMode.Others);
				}

				hand_camera_obj.camera.enabled = true;		// 1st person view
				
				
				// multiplay
				if (Network.peerType != NetworkPeerType.Disconnected) {
					networkView.RPC ("rpc_get_off_titan", RPCMode.Others, selected_titan_obj.networkView.viewID);
				}
				
				
			}
		}
		
		// Reset even if the selected titan is gone; selected_titan_obj is kept, so the player can
		// board it again.
		riding_titan_type = 0;
	}
	
	
	[RPC]
	public void rpc_get_off_titan(NetworkViewID p_id) {
		
	}
	
	
	// display the get into titan button.
	public void set_selected_titan(GameObject t_obj) {
		// The first titan offered wins until clear_selected_titan runs.
		if (selected_titan_obj == null) {
			selected_titan_obj = t_obj;
			
			titan_ride_button_obj.SetActive(true);
		}
	}
	
	// clear the get into titan mark.
	public void clear_selected_titan() {
		
		
		// The selection is kept while riding, but any boarding hold is always cancelled.
		if (!is_riding_titan) {
			selected_titan_obj = null;
			
			
			titan_ride_button_obj.SetActive(false);
		}
		
		terminate_riding_process();
	}



	// initialize the parameter of the kind of player color
	public void set_player_color(int p_color_index) {
		
		// p_color_index must be a valid index into player_circles; the old circle is replaced,
		// scaled 0.7 and parented to follow the player.
		if (circle_obj != null) {
			Destroy(circle_obj);
		}
		if (player_circles.Length >= 4) {
			circle_obj = Instantiate (player_circles [p_color_index], transform.position, Quaternion.identity) as GameObject;
			circle_obj.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			circle_obj.transform.parent = transform;
		}
	}
	
	
	// the shield is removed when the local time counter runs out.
	public void check_shield() {
		// Counts down in Update; a 10 s shield lasts about 600 frames at 60 fps, then it is
		// removed and peers are told.
		if (shield_time > 0.0f) {
			shield_time -= Time.deltaTime;
			if (shield_time <= 0.0f) {
				remove_shield ();
			}
		}
	}
	
	
	
	[RPC]
	public void set_shield() {
		
		// Refused while riding; otherwise a 10 s shield starts and the peers are told.
		if (is_riding_titan) {
			return;
		}
		
		self_mesh_obj.SendMessage ("set_shield", SendMessageOptions.DontRequireReceiver);
		shield_time = 10.0f;
		
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("set_shield", RPCMode.Others);
		}
		
	}
	
	[RPC]
	public void remove_shield() {
		self_mesh_obj.SendMessage ("remove_shield", SendMessageOptions.DontRequireReceiver);
		shield_time = 0.0f;
		
		if (Network.peerType != NetworkPeerType.Disconnected) {
			networkView.RPC ("remove_shield", RPCMode.Others);
		}
	}
	
	
	
	//	 fire accuracy
	public float calc_accuracy(float p_move_speed, bool p_ground, bool p_crouch) {
		return 1.0f;
	}
	
	public void update_accuracy() {
		
		if (CurrentShooter == null) {			// no weapon in hand
			return;
		}

		if (FmStatSharp.is_edit_mode) {
			shoot_accuracy = 0.0f;

		}

		// Spread is throttle magnitude times move_inc_acc, doubled when airborne, halved when
		// crouched, divided by zoom_dec_acc when zoomed, plus shoot_accuracy. A throttle of 0.5
		// with move_inc_acc 4 gives 2; airborne makes 4, crouched 2, and shoot_accuracy 1 brings
		// it to 3.
		CurrentShooter.ProjectileSpread = Controller.m_MotorThrottle.magnitude * CurrentShooter.move_inc_acc;		// accuracy by acceleration.
		
		if (!Controller.m_Controller.isGrounded) {
			CurrentShooter.ProjectileSpread *= 2.0f;
		}
		
		if (is_crouch) {						// accuracy option of crouch and aiming
			CurrentShooter.ProjectileSpread /= 2.0f;
		}
		
		if (is_zoom) {							// zoom enable and zoom dec_acc
			CurrentShooter.ProjectileSpread /= CurrentShooter.zoom_dec_acc;
		}
		
		
		CurrentShooter.ProjectileSpread += shoot_accuracy;						// accuracy by reducing step time between firing is added to move accuracy.
		
		
		dynamic_cross_obj.SendMessage ("set_accuracy", CurrentShooter.ProjectileSpread);
		
		
		// The firing part decays by time_dec_acc per second and never drops below 0.
		shoot_accuracy = Mathf.Max (0.0f, shoot_accuracy - CurrentShooter.time_dec_acc * Time.deltaTime);		// protect from negative value
	}
	
	
	public void increase_accuracy() {
		// Each call adds shoot_inc_acc up to 7; with an increment of 2, 6 becomes 7.
		shoot_accuracy = Mathf.Min (shoot_accuracy + CurrentShooter.shoot_inc_acc, 7);		// protect from overflow
	}
		
		
}
