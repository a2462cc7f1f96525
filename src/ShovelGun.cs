/*
 * A short-range melee weapon fired through the Weapon interface. Fire casts up to three short rays
 * from the screen centre and hits the first thing found. HitInFront applies a result that depends
 * on the layer that was hit, and Update eases the recoil pose back to rest.
 */
using UnityEngine;

public class ShovelGun : Weapon 
{
	protected Vector3 normalLocalEulers;
	protected Vector3 recoilEulerOffset;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		normalLocalEulers = transform.localEulerAngles;
		// The weapon starts 2 units low, the same drop Select uses, so Update raises it into
		// place.
		recoilOffset = Vector3.down * 2f;
	}
	
	// Update is called once per frame
	protected override void Update () {
		// This replaces the base Update without calling it, so rotation recoil is handled here as
		// well.
		fireDelay -= Time.deltaTime;
		transform.localPosition = normalLocalPos + recoilOffset;
		transform.localEulerAngles = normalLocalEulers + recoilEulerOffset;
		
		// Recoil only decays while Ammo is positive. At zero ammo the weapon stays in its last
		// offset pose.
		if (Ammo > 0) {
			recoilOffset = Vector3.Lerp(recoilOffset, Vector3.zero, Time.deltaTime * 5);
			recoilEulerOffset = Vector3.Lerp(recoilEulerOffset, Vector3.zero, Time.deltaTime * 5);
		}
	}
	
	public override void Fire() {
		// Ammo is checked but not spent here, so any positive value allows unlimited swings every
		// 0.3 s.
		if (fireDelay > 0 || Ammo <= 0)			
			return;
		fireDelay = 0.3f;
		recoilOffset = Vector3.forward * 1f + Vector3.up * 0.3f;
		recoilEulerOffset = new Vector3(10f, -10f, 20f);
		
		RaycastHit naziHit;
		// The three rays are at 50%, 45% and 55% of screen width. They are tried in that order,
		// and only the first hit is used.
		Ray naziRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2f, Screen.height/2f));
		Ray naziRayL = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.45f, Screen.height/2f));
		Ray naziRayR = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.55f, Screen.height/2f));
		
		Sound.PlaySoundEffectAt(Sound.instance.knifeThrow, transform.position, 0.45f);
		
		if (Physics.Raycast(naziRay, out naziHit, 2.5f, (1<<LayerMask.NameToLayer("Usable")) | (1<<LayerMask.NameToLayer("Nazi")) | (1<<LayerMask.NameToLayer("Ground")))) { // Center hit
			HitInFront(naziRay, naziHit);
		}
		else if (Physics.Raycast(naziRayL, out naziHit, 2.5f, (1<<LayerMask.NameToLayer("Usable")) | (1<<LayerMask.NameToLayer("Nazi")) | (1<<LayerMask.NameToLayer("Ground")))) { // Left of center (0.45) hit
			HitInFront(naziRay, naziHit);
		}
		else if (Physics.Raycast(naziRayR, out naziHit, 2.5f, (1<<LayerMask.NameToLayer("Usable")) | (1<<LayerMask.NameToLayer("Nazi")) | (1<<LayerMask.NameToLayer("Ground")))) { // Right of center (0.55) hit
			HitInFront(naziRay, naziHit);
		}
	}
	
	private void HitInFront(Ray ray, RaycastHit naziHit) {
		if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Nazi")) {
			// This deals zero damage but a strong push: 52 along the ray plus 32 upward. Without
			// DontRequireReceiver, Unity logs an error if nothing on the collider handles Damage.
			naziHit.collider.SendMessage("Damage", new DamageObject(0, (ray.direction * 52) + Vector3.up * 32, naziHit.point, naziHit.normal, DamageType.Shovel, null));
			EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
		}
		else if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Ground")) {
			naziHit.collider.SendMessage("Damage", new DamageObject(10, (ray.direction * 52), naziHit.point, naziHit.normal, DamageType.Shovel, null), SendMessageOptions.DontRequireReceiver);
			EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
		}
		else if (naziHit.collider.gameObject.layer == LayerMask.NameToLayer("Usable")) {
			EffectsController.CreateBulletImpact(naziHit.collider.tag, naziHit.point, naziHit.normal);
		}
	}
}
