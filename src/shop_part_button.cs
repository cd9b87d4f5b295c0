using UnityEngine;

/// <summary>
/// A part tab of the shop: ShopController sends button_on to the selected tab and button_off to the other,
/// which shows full white or greyed out.
/// </summary>
[System.Serializable]
public class shop_part_button : MonoBehaviour {

	public void button_on(){
		GetComponent<UISprite>().color = Color.white;
	}

	public void button_off(){
		GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
	}
}
