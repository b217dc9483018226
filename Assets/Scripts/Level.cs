using Assets.Scripts;

using UnityEngine;

// Réglages d'un niveau, portés par la racine de son prefab.
public class Level : MonoBehaviour
{
	public GameMode Mode;

	// Le temps imparti, en secondes.
	public float Time;
}
