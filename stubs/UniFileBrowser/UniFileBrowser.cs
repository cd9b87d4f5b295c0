// Stand-in for the UniFileBrowser asset (file browser window): called members only. use is the open browser, null until one opens.
using UnityEngine;

public class UniFileBrowser : MonoBehaviour
{
	public static UniFileBrowser use;

	void Awake()
	{
		use = this;
	}
}
