using UnityEngine;

/// <summary>
/// One chunk of the world: a copy of its blocks and lights with one more cell of its neighbours on
/// every side ((size + 2)^3 cells, indexed as MyField.toIndex with width size + 2), its place
/// (chunk chx, chy, chz of field f_x, f_z), what of it waits to be rebuilt and the objects that
/// show it.
/// </summary>
public class Chunk {

	public short[] blocks;
	public byte[] lights;

	public int chx;
	public int chy;
	public int chz;
	public float f_x;
	public float f_z;

	// A new chunk waits for all three of its meshes.
	public bool needBlockUpdate = true;
	public bool needItemUpdate = true;
	public bool needWaterUpdate = true;
	// Set once the chunk has been picked for building.
	public bool loaded;
	// A client's chunk whose blocks came with its whole field, so it is not requested.
	public bool fld_copied;
	// A client's request for the chunk: 0 none, 1 sent, 2 blocks received.
	public int network_stats;
	// 0 is built first; a built chunk has 3.
	public int update_priority;

	public GameObject block_obj;
	public GameObject item_obj;
	public GameObject water_obj;

	public Chunk(int p_size, int p_chx, int p_chy, int p_chz, int p_f_x, int p_f_z) {
		int w = p_size + 2;
		blocks = new short[w * w * w];
		lights = new byte[w * w * w];
		chx = p_chx;
		chy = p_chy;
		chz = p_chz;
		f_x = p_f_x;
		f_z = p_f_z;
	}
}
