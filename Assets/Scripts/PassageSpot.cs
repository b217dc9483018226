/*
 * When the car collider enters, it tells LevelManager an element was passed, plays the SonSpot
 * sound and destroys the parent object.
 */
using UnityEngine;

[System.Serializable]
public class PassageSpot : MonoBehaviour {

	public void OnTriggerEnter(Collider other) {
		if(other.tag=="CarCollider") {
			GameObject.Find("LevelManager").SendMessage("GameElementPassed");
			GameObject.Find("SonSpot").SendMessage("playThisSound");
			Destroy(transform.parent.gameObject);
		}
	}
}
