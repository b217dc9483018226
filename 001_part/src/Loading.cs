using UnityEngine;

/// <summary>
/// La scène de chargement : charge la scène demandée.
/// </summary>
public class Loading : MonoBehaviour
{
	private void Start()
	{
		Application.LoadLevel(GameManager.LevelToLoad);
	}
}
