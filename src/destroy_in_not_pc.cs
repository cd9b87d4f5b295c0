using UnityEngine;

[System.Serializable]
public class destroy_in_not_pc : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		
		// Removes the object on iOS and Android; every other platform keeps it.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
