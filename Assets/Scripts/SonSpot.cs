/*
 * Plays this object's AudioSource when playThisSound is called or sent.
 */
using UnityEngine;

[System.Serializable]
public class SonSpot : MonoBehaviour {

	public void playThisSound() {
		audio.Play();
	}
}
