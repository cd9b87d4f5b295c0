// Stand-in for the Google IAB (Android in-app billing) plugin: called members only. It answers unpaid:
// a request is logged and no purchase ever completes; it makes no key and passes no check.
using UnityEngine;

public static class GoogleIAB
{
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB: purchase of " + sku + " requested; billing stand-in, unpaid: no purchase completes");
	}
}
