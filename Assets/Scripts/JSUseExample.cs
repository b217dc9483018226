/*
 * Shows a button that sends ConnectToPlaySertivce to this object's components and logs the connect
 * and disconnect messages it receives.
 */
using UnityEngine;

[System.Serializable]
public class JSUseExample : MonoBehaviour {

	public void Start() {

	}		
	
	public void OnGUI() {
		if(GUI.Button(new Rect(10,70,200,70), "Click")) {
			gameObject.SendMessage("ConnectToPlaySertivce");
		}
	}
	
	public void PlayerConnectd() {
		Debug.Log("Player Connected Event received");
	}
	
	public void PlayerDisconected() {
		Debug.Log("Player Disconected Event received");
	}
}
