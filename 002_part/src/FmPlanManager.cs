using UnityEngine;

/// <summary>
/// The panel that lists the .plan files to place; it sits on the panel's own object.
/// </summary>
[System.Serializable]
public class FmPlanManager : MonoBehaviour {

	public static FmPlanManager SP;

	public void Awake() {
		SP = this;
	}

	public void close_plan_file_panel() {
		gameObject.SetActive(false);
	}
}
