/*
 * While it can damage, it faces its flight direction. On its first collision it sends a Damage
 * message with a one-point Knock hit, then stops dealing damage and bounces with an impulse.
 */
using UnityEngine;

public class ThrownProjectile : MonoBehaviour {
	
	public bool canDamage = true;

	// Use this for initialization
	void Start () {
	}
	
	protected virtual void Update () {
		if(canDamage){
			transform.LookAt(transform.position+(GetComponent<Rigidbody>().velocity*10));
		}
	}
	
	protected virtual void OnCollisionEnter(Collision collision){
		if(canDamage){
			Debug.Log("Damage ");
			canDamage=false;
			collision.collider.SendMessage("Damage",new DamageObject(1,-collision.relativeVelocity*1f,collision.contacts[0].point,collision.contacts[0].normal,DamageType.Knock, transform),SendMessageOptions.DontRequireReceiver);
			GetComponent<Rigidbody>().AddForce((collision.relativeVelocity*0.5f)+Vector3.up,ForceMode.Impulse);
		}
	}
}
