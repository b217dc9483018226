using UnityEngine;

public class ShipInput : MonoBehaviour
{
	public float Speed = 10;

	/// <summary>
	/// En degrés par seconde.
	/// </summary>
	public float TurnSpeed = 90;

	private void Update()
	{
		transform.Rotate(new Vector3(-Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), 0) * TurnSpeed * Time.deltaTime);
		transform.position += transform.forward * Speed * Time.deltaTime;
	}
}
