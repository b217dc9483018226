using UnityEngine;

[System.Serializable]
public class CameraDirection : MonoBehaviour {

	public void SwitchDirection(int a) {
		transform.localEulerAngles = new Vector3(0,a,0);
	}
}
