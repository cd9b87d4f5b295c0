using UnityEngine;

/// <summary>
/// Puts the character's skin: each index picks a material of flexi_material_manager.SP.chara_skins
/// for the renderer of the same number under this object.
/// </summary>
public class CharaMeshManager : MonoBehaviour {

	public void change_skin(int p_skin_0, int p_skin_1, int p_skin_2, int p_skin_3, int p_skin_4, int p_skin_5) {
		change_skin(new int[] { p_skin_0, p_skin_1, p_skin_2, p_skin_3, p_skin_4, p_skin_5 });
	}

	public void change_skin(int[] p_skin_ind) {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		Material[] skins = flexi_material_manager.SP.chara_skins;
		for (int i = 0; i < p_skin_ind.Length && i < renderers.Length; i++)
			if (p_skin_ind[i] >= 0 && p_skin_ind[i] < skins.Length) renderers[i].material = skins[p_skin_ind[i]];
	}
}
