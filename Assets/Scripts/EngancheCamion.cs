/*
 * Couples a truck hitch to a trailer with a ConfigurableJoint. While the hitch overlaps a collider
 * tagged EngancheAcoplado, a GUI prompt shows and permitirEnganchar is set. Enganchar then joins
 * the joint to engancheCamion, and Desenganchar clears that link.
 */
using UnityEngine;

[System.Serializable]
public class EngancheCamion : MonoBehaviour {

	public bool permitirEnganchar;
	public bool enganchado;
	public GUITexture guiEnganche;
	public Texture2D texturaEnganchar;
	public Texture2D texturatDesenganchar;
	public ConfigurableJoint cfgJoint;
	public Rigidbody engancheCamion;

	public void Start () {

	}

	public void OnTriggerStay(Collider other) {
		// Checks this object's own collider tag, so the prompt appears only on the truck hitch and
		// only while nothing is coupled.
		if(collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && enganchado != true) {
			guiEnganche.enabled = true;
			guiEnganche.texture = texturaEnganchar;
			permitirEnganchar = true;
		}
	}

	public void OnTriggerExit(Collider other) {
		if(collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && enganchado != true) {
			guiEnganche.enabled = false;
		}
		// Cleared when any collider leaves, not only a trailer hitch.
		permitirEnganchar = false;
	}	

	public void Enganchar() {
		enganchado = true;
		cfgJoint.connectedBody = engancheCamion;
		guiEnganche.texture = texturatDesenganchar;
	}

	public void Desenganchar() {
		enganchado = false;
		cfgJoint.connectedBody = null;
	}
}
