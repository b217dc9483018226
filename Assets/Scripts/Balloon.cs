using UnityEngine;

// Un ballon : touché par un projectile, il prévient le LevelManager et disparaît.
public class Balloon : MonoBehaviour
{
	// GameElementPassed pour un élément de niveau, BonusBalloonDestroyed pour un ballon bonus.
	public string Message;

	private void OnCollisionEnter(Collision collision)
	{
		var projectile = collision.collider.GetComponent<ProjectileBase>();
		if (!projectile)
			return;

		projectile.OnProjectileHit();
		GameObject.Find("LevelManager").SendMessage(Message);
		// Masqué et non détruit : les GameElements sont parcourus par index.
		gameObject.SetActive(false);
	}
}
