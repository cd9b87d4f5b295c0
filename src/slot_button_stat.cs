using UnityEngine;

/// <summary>
/// The slot a slot button stands for: 100..107 the weapon row, 0..31 the item grid's page.
/// </summary>
[System.Serializable]
public class slot_button_stat : MonoBehaviour {

	public int slot_id;
}
