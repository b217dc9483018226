/*
 * Flies the ship forward at Speed while the vertical and horizontal axes pitch and yaw it, both
 * scaled by frame time.
 */
using UnityEngine;

public class ShipInput : MonoBehaviour
{
	public float Speed = 10;

	// En degrés par seconde.
	public float TurnSpeed = 90;

	private void Update()
	{
		transform.Rotate(new Vector3(-Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), 0) * TurnSpeed * Time.deltaTime);
		transform.position += transform.forward * Speed * Time.deltaTime;
	}
}
