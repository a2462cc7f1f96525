/*
 * Routes hits on a body part. If a NaziSoldier is found on the parent at Start, the hit is passed
 * to it, pushes this part's Rigidbody and spawns blood. Otherwise the part may break loose as a
 * free physics object.
 */
using UnityEngine;

public class DamageReceiver : MonoBehaviour {

	protected NaziSoldier nazi = null;
	public bool canDisconnect = true;
	
	public NaziSoldier Owner{
		get{
			return nazi;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(transform.parent!=null){
			nazi = transform.parent.GetComponent<NaziSoldier>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Damage(DamageObject damageObject){
		if(nazi!=null){
			nazi.Damage(damageObject);
			if(GetComponent<Rigidbody>()!=null){
				GetComponent<Rigidbody>().AddForce(damageObject.velocity,ForceMode.Impulse);
			}
			EffectsController.CreateBloodGush(damageObject.position,damageObject.normal+(Vector3.up*0.05f));
		}else if(canDisconnect){
			gameObject.SendMessage("Disconnect",SendMessageOptions.DontRequireReceiver);
			transform.parent = null;
			if(GetComponent<Rigidbody>()==null){
				gameObject.AddComponent<Rigidbody>();
			}
			GetComponent<Rigidbody>().AddForce((damageObject.velocity*0.5f)+Vector3.up,ForceMode.Impulse);
		}
	}
}
