using UnityEngine;

public class calneniaScreenCapture : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.C))
		{
		 	// Named from the time since start, so each capture gets its own file.
		 	Application.CaptureScreenshot(Time.time.ToString()+ ".png");
		}
	}
}
