/*
 * Turns an object into a loose thrown knife. On creation it leaves its parent, gets a Rigidbody
 * and sits on the IgnoreNazi layer. Launch sets its motion, and a countdown then turns it into a
 * SingleKnife pickup.
 */
using UnityEngine;

public class BecomeKnife : MonoBehaviour 
{
	protected float delay = 0.7f;
	
	// Use this for initialization
	void Awake () 
	{
		gameObject.layer = LayerMask.NameToLayer("IgnoreNazi");
		if (GetComponent<Rigidbody>() == null) {
			gameObject.AddComponent<Rigidbody>();
			GetComponent<Collider>().enabled = true;
		}
		transform.parent = null;	
	}
	
	public void Launch(Vector3 velocity, Vector3 spin) {
		GetComponent<Rigidbody>().velocity = velocity;
		GetComponent<Rigidbody>().angularVelocity = spin;
		GetComponent<Collider>().enabled = true;
	}
	
	// Use this for initialization
	void Start () 
	{
		Knife knifeComp = GetComponent<Knife>();
		if (knifeComp != null)
			Destroy(knifeComp);
		
		if (GetComponent<Rigidbody>() == null) 
			gameObject.AddComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		delay -= Time.deltaTime;
		// With the starting 0.7 s, this switch happens after about 0.35 s of flight, and the layer
		// check makes it happen once.
		if (delay < 0.35f && gameObject.layer == LayerMask.NameToLayer("IgnoreNazi"))
			gameObject.layer = LayerMask.NameToLayer("Default");
		
		if (delay <= 0) {
			// Infinity keeps this branch from running again before the deferred Destroy removes
			// the component.
			delay = float.PositiveInfinity;
			Collectable c = gameObject.AddComponent<Collectable>();
			c.collectableType = Collectable.CollectableType.SingleKnife;
			c.SetRange(2);
			gameObject.layer = LayerMask.NameToLayer("Default");
			Destroy(this);
		}
	}
}
