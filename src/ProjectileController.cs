/*
 * Spawns rocks, knives and enemy bullets from prefabs through static methods. These use the single
 * instance stored in Awake, so one must exist before any launch. Each projectile is turned to face
 * its velocity and is given that velocity.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {

	public ThrownProjectile rockPrefab = null;
	public ThrownProjectile knifePrefab = null;
	public NaziProjectile naziProjectilePrefab = null;

	protected static ProjectileController instance = null;

	private void Awake(){
		instance = this;
	}
	
	public static void LaunchRock(Vector3 spawnPos, Vector3 velocity){
		ThrownProjectile p = Instantiate(instance.rockPrefab,spawnPos,Quaternion.LookRotation(velocity));
		p.canDamage = true;
		p.transform.LookAt(p.transform.position+velocity);
		p.GetComponent<Rigidbody>().velocity = velocity;
	}
	
	public static void LaunchKnife(Vector3 spawnPos, Vector3 velocity){
		ThrownProjectile p = Instantiate(instance.knifePrefab,spawnPos,Quaternion.LookRotation(velocity));
		p.canDamage = true;
		p.transform.LookAt(p.transform.position+(velocity*10));
		p.GetComponent<Rigidbody>().velocity = velocity;
	}
	
	public static void LaunchNaziProjectile(Collider gunCollider, Vector3 spawnPos, Vector3 velocity){
		NaziProjectile p = Instantiate(instance.naziProjectilePrefab,spawnPos,Quaternion.LookRotation(velocity));
		p.transform.LookAt(p.transform.position+velocity);
		p.GetComponent<Rigidbody>().velocity = velocity;
		// Keeps the bullet from colliding with the gun that fires it.
		Physics.IgnoreCollision(p.GetComponent<Collider>(), gunCollider);
	}
}
