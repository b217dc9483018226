/*
 * Moves a projectile in a straight line along its forward axis at Speed. Each frame the position
 * is recomputed from the start position and creation time given through the setters, not stepped
 * from the last frame. The projectile is destroyed after LifeTime seconds, when it drops below y =
 * 0 (with HitFX), or when it hits an "Obstacle" collider.
 */
using UnityEngine;

public class ProjectileBase : MonoBehaviour {

	public float Speed;

	public float LifeTime;

	public GameObject HitFX;

	private double m_CreationTime;
	private Vector3 m_StartPosition;
	private Ship m_Owner;
	private int m_ProjectileId;

	public int ProjectileId{
		get{ return m_ProjectileId; }
	}

	// Use this for initialization
	void Start () {
	
	}
	public void SetStartPosition(Vector3 position){
		m_StartPosition = position;
	}

	public void SetCreationTime(double time){
		m_CreationTime = time;
	}

	public void SetOwner(Ship owner){
		m_Owner = owner;
	}

	public void SetProjectileId(int id){
		m_ProjectileId = id;
	}
	
	// Update is called once per frame
	void Update () {
		// Creation time must be on the Time.time clock. For example, with Speed 50 and t = 0.2 the
		// projectile is 10 units from its start.
		float t = (float)(Time.time-m_CreationTime);
		transform.position = m_StartPosition + transform.forward * Speed * t;
		if(t > LifeTime){
			Object.Destroy(this.gameObject);
		}
		// y = 0 is treated as the ground, so crossing it plays the hit effect.
		if (transform.position.y < 0) {
			Object.Destroy (this.gameObject);
			CreateHitFx();
		}
	}

	void CreateHitFx(){
		Instantiate (HitFX, this.transform.position, this.transform.rotation);
	}

	public void OnProjectileHit(){
		Object.Destroy(this.gameObject);
		CreateHitFx();
	}

	void OnCollisionEnter(Collision collision){
		if (collision.collider.tag == "Obstacle")
		{
			OnProjectileHit();
		}
		else if (collision.collider.tag == "Ship")
		{
			Ship collidingShip = collision.collider.GetComponent<Ship>();
		}
	}


}
