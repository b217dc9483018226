using UnityEngine;

// La scène de chargement : charge la scène demandée.
public class Loading : MonoBehaviour
{
	private void Start()
	{
		Application.LoadLevel(GameManager.LevelToLoad);
	}
}
