/*
 * At start, moves the object to a bottom screen corner 8 units in front of the main camera. Type 1
 * is bottom-left and type 2 is bottom-right; other types stay in place.
 */
using UnityEngine;

[System.Serializable]
public class bord : MonoBehaviour {

	public int type;
	private Camera cam;

	public void Start () {
		cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		if(type==1)
			transform.position = cam.ScreenToWorldPoint(new Vector3(0,0,8));
		else if(type==2)
			transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width,0,8));
	}
}
