// Stand-in for the TPSprite sprite animation plug-in: it keeps the frame it is sent to and draws nothing.
using UnityEngine;

public class TPSprite : MonoBehaviour
{
	public TPSpriteAnimation anim;
}

public struct TPSpriteAnimation
{
	public int frame;

	public void GoToAndStop(int frame) => this.frame = frame;
}
