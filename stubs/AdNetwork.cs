// Stand-in for the ad network plug-in: it logs what the game asks of it and shows no ad.
using UnityEngine;

public static class AdNetwork
{
	public static void Cache() => Debug.Log("Ad cached");
	public static void Show(string placement) => Debug.Log("Ad shown: " + placement);
}
