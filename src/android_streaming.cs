/*
 * On Android, copies the current map file (when it is a default map) and any edit base map from
 * streaming assets to the same relative name under the persistent data path.
 */
using System;
using System.Collections;
using UnityEngine;


[System.Serializable]
public class android_streaming : MonoBehaviour {

	public IEnumerator Start() {
		if (Application.platform != RuntimePlatform.Android)
			yield break;

		string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, FmStatManager.current_fm_file_path);
		
		Debug.Log("streaming asset path : " + filePath);
		
		if(GameParams.is_def_map_file(FmStatManager.current_fm_file_path)) {
			// Streaming assets on Android are reached through a URL containing "://", so they are
			// read with WWW rather than File; paths without it are not copied.
			if(filePath.Contains("://")){

				Debug.Log("copy file : " + filePath);
				
				WWW www = new WWW(filePath);
				// The yield waits for the download; the file is then written, replacing any
				// earlier copy.
				yield return www;
				
				string persis_filePath = System.IO.Path.Combine(Application.persistentDataPath, FmStatManager.current_fm_file_path);
				
				System.IO.File.WriteAllBytes(persis_filePath, www.bytes);
				
				www.Dispose();
				
			}
		}

		if(FmStatSharp.edit_base_map_path != string.Empty){
			
			filePath = System.IO.Path.Combine(Application.streamingAssetsPath, FmStatSharp.edit_base_map_path);

			if(filePath.Contains("://")){
				
				WWW www2 = new WWW(filePath);
				yield return www2;
				
				string persis_filePath2 = System.IO.Path.Combine(Application.persistentDataPath, FmStatSharp.edit_base_map_path);
				
				System.IO.File.WriteAllBytes(persis_filePath2, www2.bytes);
				
				www2.Dispose();
				
			}
		}
	}

}
