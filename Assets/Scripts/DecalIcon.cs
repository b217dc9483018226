using UnityEngine;

public class DecalIcon : MonoBehaviour {
	
	public Texture2D Icon;
	public Vector3 Offset;
	public Color Color = Color.white;
	
	void OnGUI () {
		
		
		// Current decal position
		Vector3 position = transform.position + Offset;
		
		// Is it behind the camera?
		Plane plane = new Plane(Camera.main.transform.forward, Camera.main.transform.position);
		// Skip icons behind the camera, since viewport projection would otherwise mirror them onto
		// the screen.
		if  (!plane.GetSide(position)) {
			return;
		}
		
		// World to screen, flipping the y value
		Vector3 screenPoint = Camera.main.WorldToViewportPoint(position);
		// GUI coordinates have y down while viewport has y up, hence the flip.
		Vector2 guiPoint = new Vector2 (screenPoint.x * Screen.width, Screen.height * (1.0f-screenPoint.y));
		
		// Clamping in the screen with a small border
		float border = 12.0f;
		// Off-screen targets are pinned 12 px inside the screen edge.
		guiPoint.x = Mathf.Clamp(guiPoint.x, border, Screen.width - border);
		guiPoint.y = Mathf.Clamp(guiPoint.y, border, Screen.height - border);
		
		// Drawing the decal tex
		GUI.color=Color;
		GUI.DrawTexture(new Rect(guiPoint.x - Icon.width * 0.5f, guiPoint.y - Icon.height * 0.5f, Icon.width, Icon.height), Icon);
	}
}
