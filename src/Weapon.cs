/*
 * A base weapon that fires a hitscan shot from the screen centre. It damages what it hits
 * according to its layer, with a cooldown and ammo count. Update counts down the cooldown and
 * eases a recoil offset back toward the rest position.
 */
using UnityEngine;

public class Weapon : MonoBehaviour 
{
	public int Ammo = 0;
	
	public Transform launchPoint;
	
	protected Vector3 normalLocalPos;
	protected Vector3 recoilOffset;
	protected float fireDelay = 0;
	
	protected virtual void Awake () {
		// The rest position is recorded in Awake, before Start or Select can offset it.
		normalLocalPos = transform.localPosition;
	}
	
	// Use this for initialization
	protected virtual void Start () {
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		fireDelay -= Time.deltaTime;
		transform.localPosition = normalLocalPos + recoilOffset;
		// The fraction is deltaTime times 5. At 60 fps that is about 0.083, so roughly 8% of the
		// remaining offset goes each frame.
		recoilOffset = Vector3.Lerp(recoilOffset, Vector3.zero, Time.deltaTime * 5);
	}
	
	public virtual void Select() {
		// The weapon is dropped 2 units so that Update eases it back up when it is chosen.
		recoilOffset = -Vector3.up * 2;
		transform.localPosition = normalLocalPos + recoilOffset;
	}
	
	public virtual void Fire() {
		if (fireDelay > 0 || Ammo <= 0)			
			return;
		// A 0.15 s cooldown allows at most about 6.7 shots per second.
		fireDelay = 0.15f;
		--Ammo;
		
		Sound.PlaySoundEffectAt(Sound.instance.pistol, transform.position, 0.3f);
		
		// An impact effect at the launch point acts as the muzzle flash.
		EffectsController.CreateBulletImpact("Metal", launchPoint.transform.position, transform.forward);
		
		RaycastHit naziHit;
		Ray naziRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2f, Screen.height/2f));
		
		recoilOffset = -Vector3.forward * 0.45f + Vector3.up * 0.1f;
		
		// The ray reaches 100 units and only hits the Usable, Nazi or Ground layers.
		if (Physics.Raycast(naziRay, out naziHit, 100, (1<<LayerMask.NameToLayer("Usable")) | (1<<LayerMask.NameToLayer("Nazi")) | (1<<LayerMask.NameToLayer("Ground")))) {
			if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Nazi")) {
				naziHit.collider.SendMessage("Damage", new DamageObject(2, (naziRay.direction * 52), naziHit.point, naziHit.normal, DamageType.Bullet, null));
				EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
			}
			else if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Ground")) {
				naziHit.collider.SendMessage("Damage", new DamageObject(10, (naziRay.direction * 52), naziHit.point, naziHit.normal, DamageType.Bullet, null), SendMessageOptions.DontRequireReceiver);
				EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
			}
			else if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Usable")) {
				EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
			}
		}
	}
}
