/*
 * Fires the gun along its -up axis on a timer. A ray finds the first Ground or Usable hit, nearby
 * Usable objects get a Use message, and a second ray checks for the PlayerArea layer before that
 * hit. A shot spawns a projectile, muzzle effect and sound. Recoil pushes this body or its parent
 * and the shoulder, and feeds GunArm's override force.
 */
using UnityEngine;

public class GunObject : MonoBehaviour {

	public GunArm gunArm;
	
	protected float fireCounter = 0f;
	public float fireDelay = 0.22f;
	public float knockBackForce = 500f;
	public Rigidbody shoulder;
	public float forceFireTime = 0f;
	
	protected float holdingFireTime = 0f;
	private float useDoorDelay = 0f;
	protected float disableTime = 0f;
	public float fireOffset = -0.8f;
	public float muzzleFlashOffset = -0.3f;
	protected LayerMask hitLayer;
	protected LayerMask useLayer;
	// Use this for initialization
	void Start () {
		hitLayer = (1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Usable"));
		useLayer = (1 << LayerMask.NameToLayer("Usable"));
	}
	
	// Update is called once per frame
	void Update () {
		if(disableTime>0){
			disableTime-=Time.deltaTime;
		}else{
			//holding fire should be where they fire continously by aiming at the enemy and following them
			holdingFireTime-=Time.deltaTime;
			fireCounter+=Time.deltaTime;
			useDoorDelay-=Time.deltaTime;
			// The first cycle comes after 1 s; each cycle then drops the counter by fireDelay, so
			// with 0.22 later cycles come about every 0.22 s.
			if(fireCounter>1f){
				fireCounter-=fireDelay;
				RaycastHit rayHit;
				Ray shootHitRay = new Ray(transform.position,-transform.up);
				float distToHit = 100f;
				
				if(Physics.Raycast(shootHitRay,out rayHit,100,hitLayer)){
					distToHit = rayHit.distance;
				}
				
				if(useDoorDelay<=0f){
					if(Physics.Raycast(shootHitRay,out rayHit,1.5f,useLayer)){
						// A five-second cooldown keeps a Usable object in front from being sent
						// Use on every cycle.
						useDoorDelay = 5f;
						rayHit.collider.SendMessage("Use");
					}
				}
				
				// This ray starts 6 units behind the gun and reaches 6 past distToHit, so it finds
				// a PlayerArea only up to the first obstacle.
				shootHitRay = new Ray(transform.position+transform.up*6f,-transform.up);
				if(Physics.Raycast(shootHitRay,out rayHit,distToHit+6f,(1 << LayerMask.NameToLayer("PlayerArea")))){
					
					EffectsController.CreateBulletImpact("Metal",transform.position+transform.up*muzzleFlashOffset,-transform.up);
					ProjectileController.LaunchNaziProjectile(GetComponent<Collider>(),
															  transform.position+transform.up*fireOffset,
															  -transform.up*100f);
					Sound.PlaySoundEffectAt(Sound.instance.thompson,transform.position,0.3f);
					// Firing continues for forceFireTime after the player area is lost.
					holdingFireTime = forceFireTime;
				}else if(holdingFireTime>0f){
					EffectsController.CreateBulletImpact("Metal",transform.position+transform.up*muzzleFlashOffset,-transform.up);
					ProjectileController.LaunchNaziProjectile(GetComponent<Collider>(),
															  transform.position+transform.up*fireOffset,
															  -transform.up*100f);
					Sound.PlaySoundEffectAt(Sound.instance.thompson,transform.position,0.3f);
				}
				
				// Recoil goes fully to this Rigidbody if there is one, else 30% to the parent's at
				// the gun position; the shoulder also takes 70%.
				if(GetComponent<Rigidbody>()!=null){
					GetComponent<Rigidbody>().AddForce(transform.up*knockBackForce);
				}else if(transform.parent!=null && transform.parent.GetComponent<Rigidbody>()!=null){
					transform.parent.GetComponent<Rigidbody>().AddForceAtPosition(transform.up*knockBackForce*0.3f,transform.position);
				}
				if(shoulder!=null){
					shoulder.AddForceAtPosition(transform.up*knockBackForce*0.7f,transform.position);
				}
				gunArm.overrideTwistForce = knockBackForce;
			}
		}
	}
	
	public void Disconnect(){
		// A delay of 1000000 s keeps the arm slack for good.
		gunArm.DisableTemporary(1000000f);
		enabled = false;
	}
	
	public void DisableTemporary(float delay){
		if(delay>disableTime){
			disableTime = delay;
		}
	}
}
