using UnityEngine;

/// <summary>
/// Shows one block's tile of the block atlas on its object (debris, the held block cube): the
/// material's tiling is one tile, so the offset picks it.
/// </summary>
[System.Serializable]
public class uv_texture : MonoBehaviour {

	public void set_uv(int p_block) {
		ChunkMaker.select_uv((short)p_block);
		ChunkMaker.calcUVs(ChunkMaker.uv_textures[2], ChunkMaker.uvs);
		renderer.material.mainTextureOffset = new Vector2(ChunkMaker.uvs[0], ChunkMaker.uvs[1]);
	}
}
