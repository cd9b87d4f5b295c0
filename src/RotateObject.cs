using UnityEngine;

[System.Serializable]
public class RotateObject : MonoBehaviour {



	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {


		// Spins about the tilted (0.5, 1, 0) axis at 130 degrees per second, independent of frame
		// rate.
		transform.rotation = transform.rotation * Quaternion.AngleAxis( 130f * Time.deltaTime, new Vector3(0.5f,1f,0) );

	}
}
