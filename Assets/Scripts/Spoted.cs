/*
 * When a Player-tagged collider enters, it reports GameElementPassed to LevelManager and destroys
 * the parent object.
 */
using UnityEngine;

[System.Serializable]
public class Spoted : MonoBehaviour {

	public void OnTriggerEnter(Collider other) {
		if(other.tag=="Player") {
			GameObject.Find("LevelManager").SendMessage("GameElementPassed");
			Destroy(transform.parent.gameObject);
		}
	}
}
