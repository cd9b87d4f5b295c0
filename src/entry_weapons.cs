using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One weapon's line in the result screen: its icon, name and kills.
/// </summary>
public class entry_weapons : MonoBehaviour {
	public Image icon_image;
	public Text name_text;
	public Text kills_text;

	public void set_info(Sprite p_sprite, string p_name, string p_kills) {
		icon_image.sprite = p_sprite;
		name_text.text = p_name;
		kills_text.text = p_kills;
	}
}
