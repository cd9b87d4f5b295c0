using UnityEngine;
using System.Collections;

public class UIButtonNextScene : MonoBehaviour {
	public float delayTime;
	public string sceneName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Waits delayTime seconds before loading sceneName, letting a button sound or effect finish
	/// first.
	/// </summary>
	IEnumerator NextScene(){
		Debug.Log("Goto1");
		yield return new WaitForSeconds(delayTime);
		Debug.Log("Goto2");
		Application.LoadLevel(sceneName);
	}
}
