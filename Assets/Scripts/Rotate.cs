/*
 * Spins its object each frame: RotationSpeed degrees per second about Axis, plus the Euler rates
 * in speed, from a random starting angle.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public float RotationSpeed;

	public Vector3 Axis;

	public Vector3 speed;

	public void Start () {
		transform.Rotate(speed * Random.Range(0.0f,1.0f));		
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(Axis, RotationSpeed* Time.deltaTime);
		transform.Rotate(speed*Time.deltaTime);
	}

}
