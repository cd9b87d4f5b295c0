using System.IO;
using UnityEngine;

/// <summary>
/// The panel that lists the .plan files to place; it sits on the panel's own object. It shows
/// with the item menu in edit mode, a button per plan a scan saved; a click makes that plan the
/// one the plan tool places.
/// </summary>
[System.Serializable]
public class FmPlanManager : MonoBehaviour {

	public static FmPlanManager SP;

	// A button with a label, copied under the panel for each plan file.
	public GameObject plan_button_prefab;

	public void Awake() {
		SP = this;
	}

	// The item menu is closed at the start.
	public void Start() {
		close_plan_file_panel();
	}

	public void OnEnable() {
		foreach (Transform button in transform) Destroy(button.gameObject);
		foreach (string path in Directory.GetFiles(Application.persistentDataPath, "*.plan")) {
			GameObject button_obj = (GameObject)Instantiate(plan_button_prefab);
			button_obj.transform.parent = transform;
			((UILabel)button_obj.GetComponentInChildren(typeof(UILabel))).text = Path.GetFileName(path);
			((UIButtonMessage)button_obj.GetComponent(typeof(UIButtonMessage))).target = gameObject;
		}
	}

	public void on_plan_button(GameObject p_button) {
		FmStatManager.current_plan_file_path = ((UILabel)p_button.GetComponentInChildren(typeof(UILabel))).text;
	}

	public void close_plan_file_panel() {
		gameObject.SetActive(false);
	}
}
