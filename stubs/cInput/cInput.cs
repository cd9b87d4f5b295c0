// Stand-in for the cInput asset (rebindable input manager): called members only. Actions and axes are
// read from UnityEngine.Input through a fixed default map of the names the scripts use.
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
	{
		{ "Forward", KeyCode.W }, { "Back", KeyCode.S }, { "Left", KeyCode.A }, { "Right", KeyCode.D },
		{ "Jump", KeyCode.Space }, { "Crouch", KeyCode.C }, { "Shoot", KeyCode.Mouse0 }, { "Zoom", KeyCode.Mouse1 },
		{ "Reload", KeyCode.R }, { "Pause", KeyCode.Escape }, { "NextSlot", KeyCode.X }, { "PreviousSlot", KeyCode.Z },
	};

	// Each axis is its negative and positive key.
	static readonly Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]>
	{
		{ "LookH", new[] { KeyCode.LeftArrow, KeyCode.RightArrow } },
		{ "LookV", new[] { KeyCode.DownArrow, KeyCode.UpArrow } },
	};

	public static bool GetKey(string action) { return Input.GetKey(keys[action]); }

	public static bool GetKeyDown(string action) { return Input.GetKeyDown(keys[action]); }

	public static bool GetKeyUp(string action) { return Input.GetKeyUp(keys[action]); }

	public static float GetAxisRaw(string axis)
	{
		KeyCode[] k = axes[axis];
		return (Input.GetKey(k[1]) ? 1f : 0f) - (Input.GetKey(k[0]) ? 1f : 0f);
	}
}
