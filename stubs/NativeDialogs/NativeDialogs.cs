// Stand-in for the NativeDialogs plugin (the device's message and progress dialogs): called members only.
// Dialogs are logged; a message box answers its first button at once.
using System;
using UnityEngine;

public class NativeDialogs
{
	public static readonly NativeDialogs Instance = new NativeDialogs();

	public void ShowMessageBox(string title, string message, string[] buttons, Action<string> callback)
	{
		Debug.Log("dialog " + title + ": " + message + " [" + string.Join(", ", buttons) + "] -> " + buttons[0]);
		if (callback != null) callback(buttons[0]);
	}

	public void ShowProgressDialog(string title, string message)
	{
		Debug.Log("progress dialog " + title + ": " + message);
	}

	public void HideProgressDialog()
	{
		Debug.Log("progress dialog hidden");
	}
}
