/*
 * A laser projectile whose behaviour all comes from ProjectileBase.
 */
using UnityEngine;

public class ProjectileLaser : ProjectileBase {
}
