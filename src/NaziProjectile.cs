/*
 * On its first collision, a flying projectile damages anything not tagged Player for 1 knock
 * damage, spawns an impact and destroys itself. Until then, Update turns it to face along its
 * velocity.
 */
using UnityEngine;

public class NaziProjectile : MonoBehaviour 
{
	private bool canDamage = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (canDamage)
			transform.LookAt(transform.position + GetComponent<Rigidbody>().velocity * 10);
	}
	
	void OnCollisionEnter(Collision collision) {
		if (canDamage) {
			// This is cleared first, so further contacts do nothing before the deferred Destroy
			// takes effect.
			canDamage = false;
			if (collision.collider.CompareTag("Player")) {
			}
			else {
				collision.collider.SendMessage("Damage", new DamageObject(1, -collision.relativeVelocity * 1f, collision.contacts[0].point, collision.contacts[0].normal, DamageType.Knock, null), SendMessageOptions.DontRequireReceiver);
			}
			EffectsController.CreateBulletImpact(collision.collider.tag, collision.contacts[0].point, collision.contacts[0].normal);
			Destroy(gameObject);
		}
	}
}
