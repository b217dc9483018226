/*
 * Sends Crash to LevelManager on any solid collision, and ArrivalReached on entering a trigger
 * tagged EndPoint.
 */
using UnityEngine;

public class ShipCollision : MonoBehaviour
{
	private void OnCollisionEnter(Collision collision)
	{
		GameObject.Find("LevelManager").SendMessage("Crash");
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "EndPoint")
			GameObject.Find("LevelManager").SendMessage("ArrivalReached");
	}
}
