/*
 * Test component that on Start builds a small NBT tree holding a string, an int, a nested compound
 * and an int array, saves it under app_data, then queries each value back by path from the same
 * in-memory file and logs it.
 */
using LibNbt;
using LibNbt.Exceptions;
using LibNbt.Tags;
using UnityEngine;

public class NbtTest : MonoBehaviour {

	void Start () {

		NbtFile new_file = new NbtFile() {
			RootTag = new NbtCompound("level") {
				new NbtString("name","kenta"),
				new NbtInt("age",98),
				new NbtCompound("map") {
					new NbtString("stage","hell")
				},
				new NbtIntArray("blocks",new int[]{1,2,3,4,5,6,7,8,9,10,11,12,13})
			}
		};

		new_file.SaveFile ("app_data/kenta2.nbt", true);


		NbtCompound rootTagWritten = new_file.RootTag;
		
		Debug.Log ("RootTag Name : " + rootTagWritten.Name);

		NbtTag tag = new_file.Query ("/level/name");
		Debug.Log ("tag name : " + tag.Name + " , " + ((NbtString) tag).Value);

		tag = new_file.Query ("/level/age");
		Debug.Log ("tag age : " + tag.Name + " , " + ((NbtInt) tag).Value);

		tag = new_file.Query ("/level/map/stage");
		Debug.Log ("tag map stage : " + tag.Name + " , " + ((NbtString) tag).Value);

		tag = new_file.Query ("/level/blocks");
		int[] blocks =  ((NbtIntArray) tag).Value;
		for (int i = 0;i < blocks.Length;i++) {
			// Each array element is logged on its own line with the tag name.
			Debug.Log ("tag map stage : " + tag.Name + " , " + blocks [i]);
		}

	}

	void Update () {
	
	}

}
