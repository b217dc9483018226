/*
 * Exposes the ship's shooting and collision components, looked up again with GetComponent on every
 * read.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
	public ShipShooting ShipShooting
	{
		get { return GetComponent<ShipShooting>(); }
	}

	public ShipCollision ShipCollision
	{
		get { return GetComponent<ShipCollision>(); }
	}
}
