/*
 * Shows a hit-direction arrow on a circle of radius rad around the crosshair for show_duration
 * seconds after each show_signal.
 */
using UnityEngine;

[System.Serializable]
public class damage_arrow : MonoBehaviour {

	public static float rad = 30;

	private float t;
	private float t_rad;

	private float c_rad;

	private float show_duration;
	private float remain_duratioin;
	
	private Transform cash_tran;

	public void Start(){
		show_duration = 1.0f;
		remain_duratioin = 0;
		gameObject.SetActive(false);

		cash_tran = flexi_mine_controller.player_obj.transform;
	}

	public void Update() {
		
		remain_duratioin -= Time.deltaTime;

		if(remain_duratioin <= 0){
			remain_duratioin = 0;
			gameObject.SetActive(false);
		}

		// The angle is deg + 90: deg 0 puts the arrow at (0, rad + c_hair_y), straight above,
		// rotated by -45 degrees.
		c_rad = t * Mathf.Deg2Rad;

		transform.localPosition = new Vector3(
			rad * Mathf.Cos(c_rad),
			rad * Mathf.Sin(c_rad) + flexi_mine_controller.c_hair_y,
			0							
		);


		transform.localRotation = Quaternion.Euler(
			0,
			0,
			t - 135
		);
	}

	private void set_deg(float deg){
		t = deg + 90;
		t_rad = t * Mathf.Deg2Rad;
	}
	
	public void show_signal(float deg){
		set_deg(deg);
		remain_duratioin = show_duration;
		gameObject.SetActive(true);	
	}
}
