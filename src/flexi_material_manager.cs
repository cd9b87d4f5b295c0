/*
 * Publishes itself as SP on Awake and loads every sprite under terrain_rep from Resources.
 */
using UnityEngine;

public class flexi_material_manager : MonoBehaviour {

	public static flexi_material_manager SP;

	public Material[] chara_skins;
	public Sprite[] icon_sprites;

	void Awake () {
		SP = this;

		icon_sprites = Resources.LoadAll<Sprite> ("terrain_rep");
	}



}
