// Replacement for the NGUI asset's UIButtonActivate: called members only; a click activates target.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;

	void OnClick()
	{
		if (target != null) target.SetActive(true);
	}
}
