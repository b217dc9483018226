using UnityEngine;

// Un bouton : au clic, envoie Message avec Param à l'objet Target.
public class BtGUi : MonoBehaviour
{
	public string Target;
	public string Message;
	public string Param;

	private void OnMouseUpAsButton()
	{
		if (enabled)
			GameObject.Find(Target).SendMessage(Message, Param);
	}
}
