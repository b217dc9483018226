using UnityEngine;

/// <summary>
/// Invite à noter le jeu sur la page du store.
/// </summary>
public class RatePop : MonoBehaviour
{
	private void rateplease(string url)
	{
		Application.OpenURL(url);
	}
}
