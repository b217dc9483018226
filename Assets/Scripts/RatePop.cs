using UnityEngine;

// Invite à noter le jeu sur la page du store.
public class RatePop : MonoBehaviour
{
	private void rateplease(string url)
	{
		Application.OpenURL(url);
	}
}
