using UnityEngine;

/// <summary>
/// Un ballon : touché par un projectile, il prévient le LevelManager et disparaît.
/// </summary>
public class Balloon : MonoBehaviour
{
	/// <summary>
	/// GameElementPassed pour un élément de niveau, BonusBalloonDestroyed pour un ballon bonus.
	/// </summary>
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
