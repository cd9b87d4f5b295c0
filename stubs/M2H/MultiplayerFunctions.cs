// Stand-in for the M2H networking kit's MultiplayerFunctions (master-server host registration): called members only.
// No master server is contacted: the registration is logged and kept on this machine.
using UnityEngine;

public class MultiplayerFunctions
{
	public static readonly MultiplayerFunctions SP = new MultiplayerFunctions();

	public string registeredTitle;
	public string registeredComment;

	public void RegisterHost(string title, string comment)
	{
		registeredTitle = title;
		registeredComment = comment;
		Debug.Log("host registered on this machine: " + title + " (" + comment + ")");
	}

	public void UnregisterHost()
	{
		Debug.Log("host unregistered: " + registeredTitle);
		registeredTitle = null;
		registeredComment = null;
	}
}
