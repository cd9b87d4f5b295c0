/*
 * Builds the race track as a grid of tiles taken from race_field_prefabs, placed 30 units apart,
 * and records in static arrays which prefab each tile used. On Awake, a server or an offline game
 * picks the tiles at random, spawns a drum at every drum spawn point and sets the fall-death
 * height. A server then passes the tile indices to the GameController object.
 * generate_field_from_array rebuilds a layout from a given index list in the same order. SP points
 * at the instance that last ran Awake.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class hf_game_field : MonoBehaviour
{
	public GameObject[] race_field_prefabs;
	public static GameObject[] gene_field_array;
	public static int[] gene_field_array_index;
	private int field_num;
	public static hf_game_field SP;
	public GameObject[] spawn_pos_objs;
	public GameObject[] spawn_drum_objs;
	private GameObject astar_obj;
	private AstarPath astar_comp;
	public GameObject prefab_drum;
	/// <summary>
	/// Holds every drum spawned by generate_drums, in spawn-point order.
	/// </summary>
	public UnityScript.Lang.Array drum_objs;
	public static int field_x_num = 3;
	public static int field_z_num = 3;

	public hf_game_field ()
	{
		field_num = 9;
	}

	public virtual void Awake ()
	{
		FmStatSharp.road_array = new int[]{0, 1, 2};
		// Awake replaces the static 3 by 3 default with a 3 by 2 grid, so six tiles are built.
		field_x_num = 3;
		field_z_num = 2;
		SP = this;
		drum_objs = new UnityScript.Lang.Array ();
		astar_obj = GameObject.Find ("Astar");
		astar_comp = (AstarPath)astar_obj.GetComponent (typeof(AstarPath));
		FmStatSharp.next_spawn_track = 0;
		FmStatSharp.next_spawn_obj = null;
		// Only a server or an offline game picks the layout here.
		if (!Network.isClient) {
			Debug.Log ("current_track_num : " + FmStatSharp.current_track_num);

			init_track_arrays (field_x_num * field_z_num);
			generate_field ();
			if (Network.isServer) {
				// The leading entries of this array take the tile indices in generation order
				// before it is sent.
				int[] sendingData = new int[UnityScript.Lang.Extensions.get_length (gene_field_array_index) * 2];
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length (gene_field_array_index); i++) {
					sendingData [i] = gene_field_array_index [i];
				}
				GameObject gc_obj = GameObject.Find ("GameController");
				gc_obj.SendMessage ("send_game_field_array", sendingData);

			}
		}
	}

	public virtual void init_track_arrays (int p_num)
	{
		gene_field_array = new GameObject[p_num];
		gene_field_array_index = new int[p_num];
	}

	public virtual void generate_field ()
	{
		int cnt = 0;
		for (int i = 0; i < field_x_num; i++) {
			for (int j = 0; j < field_z_num; j++) {
				// Floor of a float in [0, length - 0.01) gives every index from 0 to length - 1;
				// with three roads, values below 2.99 floor to 0, 1 or 2.
				int random_index = (int)Mathf.Floor (Random.Range (0, FmStatSharp.road_array.Length - 0.01f));
				int gene_index = FmStatSharp.road_array [random_index];
				// Tile (i, j) sits at (i*30, 0, j*30), and its array slot is i*field_z_num + j;
				// with a 3 by 2 grid, tile (2, 1) is at (60, 0, 30) in slot 5.
				gene_field_array [cnt] = (GameObject)(
					Instantiate(race_field_prefabs [gene_index], new Vector3(i * 30 , 0, j * 30), Quaternion.identity));
				gene_field_array_index [cnt] = gene_index;
				cnt++;
			}
		}
		// The search runs after instantiation, so tagged objects inside the new tiles are found.
		spawn_pos_objs = GameObject.FindGameObjectsWithTag ("spawn_point");
		generate_drums ();
		set_fall_death_height ();
	}

	public virtual void generate_drums ()
	{
		
		spawn_drum_objs = GameObject.FindGameObjectsWithTag ("drum_spawn_point");
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length (spawn_drum_objs); i++) {
			GameObject drum_obj = (GameObject)(Instantiate (prefab_drum, spawn_drum_objs [i].transform.position, Quaternion.Euler (-90, 0, 0)));
			// A connected game gives each drum a new network view ID; an offline game leaves it
			// unchanged.
			if (Network.peerType != NetworkPeerType.Disconnected) {
				NetworkViewID drumViewID = Network.AllocateViewID ();
				drum_obj.networkView.viewID = drumViewID;
			}
			drum_objs.Push (drum_obj);
		}
	}

	public virtual void generate_field_from_array (int x, int z, int[] p_array)
	{
		init_track_arrays (x * z);
		int cnt = 0;
		// The loop must visit tiles in the same order as generate_field so each p_array entry
		// lands on its original slot; unlike generate_field, it spawns no drums.
		for (int i = 0; (i) < (field_x_num); (i)++) {
			for (int j = 0; (j) < (field_z_num); (j)++) {
				int gene_index = p_array [cnt];
				gene_field_array [cnt] = (GameObject)(
					Instantiate(race_field_prefabs [gene_index], new Vector3(i * 30 , 0, j * 30), Quaternion.identity));
				gene_field_array_index [cnt] = gene_index;
				cnt++;
			}
		}
		spawn_pos_objs = GameObject.FindGameObjectsWithTag ("spawn_point");
		set_fall_death_height ();
	}

	public virtual void set_fall_death_height ()
	{
		GameParams.FALL_DEATH_HEIGHT = -10f;
	}
}
