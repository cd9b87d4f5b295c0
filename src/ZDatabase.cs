using UnityEngine;

/// <summary>
/// The saved player data. Values go to PlayerPrefs as they are (no cipher); PlayerPrefs.Save
/// writes them to disk.
/// </summary>
public class ZDatabase : MonoSingleton<ZDatabase>
{
	public void WriteEnc(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public void WriteEnc(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public int ReadEncInt(string key, int default_value) {
		return PlayerPrefs.GetInt(key, default_value);
	}

	public float ReadEncFloat(string key, float default_value) {
		return PlayerPrefs.GetFloat(key, default_value);
	}

	public string ReadEncString(string key) {
		return PlayerPrefs.GetString(key);
	}
}
