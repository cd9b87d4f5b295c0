using UnityEngine;

[System.Serializable]
public class destroy_persistent : MonoBehaviour {

	public string persistent_name;

	// Use this for initialization
	public void Start () {
		
		// Finds by name, so only the first object with that name is destroyed.
		GameObject cash_obj = GameObject.Find(persistent_name);
		
		if(cash_obj){
			Destroy(cash_obj);
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
