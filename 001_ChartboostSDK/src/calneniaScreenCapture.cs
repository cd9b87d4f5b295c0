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
		 	// Named from deltaTime, so two captures can share a name and overwrite each other.
		 	Application.CaptureScreenshot(Time.deltaTime.ToString()+ ".png");
		}
	}
}
