// Stand-in for the Google Play services plug-in: asked to connect, it answers at once that the player is
// connected, with no account and no service behind it.
using UnityEngine;

public class PlayServices : MonoBehaviour
{
	void ConnectToPlaySertivce() => gameObject.SendMessage("PlayerConnectd");
}
