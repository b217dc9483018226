/*
 * Each Fire1 press while Enabled clones Projectile at the ship's pose and gives it a start point,
 * time, owning Ship and id.
 */
using UnityEngine;

public class ShipShooting : MonoBehaviour
{
	public bool Enabled;

	public ProjectileBase Projectile;

	private int _projectileCount;

	private void Update()
	{
		if (!Enabled || !Input.GetButtonDown("Fire1"))
			return;

		var projectile = (ProjectileBase)Instantiate(Projectile, transform.position, transform.rotation);
		projectile.SetStartPosition(transform.position);
		projectile.SetCreationTime(Time.time);
		projectile.SetOwner(GetComponent<Ship>());
		// Pre-increment makes the first id 1.
		projectile.SetProjectileId(++_projectileCount);
	}
}
