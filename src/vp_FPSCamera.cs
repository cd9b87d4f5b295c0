/*
 * Drives a first-person camera that sits under a character-controller parent. Each frame it turns
 * mouse, touch or gamepad input into smoothed yaw and pitch, and LateUpdate applies the yaw to the
 * parent and the pitch to the camera. Three vp_Spring instances move the camera's position, an
 * additive position and its roll. Fall impacts, earthquakes, bombs, stomps and outside callers
 * push forces into them, and FixedUpdate steps the springs before pulling the camera out of walls.
 * It also holds the weapon children, sorted by name and picked by a 1-based ID, switches between
 * them through two chained timers and keeps the ammo labels in step with the current shooter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////
// file: vp_FPSCamera.cs
// desc: this is the first person camera controller. it requires a character
//       controller parent and a camera with any optional regular camera clip
//       components and listeners. The parent should have this script on it for
//       coordinating position and rotation and any intangible player logic.
//////////////////////////////////////////////////////////////////////////////////

[RequireComponent(typeof(Camera))]
public class vp_FPSCamera : vp_Component
{
	#region variables
	/// <summary>
	/// Touch-look area. OnGUI rebuilds it as the right two thirds of the screen in GUI coordinates,
	/// which have a top-left origin. On mobile, UpdateMouseLook turns the view only for touches
	/// inside it.
	/// </summary>
	private Rect rpan = new Rect();
    public Texture2D panimage;

	// mouse
	private float sensitivityX = 2.0f;
	private float sensitivityY = 2.0f;
	/// <summary>
	/// Saved sensitivity that scales the raw mouse axes. Awake multiplies it by 4.5 on Android.
	/// game_pad_sensi keeps the unboosted saved value, and home_game_sensi keeps a copy of the
	/// boosted one.
	/// </summary>
	public float game_sensi = 1.0f;
	public float game_pad_sensi = 1.0f;
	public float home_game_sensi = 1.0f;
	private bool invertX;
    private bool invertY;
    public UnityEngine.Vector2 MouseSensitivity = new Vector2(5f, 5f);
	/// <summary>
	/// UpdateMouseLook clamps MouseSmoothSteps to 1..20 and MouseSmoothWeight to 0..1 every frame,
	/// so out-of-range values are corrected before they are used.
	/// </summary>
	public int MouseSmoothSteps = 10;
	public float MouseSmoothWeight = 0.5f;
	/// <summary>
	/// Read only when MouseAcceleration is true. A smoothed move length per m_Delta at or below
	/// this threshold adds no acceleration.
	/// </summary>
	public float MouseAccelerationThreshold = 0.4f;
	public bool MouseAcceleration = false;
	protected Vector2 m_MouseMove = Vector2.zero;
	protected List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();
	/// <summary>
	/// Time at which the current field-of-view blend ends. FixedUpdate keeps calling UpdateZoom
	/// while Time.time is before it.
	/// </summary>
	protected float m_FinalZoomTime = 0.0f;

	// rendering
	public float RenderingFieldOfView = 60.0f;
	public float RenderingZoomDamping = 0.5f;

    // position
    public Vector3 PositionOffset = new Vector3(0.0f, 0.75f, 0.1f);
	/// <summary>
	/// Lowest local y the camera may reach. Refresh uses it as the position spring's MinState.y,
	/// and DoCameraCollision uses it as a hard clamp after the collision push.
	/// </summary>
	private float PositionGroundLimit = -1.5f;
	private float PositionSpringStiffness = 1.0f;
	private float PositionSpringDamping = 0.75f;
	private float PositionSpring2Stiffness = 1.0f;
	private float PositionSpring2Damping = 0.75f;
	private float PositionKneeling = 0.025f;
	/// <summary>
	/// Moves the camera's local position toward PositionOffset. The second spring is stepped
	/// alongside it, and the rotation spring's z state is added as roll in LateUpdate.
	/// </summary>
	public vp_Spring m_PositionSpring = null;
    public vp_Spring m_PositionSpring2 = null;

	// rotation
	public Vector2 RotationPitchLimit = new Vector2(-90.0f, 90.0f);
    public Vector2 RotationYawLimit =  new Vector2(-360.0f, 360.0f);
	public float RotationSpringStiffness = 0.01f;
	public float RotationSpringDamping = 0.25f;
	public float RotationKneeling = 0.025f;
	public float RotationStrafeRoll = 0.01f;
	protected vp_Spring m_RotationSpring = null;
	/// <summary>
	/// Accumulated look angles in degrees, which LateUpdate combines with m_InitialRotation. The
	/// m_pre_ fields hold the last accepted pair, used to roll back a NaN yaw or an is_stay_mouse
	/// frame.
	/// </summary>
	protected float m_Pitch = 0.0f;
	public float m_Yaw = 0.0f;
    protected float m_pre_Pitch = 0.0f;
    protected float m_pre_Yaw = 0.0f;
    /// <summary>
    /// The camera's starting yaw (x) and pitch (y), captured in Awake and added in LateUpdate.
    /// Setting Angle resets it to zero, so angles given there become absolute.
    /// </summary>
    protected Vector2 m_InitialRotation = Vector2.zero;

	// shake
	public Vector3 ShakeAmplitude = new Vector3(10f, 10f, 0f);
	/// <summary>
	/// A value of zero makes UpdateShakes do nothing.
	/// </summary>
	public float ShakeSpeed = 0f;
	protected Vector3 m_Shake = Vector3.zero;

	// bob
	public Vector4 BobRate = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);		// curve roundness
	public Vector4 BobAmplitude = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);	// curve depth
	public float BobInputVelocityScale = 1.0f;							// the smooth input velocity is multiplied by this
	public float BobMaxInputVelocity = 1000f;							// in case player (or earthquake) builds up a lot of input velocity, we
	public float BobStepThreshold = 10.0f;								// the bob must be moving faster than this for the step event to fire
	/// <summary>
	/// Invoked by DetectBobStep once per bob cycle, at the moment the vertical bob turns from
	/// falling to rising.
	/// </summary>
	public BobStepDelegate BobStepCallback;
	protected float m_LastUpBob = 0.0f;
	protected bool m_BobWasElevating = false;

	// impact
	protected float m_HighestFallSpeed = 0.0f;
	protected bool m_WasGroundedLastFrame = false;

	// earthquake
	protected Vector2 m_EarthQuakeMagnitude = Vector2.zero;
	/// <summary>
	/// Remaining quake time. UpdateEarthQuake counts it down by about one unit per second, and the
	/// effects fade over its last unit.
	/// </summary>
	protected float m_EarthQuakeTime = 0.0f;
	protected float m_EarthQuakeWeaponShakeFactor = 1.0f;
	protected float m_EarthQuakeCameraRollFactor = 0.0f;

	// external
	protected GameObject m_WeaponCamera = null;
	protected CharacterController Controller = null;
	protected vp_FPSPlayer player_comp = null;

	// weapons
	protected int m_CurrentWeaponID = 0;
	protected vp_FPSWeapon m_CurrentWeapon = null;
	protected vp_FPSShooter m_CurrentShooter = null;
	public GameObject ammo_label_obj;
    public UILabel ammo_label_comp;
    public GameObject max_ammo_label_obj;
    public UILabel max_ammo_label_comp;
    public GameObject stock_ammo_label_obj;
    public UILabel stock_ammo_label_comp;
    public GameObject change_weapon_label_obj;
    public UILabel change_weapon_label_comp;

    protected vp_Timer m_SwitchWeaponTimer = null;
	protected vp_Timer m_ShowWeaponTimer = null;
	/// <summary>
	/// Weapon objects found under the camera, sorted by name without regard to case in Awake.
	/// Weapon ID n refers to element n-1.
	/// </summary>
	public List<GameObject> m_Weapons = new List<GameObject>();
    /// <summary>
    /// Orders GameObjects by name, ignoring case, so weapon IDs follow name order and not hierarchy
    /// order.
    /// </summary>
    public class WeaponComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            return (new CaseInsensitiveComparer()).Compare(((GameObject)x).name, ((GameObject)y).name);
        }
    }

    protected AudioListener m_AudioListener;

    protected bool is_pause;
    /// <summary>
    /// Last ammo counts written to the HUD. Update rewrites the labels only when one of these
    /// differs from the shooter's current value.
    /// </summary>
    int pre_ammo_cnt;
    int pre_stock_ammo_cnt;
    /// <summary>
    /// World y of the camera when the controller last left the ground. DetectFallingImpact compares
    /// it with the landing height before dealing damage.
    /// </summary>
    public float last_grounded_height;

    Vector3 pre_pos;
    Vector3 pre_pre_pos;

    /// <summary>
    /// When set, the next mouse-look update throws away its change, restores the previous yaw and
    /// pitch, and clears the flag.
    /// </summary>
    public bool is_stay_mouse;
    /// <summary>
    /// Set during the touch loop when any touch lies in rpan. It is cleared at the end of each
    /// mobile look update, so it only reflects the current frame.
    /// </summary>
    public bool is_rpan_touched;

    #endregion

    #region properties

    /////////////////////////////////////////////////////////////////////////////////

    public int CurrentWeaponID
    {
        get { return m_CurrentWeaponID; }
    }


    /////////////////////////////////////////////////////////////////////////////////

    public vp_FPSWeapon CurrentWeapon
    {
        get { return m_CurrentWeapon; }
    }


    /////////////////////////////////////////////////////////////////////////////

    public vp_FPSShooter CurrentShooter
    {
        get { return m_CurrentShooter; }
    }


    /////////////////////////////////////////////////////////////////////////////

    public List<GameObject> Weapons
    {
        get { return m_Weapons; }
    }


    /////////////////////////////////////////////////////////////////////////////

    public AudioListener AudioListener
    {
        get { return m_AudioListener; }
    }


    /////////////////////////////////////////////////////////////////////////////

    public Vector3 PositionSpring
    {
        // The position spring's current state, which is the camera's spring-driven local offset.
        get { return m_PositionSpring.State; }
    }
    #endregion


    public Vector2 Angle
    {
        get
        {
            return new Vector2(m_Yaw, m_Pitch);
        }
        // Takes x as yaw and y as pitch in a 0-360 style, where values above 90 are wrapped to
        // negative; pitch is then stored negated. Example: (30, 350) gives y = -10, so m_Yaw
        // becomes 30 and m_Pitch becomes 10.
        set
        {
            if (value.y > 90.0f)
            {
                value.y -= 360;
            }
            m_InitialRotation = Vector3.zero;
            m_Yaw = value.x;
            m_Pitch = -value.y;
        }
    }

    /// <summary>
    /// Builds everything Start and Update rely on: labels, sensitivity, layers, the weapon camera,
    /// the weapon list and the springs. GameObject.Find only returns active objects, so the three
    /// label objects must be active in the scene under these exact names.
    /// </summary>
    void Awake()
	{
		base.Awake();

		RenderingFieldOfView = FmStatSharp.basic_fov;
        camera.fov = FmStatSharp.basic_fov;

        ammo_label_obj = GameObject.Find("ammo_label");
        ammo_label_comp = (UILabel)ammo_label_obj.GetComponent(typeof(UILabel));
        max_ammo_label_obj = GameObject.Find("max_ammo_label");
        max_ammo_label_comp = (UILabel)max_ammo_label_obj.GetComponent(typeof(UILabel));
        stock_ammo_label_obj = GameObject.Find("stock_ammo_label");
        stock_ammo_label_comp = (UILabel)stock_ammo_label_obj.GetComponent(typeof(UILabel));

        is_pause = false;

        // Example: a saved value of 1.2 on Android gives game_sensi 5.4 and touch sensitivity
        // 10.8, while game_pad_sensi stays at 1.2.
        game_sensi = MonoSingleton<ZDatabase>.instance.ReadEncFloat("data_sensi", 1.0f);
        game_pad_sensi = game_sensi;
        if (Application.platform == RuntimePlatform.Android)
        {
            game_sensi *= 4.5f;
        }
        home_game_sensi = game_sensi;
        sensitivityX = 2.0f * game_sensi;
        sensitivityY = 2.0f * game_sensi;
        Debug.Log("data_sensi : " + game_sensi.ToString());

        // The camera must sit directly under the object carrying vp_FPSPlayer, and the root of the
        // hierarchy must carry the CharacterController.
        player_comp = gameObject.transform.parent.GetComponent<vp_FPSPlayer>();
        Controller = transform.root.GetComponent<CharacterController>();

		m_InitialRotation = new Vector2(transform.eulerAngles.y, transform.eulerAngles.x);

		// disable firstperson body rendering for self because it is annoying
		// ..gun will follow camera because scene root object has camera as a child. ;)
		gameObject.transform.parent.gameObject.layer = 8;
		// Only the direct children of the parent are moved to layer 8, not deeper descendants. The
		// child named Scanner keeps its own layer.
		foreach (Transform trans in gameObject.transform.parent.transform)
        {
			if (trans.gameObject.name != "Scanner") {
                trans.gameObject.layer = 8;
            }
		}

		// exclude the weapon layer from the main camera
		camera.cullingMask &= -257;

		// Takes the first direct child that has a Camera as the weapon camera. It is placed at the
		// main camera's pose, clears only depth and draws on top at depth 1. It renders only mask
		// 256, the bit the main camera cleared with -257, and uses a 0.01 near plane.
		Camera c = null;
		foreach (Transform child in transform)
        {
			c = (Camera)child.GetComponent(typeof(Camera));
			if(c != null)
            {
				c.transform.localPosition = Vector3.zero;
				c.transform.localEulerAngles = Vector3.zero;
				c.clearFlags = CameraClearFlags.Depth;
				c.cullingMask = 256;
				c.depth = 1f;
				c.farClipPlane = 100f;
				c.nearClipPlane = 0.01f;
				c.fov = FmStatSharp.basic_fov;
				m_WeaponCamera = c.gameObject;
				break;
			}
		}

		// collect weapon children references
		vp_FPSWeapon[] weaponChildren = GetComponentsInChildren<vp_FPSWeapon>();
		// Each weapon is recorded and deactivated here. SetWeapon later reactivates the chosen
		// weapon's parent.
		foreach(vp_FPSWeapon wc in weaponChildren)
        {
			m_Weapons.Insert(m_Weapons.Count, wc.gameObject);
			wc.gameObject.SetActiveRecursively(false);
		}
		IComparer weaponSorter = new WeaponComparer();
		m_Weapons.Sort(weaponSorter.Compare);

		// setup springs
		m_PositionSpring = new vp_Spring(gameObject.transform, vp_Spring.TransformType.Position);
		m_PositionSpring.MinVelocity = 0.00001f;
		m_PositionSpring.RestState = PositionOffset;
		// Stiffness, damping and limits for all three springs are left to Refresh, which Start
		// calls.
		m_PositionSpring2 = new vp_Spring(gameObject.transform, vp_Spring.TransformType.PositionAdditive);
		m_PositionSpring2.MinVelocity = 0.00001f;
		m_RotationSpring = new vp_Spring(gameObject.transform, vp_Spring.TransformType.RotationAdditive);
		m_RotationSpring.MinVelocity = 0.00001f;

        // add listener so that we can hear audio clips externally from camera
        m_AudioListener = (AudioListener)gameObject.AddComponent("AudioListener");
	}


	/////////////////////////////////////////////////////////////////////////////////

	void Start()
	{
		// SetWeapon(1) picks the first weapon in name order and runs Refresh itself. The later
		// Refresh is needed when there are no weapons. SnapSprings then puts the springs at rest
		// at PositionOffset, and SnapZoom sets the field of view without blending.
		base.Start();

		if (m_Weapons.Count > 0) {
            SetWeapon(1);
        }

        Refresh();
		SnapSprings();
		SnapZoom();
        
        // Yaw is zeroed after setup, so the starting direction comes only from m_InitialRotation.
        m_Yaw = 0;
    }


	/////////////////////////////////////////////////////////////////////////////////

	void Update()
	{
        base.Update();

        // Look input is skipped while paused, but the ammo HUD below still updates.
        if( !is_pause )
		    UpdateMouseLook();

        if( m_CurrentShooter == null )
            return;

        // A max count of 999999 shows "--" in both labels. Each label is written only while it
        // differs, not every frame.
        if( m_CurrentShooter.AmmoMaxCount == 999999 )
        {
            if( ammo_label_comp.text != "--" )
            {
                ammo_label_comp.text = "--";
                stock_ammo_label_comp.text = "--";
            }
        }
        else
        {
            // The "--" check forces a rewrite after leaving an unlimited weapon, even if the
            // counts match the cached ones.
            if( pre_ammo_cnt != m_CurrentShooter.m_AmmoCount
            || pre_stock_ammo_cnt != m_CurrentShooter.stock_ammo_count  || ammo_label_comp.text == "--")
            {
                ammo_label_comp.text = m_CurrentShooter.m_AmmoCount.ToString();
                stock_ammo_label_comp.text = m_CurrentShooter.stock_ammo_count.ToString();
                pre_ammo_cnt = m_CurrentShooter.m_AmmoCount;
                pre_stock_ammo_cnt = m_CurrentShooter.stock_ammo_count;
            }
        }
    }

    public void pause_player()
	{
        is_pause = true;
	}

    public void pause_off_player()
	{
        is_pause = false;
    }

    void LateUpdate()
	{
        if (transform.parent == null)
            return;

		// While riding_titan_type is 2, all rotation is skipped this frame, so the parent and
		// camera keep whatever rotation they already have.
		if(player_comp.riding_titan_type == 2)
		{
			return;
		}

        // rotate the rigidbody
        Quaternion playerRotation = Quaternion.AngleAxis(m_Yaw + m_InitialRotation.x, Vector3.up);
        Quaternion localRotation = Quaternion.AngleAxis(0, Vector3.left);
        gameObject.transform.parent.transform.rotation = playerRotation * localRotation;

        // rotate the camera
        localRotation = Quaternion.AngleAxis(m_Pitch - m_InitialRotation.y, Vector3.left);
        gameObject.camera.transform.rotation = playerRotation * localRotation;

        // add spring roll to main camera roll
        gameObject.camera.transform.localEulerAngles += new Vector3(0, 0, m_RotationSpring.State.z);
    }

    /// <summary>
    /// Sets only the accumulated yaw. Unlike the Angle setter, m_InitialRotation is still added in
    /// LateUpdate.
    /// </summary>
    public void SetYaw(float p_yaw)
	{
        m_Yaw = p_yaw;
    }

	/////////////////////////////////////////////////////////////////////////////////

	void FixedUpdate()
	{
		// Order matters here. Forces are added before the springs step, and collision runs last so
		// that it corrects the position the springs just produced.
		if (m_FinalZoomTime > Time.time)
        {
			UpdateZoom();
		}

		UpdateForces();
		m_PositionSpring.FixedUpdate();
		m_PositionSpring2.FixedUpdate();

		m_RotationSpring.FixedUpdate();

		DoCameraCollision();
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void UpdateForces()
	{
		DetectFallingImpact();
		UpdateEarthQuake();
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void DetectFallingImpact()
	{
		// On the frame the controller leaves the ground, the takeoff height is recorded.
		if (!Controller.isGrounded && m_WasGroundedLastFrame)
		{
			last_grounded_height = gameObject.transform.position.y;
		}
		if (Controller.velocity.y < m_HighestFallSpeed)
		{
			m_HighestFallSpeed = Controller.velocity.y;
		}
		if (Controller.isGrounded && !m_WasGroundedLastFrame)
		{
            // Damage applies only when landing faster than 12 units/s downward, at least 5 units
            // below the takeoff height, outside edit mode and without set_fall protection.
            // Example: landing at -15.7 after a 6-unit drop deals Floor(15.7) = 15.
            if( -m_HighestFallSpeed > 12.0f && !is_no_fall_damage ){
                if( last_grounded_height - gameObject.transform.position.y >= 5.0f && !FmStatSharp.is_edit_mode ) {
                    player_comp.simple_Damage( (int)Mathf.Floor(-m_HighestFallSpeed), false );
                }
            }

			// The camera impact scales with frame time. At 60 fps a -15 landing passes 15, and it
			// runs on every landing, even one without damage.
			ApplyFallImpact(Mathf.Abs(m_HighestFallSpeed * (Time.smoothDeltaTime * 60.0f)));
			m_HighestFallSpeed = 0;
		}
		m_WasGroundedLastFrame = Controller.isGrounded;
    }

    /// <summary>
    /// Toggles fall-damage protection and zeroes the takeoff height. Until the controller leaves
    /// the ground again, the drop check measures against y = 0.
    /// </summary>
    public void set_fall( bool p_fall )
    {
        is_no_fall_damage = p_fall;
        last_grounded_height = 0;
    }

    bool is_no_fall_damage;

	/////////////////////////////////////////////////////////////////////////////////

	protected void DoCameraCollision()
	{
		// Casts a line from a point PositionOffset.y above the controller's origin to the camera
		// position, pushed outward by the controller radius. A non-trigger hit pulls the camera
		// back to one radius short of the hit point.
		Vector3 offset = Controller.transform.TransformPoint(0, PositionOffset.y, 0);

		Vector3 origin = transform.position + (transform.position - offset).normalized * Controller.radius;

		RaycastHit sweepHit;
		if (Physics.Linecast(offset, origin, out sweepHit, -805454081))
        {
            if( sweepHit.collider.isTrigger == false ) {
			    transform.position = sweepHit.point - (sweepHit.point - offset).normalized * Controller.radius;
            }
		}

		// prevent camera to go under player center
		if (transform.localPosition.y < PositionGroundLimit)
        {
			transform.localPosition = new Vector3(transform.localPosition.x, PositionGroundLimit, transform.localPosition.z);
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void ApplyFallImpact(float impact)
	{
		// Position impact is smoothed once and rotation impact twice. Example: impact 15 gives
		// 0.375 for both; position becomes about 0.32, and rotation becomes about 0.32 and then
		// about 0.24, giving a roll of about ±0.47.
		float inPositionImpact = impact * PositionKneeling;
		float inRotationImpact = impact * RotationKneeling;
        inPositionImpact = Mathf.SmoothStep(0, 1, inPositionImpact);
		inPositionImpact = Mathf.Clamp01(inPositionImpact);
		inRotationImpact = Mathf.SmoothStep(0, 1, inRotationImpact);
		inRotationImpact = Mathf.SmoothStep(0, 1, inRotationImpact);
		inRotationImpact = Mathf.Clamp01(inRotationImpact);

		if (m_PositionSpring != null)
        {
			m_PositionSpring.AddForce(new Vector3(0, -inPositionImpact, 0));
		}

		if (m_RotationSpring != null)
        {
			// The roll side is random, so repeated landings tip the view either way.
			float random = (Random.value > 0.5f) ? inRotationImpact * 2 : -(inRotationImpact * 2);
			m_RotationSpring.AddForce(new Vector3(0, 0, random));
		}

		if (m_CurrentWeapon != null)
        {
			m_CurrentWeapon.ApplyFallImpact(inPositionImpact);
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddForce(Vector3 force)
	{
		// Pushes the absolute position spring. AddForce2 pushes the second spring instead, whose
		// floor Refresh sets lower.
		m_PositionSpring.AddForce(force);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddForce2(Vector3 force)
	{
		m_PositionSpring2.AddForce(force);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddForce2(float x, float y, float z)
	{
		AddForce2(new Vector3(x, y, z));
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddRollForce(float force)
	{
		// Roll goes into the z axis of the rotation spring, the only axis LateUpdate reads back.
		m_RotationSpring.AddForce(new Vector3(0, 0, force));
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddRotationForce(Vector3 force)
	{
		m_RotationSpring.AddForce(force);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void AddRotationForce(float x, float y, float z)
	{
		AddRotationForce(new Vector3(x, y, z));
	}


    void OnGUI()
    {
        // Depends only on screen size, so the area follows resolution changes.
        rpan = new Rect(Screen.width / 3, 0, Screen.width/3*2, Screen.height);
    }

	/////////////////////////////////////////////////////////////////////////////////

	protected void UpdateMouseLook()
	{
        if (!FmStatSharp.isMobile)
        {
            m_MouseMove.x = Input.GetAxisRaw( "Mouse X" ) * game_sensi;
            m_MouseMove.y = Input.GetAxisRaw( "Mouse Y" ) * game_sensi;
        }
        else
        {
            if (Input.touches.Length > 0)
            {
                // Every touch inside rpan overwrites the move, so with several touches inside it
                // the last one wins. Touch deltas are scaled by deltaTime and by the touch
                // sensitivities.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    Vector2 touchPosition = touch.position;
                    Vector2 guiPosition = new Vector2(touchPosition.x, Screen.height - touchPosition.y);

					if(rpan.Contains(guiPosition))
					{
						{
		                    Vector2 tdeltaPosition = Input.touches[ i ].deltaPosition;
		                    float x = tdeltaPosition.x * sensitivityX * Time.deltaTime;
		                    m_MouseMove.x = invertX ? x : x;
		                    float y = tdeltaPosition.y * sensitivityY * Time.deltaTime;
		                    m_MouseMove.y = invertY ? y : y;

                            if( !player_comp.is_fire )
                                player_comp.is_not_fire = true;
                            is_rpan_touched = true;
						}
					}
                }
            }
            else
            {
                // With no touches, look movement stops and firing is ended.
                m_MouseMove.y = 0;
                m_MouseMove.x = 0;

                player_comp.end_fire();
                player_comp.is_not_fire = false;
            }

            // Touches that all lie outside rpan are handled the same as no touches.
            if( !is_rpan_touched )
            {
                m_MouseMove.y = 0;
                m_MouseMove.x = 0;

                player_comp.end_fire();
                player_comp.is_not_fire = false;
            }


            is_rpan_touched = false;
        }

        // A stick beyond the 0.15 dead zone replaces the mouse or touch value for that axis, at
        // half of game_pad_sensi.
        if( Mathf.Abs( cInput.GetAxisRaw("LookH") ) > 0.15 )
        {
            m_MouseMove.x = cInput.GetAxisRaw("LookH") * game_pad_sensi * 0.5f;
        }
        if( Mathf.Abs( cInput.GetAxisRaw("LookV") ) > 0.15 )
        {
            m_MouseMove.y = cInput.GetAxisRaw("LookV") * game_pad_sensi * 0.5f;
        }

		MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
		MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

		// removes samples that are smoothed enough
		while (m_MouseSmoothBuffer.Count > this.MouseSmoothSteps)
        {
			m_MouseSmoothBuffer.RemoveAt(0);
		}

		// adds the current sample to the smooth buffer
		m_MouseSmoothBuffer.Add(m_MouseMove);

        float weight = 1f;
		Vector2 smoothMove = Vector2.zero;
		float weightSum = 0f;
		// Walks from newest to oldest, skipping index 0, with weights 1, w, w² and so on, where w
		// = MouseSmoothWeight / m_Delta. Example: weight 0.5, m_Delta 1, samples a, b, c with c
		// newest gives (c + 0.5b) / 1.5. With a single sample the loop does not run, and the move
		// is zero.
		for (int i = m_MouseSmoothBuffer.Count - 1; i > 0; i--)
        {
			smoothMove += (m_MouseSmoothBuffer[i] * weight);
			weightSum += (1f * weight);
			weight *= MouseSmoothWeight / m_Delta;
		}
		weightSum = Mathf.Max(1f, weightSum);
		smoothMove /= weightSum;

		float inAccel = 0f;
		float absMoveX = Mathf.Abs(smoothMove.x);
		float absMoveY = Mathf.Abs(smoothMove.y);

		if (MouseAcceleration)
        {
			// Acceleration is the smoothed move length per m_Delta, set to zero at or below the
			// threshold. It is added to the sensitivity of both axes.
			inAccel = Mathf.Sqrt((absMoveX * absMoveX) + (absMoveY * absMoveY)) / m_Delta;
            inAccel = (inAccel <= MouseAccelerationThreshold) ? 0.0f : inAccel;
		}

        // Increment yaw and pitch.
		m_Yaw += smoothMove.x * (MouseSensitivity.x + inAccel);
		m_Pitch += smoothMove.y * (MouseSensitivity.y + inAccel);

        // A NaN yaw, or a frame marked with is_stay_mouse, restores the last accepted angles, so a
        // bad value never reaches the clamps or the transform.
        if(float.IsNaN(m_Yaw) || is_stay_mouse)
        {
            m_Yaw = m_pre_Yaw;
            m_Pitch = m_pre_Pitch;
            is_stay_mouse = false;
        }
        else
        {
            m_pre_Yaw = m_Yaw;
            m_pre_Pitch = m_Pitch;
        }

		// Each angle is wrapped once by 360 and then clamped. With the default ±360 yaw limits,
		// -370 becomes -10. With the default ±90 pitch limits, 100 clamps to 90.
		m_Yaw = m_Yaw<-360.0f? m_Yaw += 360.0f : m_Yaw;
		m_Yaw = m_Yaw>360.0f? m_Yaw -= 360.0f : m_Yaw;
		m_Yaw = Mathf.Clamp(m_Yaw, RotationYawLimit.x, RotationYawLimit.y);

		m_Pitch = m_Pitch<-360.0f? m_Pitch += 360.0f : m_Pitch;
		m_Pitch = m_Pitch>360.0f? m_Pitch -= 360.0f : m_Pitch;
		m_Pitch = Mathf.Clamp(m_Pitch, RotationPitchLimit.x, RotationPitchLimit.y);
    }
    

	/////////////////////////////////////////////////////////////////////////////////

	protected void UpdateZoom()
	{
		RenderingZoomDamping = Mathf.Max(RenderingZoomDamping, 0.01f);
		// Example: with damping 0.5 and 0.25 s left, delta is 0.5. The blend starts from the
		// current fov each step, so it closes in faster than linearly.
		float delta = 1.0f - (m_FinalZoomTime - Time.time) / RenderingZoomDamping;
		this.gameObject.camera.fov = Mathf.SmoothStep(this.gameObject.camera.fov, RenderingFieldOfView, delta);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void Zoom()
	{
		// Starts a blend lasting RenderingZoomDamping seconds. UpdateZoom reads
		// RenderingFieldOfView on every step, so changing it during the blend changes the target.
		m_FinalZoomTime = Time.time + RenderingZoomDamping;
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SnapZoom()
	{
        // Sets the field of view immediately. A blend still pending from Zoom can still run
        // against it.
        this.gameObject.camera.fov = RenderingFieldOfView;
    }


	/////////////////////////////////////////////////////////////////////////////////

	protected void UpdateShakes()
	{
		// Removes last step's shake before adding the new one. This keeps the shake swinging
		// around the input-driven angles instead of drifting away from them.
		if (ShakeSpeed != 0.0f)
        {
			m_Yaw -= m_Shake.x;
			m_Pitch -= m_Shake.y;

			// shake
			m_Shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(ShakeSpeed), ShakeAmplitude);

			// add to yaw and pitch
			m_Yaw += m_Shake.x;
			m_Pitch += m_Shake.y;

			// add roll shake
			m_RotationSpring.AddForce(0.0f, 0.0f, m_Shake.z);
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void DoBob(float speed)
	{
		if(BobAmplitude == Vector4.zero || BobRate == Vector4.zero)
        {
			return;
		}

		speed = Mathf.Min(speed * BobInputVelocityScale, BobMaxInputVelocity);						// in case player has LOTS of velocity
		speed = Mathf.Round(speed * 1000.0f) / 1000.0f;												// stepthreshold can work properly
		// Amplitudes are scaled by 0.0001, rates by 10, and the first vertical term is negated.
		// Example: speed 5 with BobAmplitude.y 100 swings by ±0.05.
		float vertCurvePos = speed * (BobAmplitude.y * 0.0001f * -1.0f);
		float vertPosition = Mathf.Cos(Time.time * (BobRate.y * 10.0f)) * (vertCurvePos);
		float horizCurvePos = speed * (BobAmplitude.x * 0.0001f);
		float horizPosition = Mathf.Cos(Time.time * (BobRate.x * 10.0f)) * (horizCurvePos);
		vertCurvePos = speed * (BobAmplitude.z * 0.0001f);
		float vertPosition2 = Mathf.Cos(Time.time * (BobRate.z * 10.0f)) * (vertCurvePos);
		float rollCurvePos = speed * (BobAmplitude.w * 0.0001f);
		float rollPosition = Mathf.Cos(Time.time * (BobRate.w * 10.0f)) * (rollCurvePos);

		// add positions to springs
		m_PositionSpring.AddForce(new Vector3(horizPosition, vertPosition, vertPosition2));
		m_RotationSpring.AddForce(new Vector3(0, 0, rollPosition));

		DetectBobStep(speed, vertPosition);
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void DetectBobStep(float speed, float upBob)
	{
		// don't bother if someone isn't listening
		if (BobStepCallback == null)
        {
			return;
		}

		// don't fire off if the player is barely moving
		if(speed < BobStepThreshold)
        {
			return;
		}

		// if the camera is rising then we're stepping down on a foot, etc etc
		bool bobElevating = (m_LastUpBob < upBob) ? true : false;
		m_LastUpBob = upBob;

		// player just passed the middle of the stepping motion if he was descending and is now elevating
		if(bobElevating && !m_BobWasElevating)
        {
			BobStepCallback();
		}

		m_BobWasElevating = bobElevating;
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void DoSwaying(Vector3 velocity)
	{
		// Velocity is divided by 60 and turned into camera-local space. Only its sideways x part
		// becomes roll.
		Vector3 relativeVelocity = transform.InverseTransformDirection(velocity / 60.0f);
        
		AddRollForce(relativeVelocity.x * RotationStrafeRoll);
	}


	/////////////////////////////////////////////////////////////////////////////////

	protected void UpdateEarthQuake()
	{
		if(m_EarthQuakeTime <= 0.0f)
        {
			return;
		}

		// Counts down about one unit per second at any frame rate. This happens even while
		// airborne, so time in the air still shortens the quake.
		m_EarthQuakeTime -= 0.0166f * (60 * Time.deltaTime);

		// Forces apply only on the ground. The shake uses magnitude x for both its x and z, and
		// like the bounce it is scaled by Min(time, 1), so it fades over the final unit.
		if(!Controller.isGrounded)
        {
			return;
		}

		// shake it baby
		Vector3 shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(1.0f), new Vector3(m_EarthQuakeMagnitude.x, 0, m_EarthQuakeMagnitude.x)) * Mathf.Min(m_EarthQuakeTime, 1.0f);

		// add bounce effect
		float bounce = 0.0f;
		// About 30% of steps add a vertical bounce. It points down when the spring is at or above
		// rest and up otherwise.
		if(Random.value < 0.3f)
        {
			bounce = Random.Range(0, m_EarthQuakeMagnitude.y * 0.35f) * Mathf.Min(m_EarthQuakeTime, 1.0f);
			if(m_PositionSpring.State.y >= m_PositionSpring.RestState.y)
            {
				bounce = -bounce;
			}
		}

		// adjust springs
		m_PositionSpring.AddForce(shake);
		m_RotationSpring.AddForce(new Vector3(0, 0, -shake.x * 2) * m_EarthQuakeCameraRollFactor);
		if (m_CurrentWeapon != null)
        {
            m_CurrentWeapon.AddForce(new Vector3(0, 0, -shake.z * 0.015f) * m_EarthQuakeWeaponShakeFactor, new Vector3(bounce * 2.0f, -shake.x, shake.x * 2) * m_EarthQuakeWeaponShakeFactor);
		}

		m_PositionSpring.AddForce(new Vector3(0, bounce, 0));
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void DoEarthQuake(float x, float y, float duration, float weaponShakeFactor = 1, float cameraRollFactor = 0)
	{
		// Replaces any running quake rather than adding to it.
		m_EarthQuakeMagnitude = new Vector2(x, y);
		m_EarthQuakeTime = duration;
		m_EarthQuakeWeaponShakeFactor = weaponShakeFactor;
		m_EarthQuakeCameraRollFactor = cameraRollFactor;
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void StopEarthQuake()
	{
		m_EarthQuakeTime = 0.0f;
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void DoBomb(float force)
	{
		// Example: force 2 pushes the second spring by (2, -8, 2), rolls 1 to 3.5 either way, and
		// starts a (1, 1) quake for 1 unit of time.
		DoBomb(new Vector3(1.0f, -4.0f, 1.0f) * force, 1.0f, 3.5f,  new Vector2(force * 0.5f, force * 0.5f), 1.0f, 0.25f, 0.5f, Vector3.zero, new Vector3(-0.3f, 0.1f, 0.5f) * force);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void DoBomb(Vector3 positionForce, float minRollForce, float maxRollForce, Vector2 earthQuakeForce, float earthQuakeTime, float earthQuakeWeaponShakeFactor, float earthQuakeCameraRollFactor, Vector3 weaponPositionForce, Vector3 weaponRotationForce)
	{
		AddForce2(positionForce);

		float roll = Random.Range(minRollForce, maxRollForce);
		if(Random.value > 0.5f)
        {
			roll = -roll;
		}

		AddRollForce(roll);
		DoEarthQuake(earthQuakeForce.x, earthQuakeForce.y, earthQuakeTime, earthQuakeWeaponShakeFactor, earthQuakeCameraRollFactor);
		if (CurrentWeapon != null)
			CurrentWeapon.AddForce(weaponPositionForce, weaponRotationForce);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void DoStomp(float force)
	{
		// Only the second position spring and the weapon's rotation are pushed. There is no roll
		// or quake.
		AddForce2(new Vector3(0, -1, 0) * force);
		if (CurrentWeapon != null)
			CurrentWeapon.AddForce(Vector3.zero, new Vector3(-0.25f, 0, 0) * force);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public override void Refresh()
	{
		// don't call in edit mode
		if(!Application.isPlaying)
        {
			return;
		}

		// update spring stiffness values
		m_PositionSpring.Stiffness = new Vector3(PositionSpringStiffness, PositionSpringStiffness, PositionSpringStiffness);
		m_RotationSpring.Stiffness = new Vector3(RotationSpringStiffness, RotationSpringStiffness, RotationSpringStiffness);
		m_PositionSpring2.Stiffness = new Vector3(PositionSpring2Stiffness, PositionSpring2Stiffness, PositionSpring2Stiffness);

		// update spring damping values
		m_PositionSpring.Damping = Vector3.one - new Vector3(PositionSpringDamping, PositionSpringDamping, PositionSpringDamping);
		// The damping fields say how much motion to remove, and each spring gets 1 minus that
		// value. Example: 0.75 becomes 0.25.
		m_RotationSpring.Damping = Vector3.one - new Vector3(RotationSpringDamping, RotationSpringDamping, RotationSpringDamping);
		m_PositionSpring2.Damping = Vector3.one - new Vector3(PositionSpring2Damping, PositionSpring2Damping, PositionSpring2Damping);

		// update cam height
		m_PositionSpring.MinState.y = PositionGroundLimit;
		m_PositionSpring.RestState = PositionOffset;
		// The second spring's floor is measured relative to the rest offset. With the defaults,
		// -0.75 + -1.5 gives -2.25.
		m_PositionSpring2.MinState.y = -PositionOffset.y + PositionGroundLimit;

		// finally, call zoom so that it will adjust to rendering fov
		Zoom();

		if (CurrentWeapon != null)
        {
			CurrentWeapon.Refresh();
		}
		if (CurrentShooter != null)
        {
			CurrentShooter.Refresh();
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SetAngle(float yaw, float pitch)
	{
		// Goes through the Angle setter, so pitch is wrapped and negated and m_InitialRotation is
		// cleared.
		Angle = new Vector2(yaw, pitch);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SnapSprings()
	{
		// Puts the position and rotation springs straight at rest. The second position spring is
		// not snapped here; StopSprings only stops it.
		if (m_PositionSpring != null)
        {
			m_PositionSpring.RestState = PositionOffset;
			m_PositionSpring.State = PositionOffset;
			m_PositionSpring.Stop();
		}

		if (m_RotationSpring != null)
        {
			m_RotationSpring.RestState = Vector3.zero;
			m_RotationSpring.State = Vector3.zero;
			m_RotationSpring.Stop();
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void StopSprings()
	{
		if (m_PositionSpring != null)
        {
			m_PositionSpring.Stop();
		}

        if ( m_PositionSpring2 != null )
        {
            m_PositionSpring2.Stop();
        }

        if (m_RotationSpring != null)
        {
			m_RotationSpring.Stop();
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SwitchWeapon(int weapon, WeaponSwitchDelegate callback = null)
	{
		// Timeline: at once, firing is blocked and the old weapon moves to its exit offsets; after
		// 0.15 s the new weapon is set at its exit offsets; after another 0.15 s it moves to its
		// defaults, plays its wield sound and the callback runs.
		if (CurrentShooter != null)
        {
			CurrentShooter.PreventFiring(0.5f);
			CurrentShooter.muzzle_off();
		}

		if (CurrentWeapon != null)
        {
			CurrentWeapon.StateManager.Reset();
			CurrentWeapon.PositionOffset = CurrentWeapon.PositionExitOffset;
			CurrentWeapon.RotationOffset = CurrentWeapon.RotationExitOffset;
			CurrentWeapon.Refresh();

			if (CurrentWeapon.audio != null && CurrentWeapon.SoundUnWield != null)
            {
				CurrentWeapon.audio.pitch = 1.0f;
				CurrentWeapon.audio.PlayOneShot(CurrentWeapon.SoundUnWield);
			}
		}

		// Cancels pending timers from an earlier switch so that two switches cannot interleave.
		CancelWeaponSwitch();

        m_SwitchWeaponTimer = vp_Timer.In(0.15f, delegate () { 

			// bring out new weapon
			SetWeapon(weapon);

			if (CurrentShooter != null)
            {
				CurrentShooter.PreventFiring(0.5f);
			}
			if (CurrentWeapon != null)
            {
				CurrentWeapon.RotationOffset = CurrentWeapon.RotationExitOffset;
				CurrentWeapon.PositionOffset = CurrentWeapon.PositionExitOffset;
				CurrentWeapon.SnapSprings();
				CurrentWeapon.SnapPivot();
				CurrentWeapon.SnapZoom();
				CurrentWeapon.Refresh();
			}

			m_ShowWeaponTimer = vp_Timer.In(0.15f, delegate () {
				if (CurrentWeapon != null)
                {
					CurrentWeapon.PositionOffset = CurrentWeapon.DefaultPosition;
					CurrentWeapon.RotationOffset = CurrentWeapon.DefaultRotation;
					CurrentWeapon.Refresh();
					if (CurrentWeapon.audio != null && CurrentWeapon.SoundWield != null)
                    {
						CurrentWeapon.audio.pitch = 1.0f;
						CurrentWeapon.audio.PlayOneShot(CurrentWeapon.SoundWield);
					}
				}
				if (callback != null)
                {
					callback();
				}
			});
		});
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void CancelWeaponSwitch()
	{
		if (m_SwitchWeaponTimer != null)
        {
			m_SwitchWeaponTimer.Cancel();
		}

		if (m_ShowWeaponTimer != null)
        {
			m_ShowWeaponTimer.Cancel();
		}
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SetWeapon(int i)
	{
		// make sure we have the right object references
		if (m_Weapons.Count < 1)
        {
			Debug.LogError("Error: Tried to set weapon with an empty weapon list.");
			return;
		}
		// IDs are 1-based. 0 is accepted and leaves no weapon, and m_Weapons.Count is the highest
		// valid ID.
		if (i < 0 || i > m_Weapons.Count)
        {
			Debug.LogError("Error: Weapon list does not have a weapon with index: " + i);
			return;
		}
		// Because the current weapon is cleared first, the first pass of DeactivateWhenSilent
		// treats no child as current.
		m_CurrentWeapon = null;

		// hide all weapon objects
		foreach (Transform child in transform)
        {
			// Every direct child except the weapon camera is hidden, including the container of
			// the weapon about to be selected.
			if(child.gameObject != m_WeaponCamera)
            {
				DeactivateWhenSilent(child);
			}
		}

		m_CurrentShooter = null;
		m_CurrentWeaponID = i;

		// enable weapon object and get references
		if (m_CurrentWeaponID > 0)
        {
			// Reactivates the parent of the chosen weapon object, which the hide loop above may
			// just have deactivated.
			m_Weapons[m_CurrentWeaponID - 1].transform.parent.gameObject.SetActiveRecursively(true);
			m_CurrentWeapon = (vp_FPSWeapon)m_Weapons[m_CurrentWeaponID-1].GetComponentInChildren(typeof(vp_FPSWeapon));
			m_CurrentShooter = (vp_FPSShooter)m_Weapons[m_CurrentWeaponID-1].GetComponentInChildren(typeof(vp_FPSShooter));

            if (m_CurrentShooter != null)
                if (m_CurrentShooter.AmmoMaxCount == 999999)
                    max_ammo_label_comp.text = "--";
                else
                    max_ammo_label_comp.text = m_CurrentShooter.AmmoMaxCount.ToString();

            if (m_CurrentWeapon != null)
            {
                if( m_CurrentShooter != null && m_CurrentShooter.MuzzleFlash != null )
                {
                    m_CurrentShooter.MuzzleFlash.SetActiveRecursively( true );
                }
                if (m_CurrentWeapon.gameObject.renderer != null)
                {
                    m_CurrentWeapon.gameObject.renderer.enabled = true;
                }
                CurrentWeapon.PositionOffset = CurrentWeapon.DefaultPosition;
                CurrentWeapon.RotationOffset = CurrentWeapon.DefaultRotation;
                m_CurrentWeapon.SetPivotVisible(false);
            }
        }

		// re-calibrate components to current setings
		Refresh();
	}
	/// <summary>
	/// If the object plays a non-looping sound, its renderers are hidden and the check repeats
	/// every 0.1 s until the sound ends. Then the renderers are re-enabled and the object is
	/// deactivated. If a retry finds the object holds the current weapon, it is only reshown.
	/// </summary>
	protected void DeactivateWhenSilent(Transform t)
	{

        if (t.gameObject.active)
		{
			AudioSource[] aSources = t.GetComponentsInChildren<AudioSource>();
			foreach(AudioSource a in aSources)
			{
				if(a.isPlaying == true && a.loop == false)
                {
					if(CurrentWeapon != null && CurrentWeapon.transform.parent.gameObject == t.gameObject)
                    {
						Renderer[] shownRenderers = t.GetComponentsInChildren<Renderer>();
						foreach(Renderer r in shownRenderers)
                        {
							r.enabled = true;
						}
						return;
					}

					Renderer[] hiddenRenderers = t.GetComponentsInChildren<Renderer>();
					foreach(Renderer r in hiddenRenderers)
                    {
						r.enabled = false;
					}
					
					vp_Timer.In(0.1f, delegate () {
						DeactivateWhenSilent(t);
					});

					return;
				}
			}
		}

		Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			r.enabled = true;
		}

		t.gameObject.SetActiveRecursively(false);
	}


	/////////////////////////////////////////////////////////////////////////////////

	public void SetWeaponLayer(int layer)
	{
		// Ignores IDs outside 1..Count, including 0 for no weapon.
		if(m_CurrentWeaponID < 1 || m_CurrentWeaponID > m_Weapons.Count)
        {
			return;
		}

		vp_Layer.Set(m_Weapons[m_CurrentWeaponID - 1], layer, true);
	}


	/// <summary>
	/// Signatures for BobStepCallback and for the optional callback that SwitchWeapon runs once the
	/// new weapon is shown.
	/// </summary>
	public delegate void BobStepDelegate();
	public delegate void WeaponSwitchDelegate();
}
