/*
 * Plain data holders for map persistence: a whole level with its block array and player spawn
 * point, one field of a split map with its grid position, and a header naming the map folder and
 * its chunk limits.
 */
using LibNbt;
using UnityEngine;


public class FlexiMineLevel {
	public short hsize;
	public short vsize;
	public short[] blocks;
	public float p_spawn_x;
	public float p_spawn_y;
	public float p_spawn_z;
	/// <summary>
	/// Not set by the constructor or by load_map2, so it stays 0 unless assigned.
	/// </summary>
	public int ver;

	public FlexiMineLevel(short hs,short vs, short[] bks){
		hsize = hs;
		vsize = vs;
		blocks = bks;
	}


}


public class FlexiMapField {
	public short hsize;
	public short vsize;
	public short[] blocks;
	public int field_x;
	public int field_z;
	
	public FlexiMapField(short hs,short vs, short[] bks, int fx, int fz){
		hsize = hs;
		vsize = vs;
		blocks = bks;
		field_x = fx;
		field_z = fz;
	}


}


public class FlexiMapHeader {
	public string folder_name;
	public int fld_max;
	public int chunk_size;
	public int chunk_h_max;
	public int chunk_v_max;
	
	public FlexiMapHeader(string p_name, int p_f_max, int p_c_size, int p_h_max, int p_v_max){
		folder_name = p_name;
		fld_max = p_f_max;
		chunk_size = p_c_size;
		chunk_h_max = p_h_max;
		chunk_v_max = p_v_max;
	}
}
