using UnityEngine;

public class NextAnimPlay : MonoBehaviour {
	public string nextAnim;
	// Use this for initialization
	void Start () {
		// Queues nextAnim to start once the animation already playing on this object finishes, so
		// the two run back to back.
		animation.PlayQueued(nextAnim);

	}
	
	// Update is called once per frame
	void Update () {
	}

}
