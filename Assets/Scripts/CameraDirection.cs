/*
 * Turns the object to a given yaw in degrees and clears its local pitch and roll.
 */
using UnityEngine;

[System.Serializable]
public class CameraDirection : MonoBehaviour {

	public void SwitchDirection(int angle) {
		transform.localEulerAngles = new Vector3(0,angle,0);
	}
}
