/*
 * Spins its object about its own up axis at 150 degrees per second.
 */
using UnityEngine;

public class BlackStarScript : MonoBehaviour {
	public float prevT;
	public void Update () {
	    var t = Time.realtimeSinceStartup;
	    transform.Rotate(Vector3.up * Time.deltaTime * 150, Space.Self);
	    prevT = t;

	}
}
