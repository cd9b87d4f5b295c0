/*
 * Drives a first-person player from one on-screen joystick per instance. The first stick turns
 * each axis pushed at least 0.33 into discrete move calls on the FPS controller. The second stick
 * sets the camera yaw from the stick angle, either directly or snapped to eight 45-degree steps.
 * It also stores the deflection, which Update reads each frame to start or stop firing. Start
 * fetches the components and sizes and places the anchor by screen width.
 */
using UnityEngine;

public enum TextureState{
	TextureRegular,
	TextureAlternate
}

public class FlexiJoystickController : MonoBehaviour {

	public GameObject player_obj;
	public GameObject camera_obj;
	public GameObject anchor_obj;
	public vp_FPSController cont;
	public vp_FPSCamera camera_cont;
	public vp_FPSPlayer player_cont;
	public UIAnchor anch_cont;
	/// <summary>
	/// Picks the role: false moves the player, true aims the camera and fires.
	/// </summary>
	public bool is_second_stick;

	/// <summary>
	/// Last second-stick deflection that passed the 0.33 threshold; it is kept between frames until
	/// Update sees the stick released.
	/// </summary>
	float delta_x;
	float delta_y;

	private Joystick joystick_cont;

	float joy_yaw;

	bool is_eight_direction = false;

	/// <summary>
	/// When set, both movement input and fire handling are skipped.
	/// </summary>
	public bool unable = false;

	/// <summary>
	/// Pressed state and squared deflection from the previous Update, used to detect a release for
	/// fire-on-release weapons.
	/// </summary>
	private bool pre_frame_on = false;
	private float pre_delta_amount = 0f;

	private void OnJoystick(Vector2 delta) {

		if(unable) return;

		if(!is_second_stick){
			if(Mathf.Abs(delta.x)>=0.33){
				if(delta.x > 0){
					cont.MoveRight();
				}
				else{
					cont.MoveLeft();
				}
			}

			if(Mathf.Abs(delta.y)>=0.33){
				if(delta.y > 0){
					cont.MoveForward();
				}
				else{
					cont.MoveBack();
				}
			}
		}
		else {
			// Weaker input leaves the yaw and the stored deflection unchanged.
			if(Mathf.Abs(delta.x)>=0.33 || Mathf.Abs(delta.y)>=0.33){
				delta_x = delta.x;
				delta_y = delta.y;
		
				if(!is_eight_direction){
						// Stick straight up (0,1) gives 0 - 90 = -90; stick right (1,0) gives 90 -
						// 90 = 0.
						camera_cont.m_Yaw = Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg - 90f;
				} else {
					joy_yaw = Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg;
		
					// Atan2 yields -180 to 180 degrees, so after adding 180 the value lies in 0 to
					// 360, the range the bands below cover.
					joy_yaw = Mathf.Floor(joy_yaw)%360;
		
					joy_yaw += 180;
		
					//22.5〜67.5を45degくらいにしたいです
					if(joy_yaw <= 22.5f) {
						joy_yaw = 0;
					}else if(joy_yaw <= 67.5f) {
						joy_yaw = 45;
					}else if(joy_yaw <= 112.5f) {
						joy_yaw = 90;
					}else if(joy_yaw <= 157.5f) {
						joy_yaw = 135;
					}else if(joy_yaw <= 202.5f) {
						joy_yaw = 180;
					}else if(joy_yaw <= 247.5f) {
						joy_yaw = 225;
					}else if(joy_yaw <= 292.5f) {
						joy_yaw = 270;
					}else if(joy_yaw <= 337.5f) {
						joy_yaw = 315;
					}else{ //337.5〜360の時
						joy_yaw = 0;
					}
		
					joy_yaw -= 180;
					// Trace for (1,1): Atan2 gives 45, plus 180 is 225, the band keeps 225, minus
					// 180 is 45, and yaw = 45 - 100 = -55.
					camera_cont.m_Yaw = joy_yaw-100;
				}
			}

		}
	}

	//8方向操作とスワイプ操作を切り替える関数
	private void toggle_joy_direction() {
		if(is_eight_direction){
			is_eight_direction = false;
		} else {
			is_eight_direction = true;
		}
	}

	

	/// <summary>
	/// Outside the "menu_setting" scene the controller and player come from player_obj; in that
	/// scene they keep whatever was assigned beforehand.
	/// </summary>
	void Start () {
		if(Application.loadedLevelName != "menu_setting"){
			cont = player_obj.GetComponent<vp_FPSController>();
			player_cont = player_obj.GetComponent<vp_FPSPlayer>();
		}

		anch_cont = anchor_obj.GetComponent<UIAnchor>();
		joystick_cont = GetComponent<Joystick>();
		if(is_second_stick){
			// The camera is looked up by the object name "FPSCamera", so a scene without it fails
			// here.
			camera_obj = GameObject.Find("FPSCamera");
			camera_cont = camera_obj.GetComponent<vp_FPSCamera>();
		}

		float iPad = 1.2f;
		float iPhone = 1.2f;
		float iPhone5 = 1.2f;
		float androids = 1f;
		float etc = 1f;

		Debug.Log("screen width : "+Screen.width);

		// Screen width or device name selects scale and anchor offset; the second stick uses the
		// same values with a negated x offset, mirroring it to the other side.
		if(!is_second_stick){

			if(Screen.width == 1024 || Screen.width == 2048 || SystemInfo.deviceName.Contains("iPad")){
				Debug.Log("Joystick iPad");
				anchor_obj.transform.localScale = new Vector3(iPad, iPad, iPad);
				anch_cont.relativeOffset = new Vector2(.13f, .3f); 
			}else if(Screen.width == 480 || Screen.width == 960) {
				Debug.Log("Joystick iPhone");
				anchor_obj.transform.localScale = new Vector3(iPhone, iPhone, iPhone);
				anch_cont.relativeOffset = new Vector2(.1f, .3f); 
			}else if(Screen.width == 852) {
				Debug.Log("Joystick iPhone5");
				anchor_obj.transform.localScale = new Vector3(androids, androids, androids);
				anch_cont.relativeOffset = new Vector2(.08f, .3f);
				this.transform.localScale = new Vector3(200f, 200f, 1f);
			}else {
				Debug.Log("Joystick etc");
				anchor_obj.transform.localScale = new Vector3(etc, etc, etc);
				anch_cont.relativeOffset = new Vector2(.1f, .3f); 
			}
		} else {
			if(Screen.width == 1024 || Screen.width == 2048 || SystemInfo.deviceName.Contains("iPad")){
				anchor_obj.transform.localScale = new Vector3(iPad, iPad, iPad);
				anch_cont.relativeOffset = new Vector2(-.13f, .3f); 
			}else if(Screen.width == 480 || Screen.width == 960) {
				anchor_obj.transform.localScale = new Vector3(iPhone, iPhone, iPhone);
				anch_cont.relativeOffset = new Vector2(-.1f, .3f); 
			}else if(Screen.width == 852) {
				anchor_obj.transform.localScale = new Vector3(androids, androids, androids);
				anch_cont.relativeOffset = new Vector2(-.08f, .3f); 
			}else{
				anchor_obj.transform.localScale = new Vector3(etc, etc, etc);
				anch_cont.relativeOffset = new Vector2(-.1f, .3f); 
			}
		}

	}

	/// <summary>
	/// Handles only the second stick, once per frame after any OnJoystick input.
	/// </summary>
	void Update () {

		if(unable) return;
		if(is_second_stick){
			// With no weapon in hand there is nothing to fire.
			if(player_cont.CurrentShooter == null) return;
			if(player_cont.CurrentShooter.is_second_fire){
				// Fire-on-release: fires for the single frame after release if the last squared
				// deflection was at least 0.025, e.g. (0.2, 0.1) gives 0.05; the next frame ends
				// it.
				if(pre_frame_on && !joystick_cont.isPressed && pre_delta_amount >= 0.025f){
					player_cont.start_fire();
				} else {
					player_cont.end_fire();
				}
			} else {
				// Otherwise it fires continuously while pressed with either axis at least 0.4.
				if(joystick_cont.isPressed && (Mathf.Abs(delta_x)>=0.4 || Mathf.Abs(delta_y)>=0.4)){
					player_cont.start_fire();
				} else {
					player_cont.end_fire();
				}
			}
			
			// Stored after the fire check so the next frame sees this frame's state; delta values
			// stay from the last strong stick input until the stick is let go.
			pre_delta_amount = delta_x*delta_x + delta_y*delta_y;
			pre_frame_on = joystick_cont.isPressed;
			if(!pre_frame_on){
				delta_x = 0f;
				delta_y = 0f;
			}
		}

	}
}
