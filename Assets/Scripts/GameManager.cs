using System.Collections;
using System.Linq;

using UnityEngine;

// La progression du joueur, commune à toutes les scènes et sauvegardée dans les PlayerPrefs.
public static class GameManager
{
	public static int CurrentLevel = 1;

	// La scène que la scène Loading charge.
	public static string LevelToLoad;

	// Étoiles + 1 par niveau, 0 pour un niveau verrouillé.
	public static int[] LevelStars = Load("LevelStars");

	// Temps par niveau en secondes, 0 si aucun.
	public static int[] LevelTimes = Load("LevelTimes");

	static GameManager()
	{
		if (LevelStars[0] == 0)
			LevelStars[0] = 1;
	}

	public static void SaveProgress()
	{
		PlayerPrefs.SetString("LevelStars", string.Join(",", LevelStars));
		PlayerPrefs.SetString("LevelTimes", string.Join(",", LevelTimes));
		PlayerPrefs.Save();
	}

	public static void AdCache()
	{
		AdNetwork.Cache();
	}

	public static IEnumerator ShowAd(string placement)
	{
		AdNetwork.Show(placement);
		yield break;
	}

	public static void LogPage(string page)
	{
		Analytics.LogPage(page);
	}

	// 80 niveaux : les 8 pages de 10 du menu.
	private static int[] Load(string key)
	{
		string saved = PlayerPrefs.GetString(key);
		return saved == "" ? new int[80] : saved.Split(',').Select(int.Parse).ToArray();
	}
}
