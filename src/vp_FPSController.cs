/*
 * Moves a first-person character each frame through a CharacterController by combining three parts
 * into one displacement: a damped motor throttle, a damped external force and a fall speed. Input
 * arrives as per-frame flags set by MoveForward, MoveBack and the other move methods, called
 * directly or through held mobile-button flags polled in check_mobile_move. UpdateMoves turns
 * those flags into throttle and then clears them, so they must be set again before every Update.
 * After each Move, the distance the collider was blocked is fed back into throttle and external
 * force, so pressing into a wall does not keep building speed. The class also measures landing
 * impact, swaps collider height for the compact stance, runs a timed speed boost and sends walk
 * and stop animation messages, both locally and over the network.
 */
using System;
using Pathfinding;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class vp_FPSController : vp_Component
{
	public CharacterController m_Controller;
	protected vp_FPSPlayer m_player_comp;
	public GameObject hand_anim_obj;

	/// <summary>
	/// Non-zero only on the frame the controller lands, where it holds the negated peak downward
	/// fall speed of that fall.
	/// </summary>
	public float FallImpact
	{
		get
		{
			return m_FallImpact;
		}
	}
	
	public float MotorAcceleration = 0.5f;
	public float MotorDamping = 0.1f;
	public float MotorJumpForce = 0.25f;
	public float MotorAirSpeed = 0.7f;

	public float MotorSlopeSpeedUp = 1.0f;
	public float MotorSlopeSpeedDown = 1.0f;

	/// <summary>
	/// Recomputed in every UpdateMoves call: it scales acceleration by the diagonal correction,
	/// boost, stance, slope or air control, and the frame delta.
	/// </summary>
	protected float m_MoveFactor = 1f;
	
	/// <summary>
	/// Displacement per delta unit from input and jumping; Update divides it by the damping each
	/// frame and the collision absorption cancels its blocked part.
	/// </summary>
	public Vector3 m_MotorThrottle = Vector3.zero;
	
	public Vector3 Velocity
	{
		get
		{
			return m_Controller.velocity;
		}
	}

	public CharacterController CharacterController
	{
		get
		{
			return m_Controller;
		}
	}

	public bool Compact
	{
		get
		{
			return m_Compact;
		}

		set
		{
			m_Compact = value;
		}
	}


	protected bool m_MoveForward = false;
	protected bool m_MoveLeft = false;
	protected bool m_MoveRight = false;
	protected bool m_MoveBack = false;
	protected bool m_MoveUp = false;
	protected bool m_MoveDown = false;
	/// <summary>
	/// boost_speed_time counts down in seconds; while it is positive, global_speed is
	/// global_base_speed times 1.5.
	/// </summary>
	protected float boost_speed_time = 0f;
	protected float global_speed = 1f;
	protected float global_base_speed = 1f;

	public float PhysicsForceDamping = 0.05f;
	public float PhysicsPushForce = 5.0f;
	public float PhysicsWallBounce = 0.0f;
	public float PhysicsGravityModifier = 0.2f;

	/// <summary>
	/// Built up through AddForce and damped each Update the same way as the throttle.
	/// </summary>
	protected Vector3 m_ExternalForce = Vector3.zero;

	/// <summary>
	/// Vertical speed per delta unit, negative downward; m_LastFallSpeed keeps the previous
	/// airborne value so a growing fall can be detected.
	/// </summary>
	public float m_FallSpeed = 0f;
	public float m_LastFallSpeed = 0f;
	protected float m_HighestFallSpeed = 0f;
	protected float m_FallImpact = 0f;
	
	protected bool m_WasGroundedLastFrame = true;


	protected bool m_Compact = false;
	/// <summary>
	/// Filled in once in Awake from the collider's starting height; the compact values are 70% of
	/// the normal ones.
	/// </summary>
	protected float m_NormalHeight = 0.0f;
	protected float m_CompactHeight = 0.0f;
	protected Vector3 m_NormalCenter = Vector3.zero;
	protected Vector3 m_CompactCenter = Vector3.zero;

	public bool is_buried;
	public bool in_water;
	public bool is_ladder;
	
	public GameObject camera_obj;
	public bool is_dead;
	public bool is_fly;

    /// <summary>
    /// Held states from the mobile buttons (start_* and end_*); unlike the m_Move flags they
    /// persist and are applied again every frame.
    /// </summary>
    private bool fow_pressed;
    private bool back_pressed;
    private bool left_pressed;
    private bool right_pressed;

    public float target_damp = 0.1f;
    public float target_damp_speed = 0.1f;

    public float target_car_speed = 0.1f;
    public float target_car_speed_delta = 0.1f;
    public float car_speed = 1.1f;

    private void Awake()
	{
		base.Awake();
		
		m_Controller = gameObject.GetComponent<CharacterController>();
		m_player_comp = gameObject.GetComponent<vp_FPSPlayer>();
		
		// Found by name once; Update sends it messages every frame, so an object with this name
		// must exist.
		hand_anim_obj = GameObject.Find("hand_weapons");

		m_NormalHeight = CharacterController.height;
		// A center at half height keeps the capsule bottom at the transform origin: height 2 gives
		// center y 1, and compact height 1.4 gives center 0.7.
		m_NormalCenter = new Vector3(0.0f, m_NormalHeight * 0.5f, 0.0f);

		m_CompactHeight = m_NormalHeight * 0.7f;
		m_CompactCenter = m_NormalCenter * 0.7f;
		
		camera_obj = GameObject.Find("FPSCamera");

		// Example: a global speed setting of 2 gives 1 + 0.4 = 1.4.
		global_speed = 1 + GameParams.GetGlobalSpeed () * 0.2f;
		global_base_speed = global_speed;
	}


	private void Update()
	{
		base.Update();

        // With this riding type the whole update is skipped, including damping, gravity and the
        // stance switch.
        if(m_player_comp.riding_titan_type == 2)
        {
            return;
        }

        // Must run before UpdateMoves so that held mobile buttons set this frame's move flags.
        check_mobile_move();

        if(m_MoveForward || m_MoveLeft || m_MoveRight || m_MoveBack)
        {
            if(m_Controller.isGrounded)
            {
                hand_anim_obj.SendMessage("start_walk");
            }
        }
        else
        {

            hand_anim_obj.SendMessage("stop_walk");
        }

		check_boost_speed();

		UpdateMoves();

		Vector3 horisontalForce = Vector3.zero;

		// With MotorDamping 0.1 and an m_Delta of 1, each throttle component shrinks to about 91%
		// per frame.
		float motorDampMultiplier = 1.0f + MotorDamping * m_Delta;

		// Only upward vertical throttle is damped; a negative y is left unchanged.
		m_MotorThrottle.y = (m_MotorThrottle.y > 0f ? m_MotorThrottle.y / motorDampMultiplier : m_MotorThrottle.y);
		m_MotorThrottle.x /= motorDampMultiplier;
		m_MotorThrottle.z /= motorDampMultiplier;

        // Tiny remainders are snapped to zero so damping does not leave endless sub-visible drift.
        if(Mathf.Abs(m_MotorThrottle.x) < 0.0001f)
        {
			m_MotorThrottle.x = 0.0f;
		}
        if(Mathf.Abs(m_MotorThrottle.y) < 0.0001f)
        {
			m_MotorThrottle.y = 0.0f;
		}
        if (Mathf.Abs(m_MotorThrottle.z) < 0.0001f)
        {
			m_MotorThrottle.z = 0.0f;
		}

		float forceDampMultiplier = 1f + PhysicsForceDamping * m_Delta;
		m_ExternalForce /= forceDampMultiplier;

        // Branch order decides priority: buried, dead, grounded, water, flying, ladder, then free
        // fall. Only free fall builds speed over time; the other branches set a constant value.
        if (is_buried && !FmStatSharp.is_dedicated)
        {
			m_FallSpeed = 0;
			// Lifts the player one unit per frame for as long as is_buried stays set.
			transform.position = transform.position + new Vector3 (0, 1f, 0);
		}
        else if(is_dead)
        {
            m_FallSpeed = 0;
        }
        else if (m_Controller.isGrounded && m_FallSpeed <= 0) 
        {
			m_FallSpeed = (Physics.gravity.y * (PhysicsGravityModifier * 0.002f)); 
		} 
		else if (in_water)
		{
			m_FallSpeed = (Physics.gravity.y * (PhysicsGravityModifier * 0.01f));
		}
		else if (is_fly)
		{
			m_FallSpeed = 0;
		}
		else if (is_ladder)
		{
			m_FallSpeed = (Physics.gravity.y * (PhysicsGravityModifier * 0.0001f));
		} 
		else
		{
			// Example: with gravity -9.81 and a modifier of 0.2, about -0.0039 is added per
			// m_Delta unit each frame.
			m_FallSpeed += Physics.gravity.y * (PhysicsGravityModifier * 0.002f) * m_Delta;
		}

		

		m_FallImpact = 0f;

		// Updated whenever the fall gets faster, so it ends up holding the peak downward speed of
		// the current fall.
		if (m_FallSpeed < m_LastFallSpeed)
		{
			m_HighestFallSpeed = m_FallSpeed;
		}

		// Landing transition: the peak is turned into a positive impact for this frame only and
		// then reset. This must come before the grounded reset below.
		if (m_Controller.isGrounded && !m_WasGroundedLastFrame)
		{
			m_FallImpact = -m_HighestFallSpeed;
			m_HighestFallSpeed = 0f;
		}

		m_WasGroundedLastFrame = m_Controller.isGrounded;

		if (m_Controller.isGrounded)
		{
			m_LastFallSpeed = 0f;
			m_FallSpeed = 0f;
		}
		else
		{
			m_LastFallSpeed = m_FallSpeed;
		}

		horisontalForce += m_ExternalForce * m_Delta;
		horisontalForce  += m_MotorThrottle * m_Delta;

		horisontalForce.y += m_FallSpeed * m_Delta;

		float stepDown = 0f;

		// While grounded and not jumping, the move is pushed down by at least stepOffset, or by
		// the horizontal distance if that is larger, so the controller follows steps and downward
		// slopes.
		if (m_Controller.isGrounded && m_MotorThrottle.y <= 0.001f)
		{
			stepDown = Mathf.Max(m_Controller.stepOffset, new Vector3(horisontalForce.x, 0, horisontalForce.z).magnitude);
			horisontalForce -= stepDown * Vector3.up;
		}


		// Expected horizontal position and height if nothing blocks the move; comparing them with
		// the result after Move gives the blocked part.
		Vector3 prevPosition = Vector3.Scale(transform.localPosition + horisontalForce, new Vector3(1, 0, 1));
		float prevHeight = transform.localPosition.y + horisontalForce.y;

        if (Double.IsNaN(horisontalForce.x))
        {
			horisontalForce.x = 0;
		}
        if (Double.IsNaN(horisontalForce.y))
        {
			horisontalForce.y = 0;
		}
        if (Double.IsNaN(horisontalForce.z))
        {
			horisontalForce.z = 0;
		}


		m_Controller.Move(horisontalForce);

		// If the step-down carried the controller off an edge, it is undone so the player does not
		// snap down the drop.
		if (stepDown != 0f && !m_Controller.isGrounded && m_WasGroundedLastFrame)
		{
			m_Controller.Move(stepDown * Vector3.up);
		}

		Vector3 newPosition = Vector3.Scale(transform.localPosition, new Vector3(1, 0, 1));

		float newHeight = transform.localPosition.y;


		// The difference is the blocked share of the horizontal move, pointing against the
		// intended motion.
		if (prevPosition != newPosition)
		{
			AbsorbHorisontalForce(newPosition - prevPosition);
		}

		// A blocked upward move, such as hitting a ceiling, is absorbed only while something is
		// actually pushing up.
		if (prevHeight > newHeight)
		{
			if (m_ExternalForce.y > 0f || m_MotorThrottle.y > 0f)
			{
				AbsorbUpForce(newHeight - prevHeight);
			}
		}


        // The collider and camera rest position are written only when the height differs, so this
        // costs nothing on most frames.
        if (m_Compact)
        {
            if (CharacterController.height != m_CompactHeight)
            {
                CharacterController.height = m_CompactHeight;
                CharacterController.center = m_CompactCenter;
                m_player_comp.Camera.m_PositionSpring.RestState = new Vector3(0f, 1f, 0.1f);
            }
        }
        else
        {
            if (CharacterController.height != m_NormalHeight)
            {
                CharacterController.height = m_NormalHeight;
                CharacterController.center = m_NormalCenter;
                m_player_comp.Camera.m_PositionSpring.RestState = new Vector3(0f, 1.55f, 0.1f);
            }
        }
	}

	/// <summary>
	/// Counts down in real seconds and restores base speed when the timer expires.
	/// </summary>
	public void check_boost_speed()
	{
		if (boost_speed_time > 0f)
		{
			
			boost_speed_time -= Time.deltaTime;
			
			if (boost_speed_time <= 0f)
			{
				close_boost_speed ();
			}
		}
	}
	
	/// <summary>
	/// Each call restarts the 1.5 second window at 1.5 times base speed; boosts do not stack.
	/// </summary>
	public void boost_speed()
	{
		boost_speed_time = 1.5f;
		
		global_speed = global_base_speed * 1.5f; 
		
		m_player_comp.play_dash_sound();

		m_player_comp.self_mesh_obj.SendMessage ("play_dash_effect", SendMessageOptions.DontRequireReceiver);
		
		m_player_comp.top_camera_obj.SendMessage ("play_dash_anim", SendMessageOptions.DontRequireReceiver);
	}
	
	public void close_boost_speed()
	{
		global_speed = global_base_speed;
	}


	/// <summary>
	/// Rotates the current throttle vector without changing its length.
	/// </summary>
	public void set_throttle(Quaternion p_q)
	{
		m_MotorThrottle = p_q * m_MotorThrottle;
	}

	protected void UpdateMoves()
	{
        // A dead player ignores movement input, but damping and gravity still run.
        if(is_dead)
        {
            m_MoveForward = false;
            m_MoveLeft = false;
            m_MoveRight = false;
            m_MoveBack = false;
        }

		if (			(m_MoveForward && m_MoveLeft) 
		    || 			(m_MoveForward && m_MoveRight) 
		    || 			(m_MoveBack && m_MoveLeft) 
		    || 			(m_MoveBack && m_MoveRight)
		)
		{
			// 1/√2, so moving diagonally with two keys is as fast as moving straight.
			m_MoveFactor = 0.70710678f;
		}
		else
		{
			m_MoveFactor = 1f;
		}



		// Example: forward only, grounded on level ground, global speed 1 and m_Delta 1 give a
		// factor of 2, so the throttle gains 0.5 × 0.1 × 2 = 0.1 that frame; compact stance halves
		// this.
		m_MoveFactor *= 2f;
		m_MoveFactor *= global_speed;
		
		if (m_Compact == true)
		{
			m_MoveFactor /= 2f;
		}

		if (m_Controller.isGrounded || in_water || is_fly)
		{
			m_MoveFactor *= GetSlopeMultiplier ();
		}
		else
		{
			m_MoveFactor *= MotorAirSpeed;
		}

		m_MoveFactor *= m_Delta;


		if (m_MoveForward)
		{
			if (in_water)
			{
				// In water, flying or on a ladder, forward follows the camera's facing and adds a
				// small upward 0.011.
				m_MotorThrottle += camera_obj.transform.forward * (MotorAcceleration*0.1f) * m_MoveFactor + new Vector3(0, 0.011f, 0);  
			}
			else if (is_fly)
			{
				m_MotorThrottle += camera_obj.transform.forward * (MotorAcceleration*0.1f) * m_MoveFactor + new Vector3(0, 0.011f, 0);  
			}
			else if (is_ladder)
			{
				m_MotorThrottle += camera_obj.transform.forward * (MotorAcceleration*0.1f) * m_MoveFactor + new Vector3(0, 0.011f, 0);
			}
			else
			{
				// On ground, the body's own facing is used instead of the camera's.
				m_MotorThrottle += transform.TransformDirection(Vector3.forward * (MotorAcceleration*0.1f) * m_MoveFactor);
			}
		}
		if (m_MoveBack) 
		{
			if (is_ladder)
			{
				m_MotorThrottle += -camera_obj.transform.forward * (MotorAcceleration*0.1f) * m_MoveFactor + new Vector3(0, 0.011f, 0);
			}
			else if (is_fly)
			{
				m_MotorThrottle += -camera_obj.transform.forward * (MotorAcceleration*0.1f) * m_MoveFactor + new Vector3(0, 0.011f, 0);
			}
			else
			{
				m_MotorThrottle += transform.TransformDirection(Vector3.back * (MotorAcceleration*0.1f) * m_MoveFactor);
			}
		}
		
		if (m_MoveLeft) 
		{
			m_MotorThrottle += transform.TransformDirection(Vector3.left * (MotorAcceleration*0.1f) * m_MoveFactor);
		}
		if (m_MoveRight)
		{
			m_MotorThrottle += transform.TransformDirection(Vector3.right * (MotorAcceleration*0.1f) * m_MoveFactor);
		}
		
		// Only ever set while flying; see MoveUp and MoveDown.
		if (m_MoveUp) 
		{
			m_MotorThrottle += new Vector3(0, 0.020f, 0);
		}

		if (m_MoveDown) 
		{
			m_MotorThrottle -= new Vector3(0, 0.003f, 0);
		}

		// A flyer with no input stops at once instead of drifting to a halt.
		if (is_fly && !m_MoveForward && !m_MoveLeft && !m_MoveRight && !m_MoveBack && !m_MoveUp && !m_MoveDown)
		{
			m_MotorThrottle = Vector3.zero;
		}

		// A networked client sends the move or stop animation state to the other peers every
		// frame.
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			if (FmStatSharp.is_dedicated == false)
			{
				if ((m_MoveForward || m_MoveBack || m_MoveLeft || m_MoveRight) == false)
				{
					m_player_comp.self_mesh_obj.SendMessage("set_stop_anim");
					
					networkView.RPC("set_stop_anim", RPCMode.Others); 
				}
				else
				{
					networkView.RPC("set_move_anim", RPCMode.Others, m_MoveForward, m_MoveBack, m_MoveLeft, m_MoveRight);
				}
			}
		}
		else
		{
			if ((m_MoveForward || m_MoveBack || m_MoveLeft || m_MoveRight) == false)
			{
				m_player_comp.self_mesh_obj.SendMessage("set_stop_anim");
			}
		}


		// Flags are cleared so input must be set again before the next Update.
		m_MoveForward = false;
		m_MoveLeft = false;
		m_MoveRight = false;
		m_MoveBack = false;
		m_MoveUp = false;
		m_MoveDown = false;
	}

	[RPC]
	public void set_move_anim(bool m_fow, bool m_back, bool m_left, bool m_right)
	{
		
	}

	[RPC]
	public void set_stop_anim()
	{
		
	}


	protected float GetSlopeMultiplier()
	{
		// Direction-based: moving straight up at 45° (normalized y ≈ 0.707) gives 0.5, and with
		// the defaults that becomes 0.6. Moving down at 45° gives 1.5, which the default turns
		// into 1/1.5 × 1.2 = 0.8. Zero or level velocity gives exactly 1.
		float multiplier = 1f - (m_Controller.velocity.normalized.y / 1.4142135f);

        if(Mathf.Abs(1f - multiplier) < 0.01f)
        {
			multiplier = 1f;
		} 
		else if (multiplier > 1f) 
		{
            if(MotorSlopeSpeedDown == 1.0f)
            {
				multiplier = 1f / multiplier;
				multiplier *= 1.2f;
			}
            else
            {
				multiplier *= MotorSlopeSpeedDown;
			}
		} 
		else
		{
            if(MotorSlopeSpeedUp == 1.0f)
            {
				multiplier *= 1.2f;
			}
            else
            {
				multiplier *= MotorSlopeSpeedUp;
			}
		}
	


		return multiplier;
	}


	public void AddForce(Vector3 force)
	{
		m_ExternalForce += force;
	}

	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}

	/// <summary>
	/// Only works while grounded; the added upward throttle is damped only while it stays positive.
	/// </summary>
	public bool Jump()
	{
		if (m_Controller.isGrounded == false)
		{
			return false;
		}

		m_MotorThrottle += new Vector3(0, MotorJumpForce, 0);

		return true;
	}

	protected void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;

        // Only non-kinematic rigidbodies are pushed, and not when the controller is moving mostly
        // downward onto them.
        if (body == null || body.isKinematic)
        {
			return;
		}

        if(hit.moveDirection.y < -0.3F)
        {
			return;
		}

		float pushPower = PhysicsPushForce / body.mass;
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0f, hit.moveDirection.z);
		// Velocity is replaced, not added to. Example: push force 5 on a body of mass 2 gives 2.5
		// times the horizontal move direction.
		body.velocity = pushDir * pushPower;
	}

	/// <summary>
	/// Splits the blocked distance between external force and throttle in proportion to their
	/// squared horizontal sizes, then converts it to speed by dividing by the frame delta. With
	/// neither moving sideways there is nothing to split.
	/// </summary>
	protected void AbsorbHorisontalForce(Vector3 impact)
	{
		// A bounce of 0 cancels exactly the blocked part; higher values push back beyond it.
		impact *= (1f + PhysicsWallBounce);

		float externalMagn = Vector3.Scale(m_ExternalForce, new Vector3(1, 0, 1)).sqrMagnitude;
		float motorMagn = Vector3.Scale(m_MotorThrottle, new Vector3(1, 0, 1)).sqrMagnitude;

		float magn = externalMagn + motorMagn;
		if (magn == 0f)
		{
			return;
		}

		externalMagn /= magn;
		motorMagn /= magn;

		m_ExternalForce.x += impact.x * externalMagn / m_Delta;
		m_ExternalForce.z += impact.z * externalMagn / m_Delta;

		m_MotorThrottle.x += impact.x * motorMagn / m_Delta;
		m_MotorThrottle.z += impact.z * motorMagn / m_Delta;
	}

	protected void AbsorbUpForce(float impact)
	{
		// Splits the blocked rise by each part's share of upward push. Example: external 0,
		// throttle 0.2, rise blocked by -0.05 and m_Delta 1 leave the throttle at 0.15.
		float externalMagn = m_ExternalForce.y;
		float motorMagn = m_MotorThrottle.y;

		float magn = externalMagn + motorMagn;

		externalMagn /= magn;
		motorMagn /= magn;


		m_ExternalForce.y += impact * externalMagn / m_Delta;
		m_MotorThrottle.y += impact * motorMagn / m_Delta;
	}

	public void MoveForward()
	{
		m_MoveForward = true;

		m_player_comp.self_mesh_obj.SendMessage ("move_run");
	}

	public void MoveBack()
	{
		m_MoveBack = true;

        m_player_comp.self_mesh_obj.SendMessage ("move_back");
	}
	
	public void MoveLeft()
	{
        // With control mode 3, strafing adds no movement, but the strafe animation message is
        // still sent.
        if(FmStatSharp.g_cont != 3)
        {
            m_MoveLeft = true;
        }

		m_player_comp.self_mesh_obj.SendMessage ("move_left");
	}

	public void MoveRight()
	{
        if(FmStatSharp.g_cont != 3)
        {
            m_MoveRight = true;
        }

		m_player_comp.self_mesh_obj.SendMessage ("move_right");
	}

	public void MoveUp()
	{
        // Vertical movement is accepted only while flying.
        if(is_fly)
        {
			m_MoveUp = true;
		}
	}
	
	public void MoveDown()
	{
        if(is_fly)
        {
			m_MoveDown = true;
		}
	}

    public void check_mobile_move()
    {
        if(fow_pressed)
        {
            MoveForward();
        }

        if(back_pressed)
        {
            MoveBack();
        }

        if(left_pressed)
        {
            MoveLeft();
        }

        if(right_pressed)
        {
            MoveRight();
        }
    }

    
    public void start_fow()
    {
        fow_pressed = true;
    }

    public void end_fow()
    {
        fow_pressed = false;
    }

    public void start_back()
    {
        back_pressed = true;
    }
    
    public void end_back()
    {
        back_pressed = false;
    }

    public void start_left()
    {
        left_pressed = true;
    }
    
    public void end_left()
    {
        left_pressed = false;
    }

    public void start_right()
    {
        right_pressed = true;
    }
    
    public void end_right()
    {
        right_pressed = false;
    }


	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	/// <summary>
	/// Clears all motion state and this frame's flags, but held mobile buttons remain set, so
	/// movement resumes next frame if a button is still down.
	/// </summary>
	public void Stop()
	{
		m_Controller.Move(Vector3.zero);

		m_MotorThrottle = Vector3.zero;
		m_ExternalForce = Vector3.zero;

		m_MoveForward = false;
		m_MoveLeft = false;
		m_MoveRight = false;
		m_MoveBack = false;
		m_MoveUp = false;
		m_MoveDown = false;
		m_FallSpeed = 0f;
	}

	public void set_ladder(bool p_ladder)
	{
		
		// The camera's last grounded height is changed only when the ladder state actually
		// changes: 0 on entering, the current height on leaving.
		if(p_ladder)
		{
			if(!is_ladder)
			{
				m_player_comp.Camera.last_grounded_height = 0f;
			}
			
			is_ladder = true;
			
		}
		else
		{
			if(is_ladder)
			{
				m_player_comp.Camera.last_grounded_height = transform.position.y;
			}
			
			is_ladder = false;
		}
		
	}

}
