/*
 * Makes the object bob above a resting height and smoothly zooms it and its parent camera toward a
 * target position and field of view. set_target_zoom starts a timed zoom that LateUpdate applies
 * until the time runs out. The walk and mesh methods change the bob's width or resting height.
 */
using UnityEngine;

[System.Serializable]
public class hf_hover_move : MonoBehaviour
{
    private float center_y;
    public  float move_width;
    public  float cycle_speed;
    private float start_center_y;
    private float start_move_width;
    private Transform my_transform;
    
    public float zoom_damping;
    public Vector3 target_zoom_pos;
    public float target_fov;
    private Camera parent_camera;
    private float m_FinalZoomTime;
    
    public hf_hover_move ()
    {
        move_width = 0.1f;
        cycle_speed = 2f;
        zoom_damping = 0.2f;
        target_zoom_pos = new Vector3(0, 0, 0);
        target_fov = 60f;
    }

    public virtual void Start ()
	{
		my_transform = transform;
		parent_camera = transform.parent.gameObject.camera;
		center_y = my_transform.localPosition.y;
		start_center_y = center_y;
		start_move_width = move_width;
		target_fov = FmStatSharp.basic_fov;
		parent_camera.fov = target_fov;
	}

	public virtual void LateUpdate ()
	{
		if ((!(m_FinalZoomTime <= Time.time))) {
			update_zoom ();
		}
		// The height ranges from center_y to center_y + move_width; |sin| repeats every
		// π/cycle_speed seconds, about 1.57 s at speed 2. Real time keeps the bob going when time
		// scale changes.
		float new_y = center_y + Mathf.Abs (move_width * Mathf.Sin (cycle_speed * Time.realtimeSinceStartup));
		Vector3 temp_v3 = my_transform.localPosition;
		temp_v3.y = new_y;
		my_transform.localPosition = temp_v3;
	}
	
	public virtual void hide_mesh ()
	{
		// Repeated calls stack, each raising the object a further 100 units; show_mesh undoes all
		// of them at once.
		center_y += 100;
	}
	
	public virtual void show_mesh ()
	{
		center_y = start_center_y;
	}
	
	public virtual void stop_walk ()
	{
		move_width = 0;
	}

	public virtual void start_walk ()
	{
		// change_move_width then replaces this value at once.
		move_width = start_move_width;
		change_move_width ();
	}

	public virtual void set_target_zoom (Vector3 p_pos)
	{
		target_zoom_pos = p_pos;
		// The zoom runs for zoom_damping seconds from now.
		m_FinalZoomTime = Time.time + zoom_damping;
		change_move_width ();
	}
	
	public virtual void change_move_width ()
	{
		if (target_zoom_pos != Vector3.zero) {
			move_width = 0.0065f;
			// A non-zero target means zoomed in: the bob shrinks and the field of view narrows,
			// for example from 60 to 40.
			target_fov = FmStatSharp.basic_fov / 1.5f;
		} else {
			move_width = 0.025f;
			target_fov = FmStatSharp.basic_fov;
		}
	}

	public virtual void update_zoom ()
	{
		// The floor of 0.01 keeps the division below from dividing by zero.
		zoom_damping = Mathf.Max (zoom_damping, 0.01f);
		// The value rises from 0 to 1 over the zoom; with damping 0.2 and 0.1 s left, it is 0.5.
		float lerp_time = 1 - ((m_FinalZoomTime - Time.time) / zoom_damping);
		my_transform.localPosition = Vector3.Lerp (my_transform.localPosition, target_zoom_pos, lerp_time);
		parent_camera.fov = Mathf.Lerp (parent_camera.fov, target_fov, lerp_time);
		// The bob's resting height follows the zoomed position, so the two do not conflict.
		center_y = my_transform.localPosition.y;
	}
}
