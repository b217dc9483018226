// Stand-in for the analytics plug-in: it logs the pages the game reports and sends nothing.
using UnityEngine;

public static class Analytics
{
	public static void LogPage(string page) => Debug.Log("Page: " + page);
}
