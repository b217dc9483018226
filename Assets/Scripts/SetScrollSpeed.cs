/*
 * Advances a timer by speed per second, reversed when flipDirection is set, and passes it to the
 * material's _EnvTimer property.
 */
using UnityEngine;

[System.Serializable]
public class SetScrollSpeed : MonoBehaviour {

	public bool flipDirection;
	public float speed = 0;
	private float timer = 0;

	public void Update () {
		timer += flipDirection==false?Time.deltaTime*speed:Time.deltaTime*(-speed);
		renderer.material.SetFloat("_EnvTimer",timer);
	}
}
