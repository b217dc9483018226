/*
 * Plays this object's AudioSource when sent a Crash message.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private void Crash()
	{
		audio.Play();
	}
}
