/*
 * Orbits the camera around a target every frame. The orbit angle grows steadily with time, the
 * height eases toward a fixed value, and the position is smoothed before the camera looks at the
 * target's ground point. It runs in LateUpdate, so it sees the target after that frame's Update
 * calls.
 */
using UnityEngine;

[System.Serializable]
public class CarCamAround : MonoBehaviour {

	public Transform target;
	private float distance = 5.0f;
	private float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	
	private Vector3 lastPos = Vector3.zero;
	private Vector3 currentVelocity = Vector3.zero;
	private float wantedRotationAngle = 0;

	public float rot = 0;

	public void LateUpdate () {
		if(!target) return;
		var currentVelocity = (target.position - lastPos) / Time.deltaTime;
		currentVelocity.y = 0;
		lastPos = target.position;

		rot += Time.deltaTime;
		// The angle starts at -45 degrees and turns 30 degrees per second; after 2 seconds it is
		// -45 - 60 = -105.
		wantedRotationAngle = -45 -(rot*30) ;

		var wantedHeight  = 1.25f;
		var currentRotationAngle =  transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		currentRotationAngle =  wantedRotationAngle;
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		var pos = target.position;
		// Puts the goal point distance units behind the target, along the current orbit direction.
		pos -= currentRotation * Vector3.forward * distance;
		pos.y = currentHeight;
		// Moves only part of the way each frame, which smooths sudden jumps in the goal position.
		transform.position = Vector3.Lerp(transform.position,pos,Time.deltaTime*10);
		var ta = target.position;
		ta.y = 0;
		// Aims at the target dropped to y = 0, so the camera tilts down toward ground level.
		transform.LookAt (ta);		
	}
}
