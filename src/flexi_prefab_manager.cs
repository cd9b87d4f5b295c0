/*
 * Publishes itself as SP on Awake for static access to its prefab arrays.
 */
using UnityEngine;

public class flexi_prefab_manager : MonoBehaviour {

	public static flexi_prefab_manager SP;

	public GameObject[] enemy_bullets;
	public GameObject[] block_prefabs;

	void Awake () {
		SP = this;
	}



}
