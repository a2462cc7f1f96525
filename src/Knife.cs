using UnityEngine;

public class Knife : ThrownProjectile 
{
	private bool canAttach = true;
	
	private bool attached;
	private Vector3 attachedPoint;
	private NaziSoldier attachedNazi;
	private float spurtDelay;
	
	public Material bloodedMaterial;
	public Renderer actualKnifeRenderer;
	
	// Use this for initialization
	void Start () {
		// Lets thrown knives spin faster than the Rigidbody default cap.
		GetComponent<Rigidbody>().maxAngularVelocity = 60;
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		
		if (attached) {
			// Bleed effects stop once the enemy dies, but the knife stays parented to it.
			if (attachedNazi != null && attachedNazi.health > 0) { // Nazi stuff
				spurtDelay -= Time.deltaTime;
				if (spurtDelay < 0) {
					spurtDelay = Random.value*2f;
					EffectsController.CreateBleed(transform.TransformPoint(attachedPoint)).transform.parent = transform;
				}
			}
		}
		else if (GetComponent<Rigidbody>().velocity.magnitude < 0.1f) { // Stopped
			Destroy(this);
			Collectable c = gameObject.AddComponent<Collectable>();
			c.collectableType = Collectable.CollectableType.SingleKnife;
			c.SetRange(2);
		}
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		// Only the first contact damages; canDamage is cleared at the end, so later bounces do
		// nothing.
		if (canDamage) {
			collision.contacts[0].otherCollider.SendMessage("Damage", new DamageObject(4, -collision.relativeVelocity * 1f, collision.contacts[0].point, collision.contacts[0].normal, DamageType.Knife, transform), SendMessageOptions.DontRequireReceiver);
			
			GetComponent<Rigidbody>().AddForce(collision.relativeVelocity * 0.5f + Vector3.up, ForceMode.Impulse);
			if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Nazi")) { // Hit a Nazi (we don't need to worry about dynamic collisions, because the knife itself is too fast for most nazi projectiles or thrown objects to be able to hit the nazi before first)
				// A metal hit or a second contact bounces off instead of embedding.
				if (canAttach && !collision.contacts[0].otherCollider.gameObject.tag.Equals("Metal")) { // Embed
					canAttach = false;
					Sound.PlaySoundEffectAt(Sound.instance.knifeHit, transform.position, 0.6f);
					
					transform.parent = collision.collider.gameObject.transform;
					// The Rigidbody is removed so the knife follows its parent's transform instead
					// of physics.
					Destroy(GetComponent<Rigidbody>());
					GetComponent<Collider>().enabled =  false;
					attached = true;
					// The hit collider must carry a DamageReceiver, or this line throws.
					attachedNazi = collision.contacts[0].otherCollider.GetComponent<DamageReceiver>().Owner;
					// Stored in the knife's local space so the bleed point stays correct as the
					// enemy moves.
					attachedPoint = transform.InverseTransformPoint(collision.contacts[0].point);
					
					actualKnifeRenderer.material = bloodedMaterial;
				}
				else { // Already attached a knife, or hit a metal part of the Nazi
					canAttach = false;
					if (collision.relativeVelocity.magnitude > 10f) {
						EffectsController.CreateBulletImpact(collision.collider.tag, collision.contacts[0].point, collision.contacts[0].normal);
						
						GetComponent<Rigidbody>().AddTorque(transform.TransformDirection(Vector3.right) * -30);
					}
				}
			}
			else if (collision.relativeVelocity.magnitude > 10f) {
				EffectsController.CreateBulletImpact(collision.collider.tag, collision.contacts[0].point, collision.contacts[0].normal);
				
				GetComponent<Rigidbody>().AddTorque(transform.TransformDirection(Vector3.right) * -30);
			}
			else if (canDamage) { // Slow hit: spin around randomly
				GetComponent<Rigidbody>().AddTorque(Random.onUnitSphere * 30);
			}
			canDamage = false;
		}
	}
}
