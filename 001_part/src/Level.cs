using Assets.Scripts;

using UnityEngine;

/// <summary>
/// Réglages d'un niveau, portés par la racine de son prefab.
/// </summary>
public class Level : MonoBehaviour
{
	public GameMode Mode;

	/// <summary>
	/// Le temps imparti, en secondes.
	/// </summary>
	public float Time;
}
