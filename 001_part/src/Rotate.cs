using UnityEngine;

public class Rotate : MonoBehaviour {

	public float RotationSpeed;

	public Vector3 Axis;


	// Update is called once per frame
	void Update () {
		// The angle is in degrees per second, independent of frame rate.
		transform.Rotate(Axis, RotationSpeed* Time.deltaTime);
	}

}
