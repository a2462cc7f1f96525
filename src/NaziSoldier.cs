/*
 * Drives a soldier or dog enemy (chosen by isDog) built from physics parts: a torso string,
 * walking behaviour, up to two gun arms and joint motors. Start aims the arms at the player and
 * records the current facing. It then calls Deactivate, which freezes every rigidbody and shows
 * the activation sphere until Activate reverses this. Update calls Think every thinkTime seconds
 * to turn the torso toward the player. Damage lowers health, tracks embedded knives, and either
 * shuts everything down on death or stuns parts briefly, with shorter stuns for shovel hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaziSoldier : MonoBehaviour {
	public int health = 10;
	/// <summary>
	/// Starts true so the Deactivate call in Start passes its guard and really freezes the body.
	/// </summary>
	protected bool activated = true;
	public float damageDisableTime = 1f;
	public float damageGunArmDisableTime = 4f;
	public float damageGunDisableTime = 7f;

	public float thinkTime = 2f;
	protected float thinkCounter = 0f;

	/// <summary>
	/// Knives stuck in this body, oldest first. A shovel hit pops the oldest one back out.
	/// </summary>
	protected List<Knife> embeddedKnives = new List<Knife>();

	public WalkingBehaviour walkingBehaviour;
	public TorsoString torsoString;
	public GunArm gunArm;
	public GunArm gunArm2;
	public GunObject gun;
	public GunObject gun2;
	public GameObject activationSphere;
	public Transform playerTransform;
	int useLayer;
	public float damageJumpForce;
	public bool isDog;

	[HideInInspector]
	public bool hasGreeted = false;

	/// <summary>
	/// Counts shovel hits. From the sixth onward, each one costs one extra health point.
	/// </summary>
	protected int shovelDamage;
	/// <summary>
	/// Falls every frame. The dog barks in Think only once this is negative.
	/// </summary>
	float minBarkDelay;

	public JointMotor[] otherMotors;
	public JointMotorOccillate[] armOccilators;

	/// <summary>
	/// Raises every child body's angular velocity cap to the global physics limit.
	/// </summary>
	void Awake () {
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in rigidbodies) {
			body.maxAngularVelocity = Physics.maxAngularVelocity;
		}
	}
	
	void Start () {
		GameObject playerObject = GameObject.Find("First Person Controller");
		if (playerObject != null) {
			if (gunArm != null) {
				gunArm.Target(playerObject.transform);
			}
			if (gunArm2 != null) {
				gunArm2.Target(playerObject.transform);
			}
			playerTransform = playerObject.transform;
		}

		// Sets both angles to the current yaw, so the torso holds its starting facing instead of
		// swinging when it is enabled.
		torsoString.targetDesiredAngle = torsoString.desiredAngle = transform.eulerAngles.y;

		Deactivate();
		useLayer = 1 << LayerMask.NameToLayer("Usable");
	}
	

	void Update () {
		thinkCounter += Time.deltaTime;
		minBarkDelay -= Time.deltaTime;

		if (thinkCounter > thinkTime) {
			// Subtracting rather than zeroing keeps the overshoot. For example, with thinkTime 2 a
			// counter of 2.03 leaves 0.03. At most one Think runs per frame.
			thinkCounter -= thinkTime;
			Think();
		}
	}
	
	void Think () {
		if (playerTransform != null) {
			Vector3 dir = playerTransform.position - torsoString.transform.position;
			// Converts the radian angle to degrees, negates it and offsets it by -90, then wraps
			// it once into -180..180. For example, -270 becomes 90.
			float ang = -MathObnozo.GetAngle(dir.x, dir.z)/Mathf.PI*180f - 90f;
			if (ang > 180f) {
				ang -= 360f;
			}
			if (ang < -180f) {
				ang += 360f;
			}

			torsoString.targetDesiredAngle = ang;
			// While alive, the dog barks again each time the random 2–3 second delay runs out.
			if (isDog && minBarkDelay < 0f && health > 0) {
				Sound.PlaySoundEffectAt(Sound.instance.dogGreet, activationSphere.transform.position + Vector3.up, .3f);
				minBarkDelay = Random.Range(2f, 3f);
			}
		}
	}

	/// <summary>
	/// The flag makes repeat calls do nothing. Each gun is enabled only when its gunArm is set, so
	/// gun and gun2 are expected whenever their arms are.
	/// </summary>
	public void Activate() {
		if (!activated) {
			activated = true;
			activationSphere.SetActive(false);
			ActivateRigidBodies();
			torsoString.enabled = true;
			if (gunArm != null) {
				gunArm.enabled = true;
				gun.enabled = true;
			}
			DisableArmOccilation();
			if (gunArm2 != null) {
				gunArm2.enabled = true;
				gun2.enabled = true;
			}
			walkingBehaviour.enabled = true;
		}
	}

	void DisableArmOccilation () {
		foreach (JointMotorOccillate occilater in armOccilators) {
			occilater.Deactivate();
		}
	}
	void EnabledArmOccilation (float time) {
		foreach (JointMotorOccillate occilater in armOccilators) {
			occilater.ActivateTemporary(time);
		}
	}

	/// <summary>
	/// The angular velocity cap is set again here together with turning physics back on.
	/// </summary>
	protected void ActivateRigidBodies() {
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in rigidbodies) {
			body.isKinematic = false;
			body.maxAngularVelocity = Physics.maxAngularVelocity;
		}
	}

	/// <summary>
	/// Mirrors Activate. The bodies become kinematic, so physics no longer moves them until
	/// Activate runs.
	/// </summary>
	public void Deactivate() {
		if (activated) {
			activated = false;
			activationSphere.SetActive(true);
			DeactivateRigidBodies();
			torsoString.enabled = false;
			if (gunArm != null) {
				gunArm.enabled = false;
				gun.enabled = false;
			}
			if (gunArm2 != null) {
				gunArm2.enabled = false;
				gun2.enabled = false;
			}
			walkingBehaviour.enabled = false;
		}
	}

	protected void DeactivateRigidBodies() {
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in rigidbodies) {
			body.isKinematic = true;
		}
	}

	public void Damage(DamageObject damageObject) {
		// Kept so the death sounds can tell a killing hit from later hits on a corpse.
		int healthBeforeHit = health;
		health -= damageObject.damage;
		if (damageJumpForce > 0f) {
			torsoString.GetComponent<Rigidbody>().AddForce(Vector3.up * damageJumpForce, ForceMode.Impulse);	
		}

		// Only a damaging projectile that carries a Knife component is tracked for later ejection.
		if (damageObject.damagingProjectile != null) {
			Knife knife = damageObject.damagingProjectile.GetComponent<Knife>();
			if (knife != null) {
				embeddedKnives.Add(knife);
			}
		}

		if (damageObject.damageType == DamageType.Shovel) {
			// Destroyed knives, which Unity reports as null, are dropped first.
			embeddedKnives.RemoveAll(k => k == null);
			if (embeddedKnives.Count > 0) {
				// The oldest knife becomes a BecomeKnife and is launched with an upward vector of
				// length 8 and a random vector of length 40.
				BecomeKnife becomeKnife = embeddedKnives[0].gameObject.AddComponent<BecomeKnife>();
				embeddedKnives.RemoveAt(0);
				becomeKnife.Launch(Vector3.up * 8f, Random.onUnitSphere * 40f);
			}

			shovelDamage ++;
			if (shovelDamage > 5) {
				health --;
			}
		}

		// A death shuts down every motor, walking, the torso and the guns. It does not change the
		// activated flag.
		if (health <= 0) {
			foreach (JointMotor motor in otherMotors) {
				motor.enabled = false;
			}
			walkingBehaviour.DeactivateWalking();
			torsoString.DeactivateString();
			if (gunArm != null) {
				gun.enabled = false;
				// Each gun arm gets a 4 second temporary disable and is then switched off.
				gunArm.DisableTemporary(4f);
				gunArm.enabled = false;
			}
			if (gunArm2 != null) {
				gun2.enabled = false;
				gunArm2.DisableTemporary(4f);
				gunArm2.enabled = false;
			}
			DisableArmOccilation();
			// Compares against health before this hit, so death sounds play only on the killing hit
			// and not on hits to a corpse.
			if (healthBeforeHit > 0) {
				if (isDog) {
					Sound.PlaySoundEffectAt(Sound.instance.dogDie, activationSphere.transform.position + Vector3.up, .45f);
				} else {
					Sound.PlaySoundEffectAt(Sound.instance.naziDie, activationSphere.transform.position, .3f);
				}
				Sound.PlaySoundEffectAt(Sound.instance.superGore, activationSphere.transform.position, .45f);
			}
		} else {
			if (isDog) {
				Sound.PlaySoundEffectAt(Sound.instance.dogPain, activationSphere.transform.position + Vector3.up, .3f);
			} else {
				if (damageObject.damageType == DamageType.Shovel) {
					Sound.PlaySoundEffectAt(Sound.instance.naziGrunt, activationSphere.transform.position, .3f);
				} else {
					Sound.PlaySoundEffectAt(Sound.instance.naziPain, activationSphere.transform.position, .3f);
				}
				Sound.PlaySoundEffectAt(Sound.instance.superGore, activationSphere.transform.position, .1f);
			}
			// With the default values, a normal hit stuns walking and the torso for 1s, the gun
			// arm for 4s and the gun and arm oscillation for 7s. A shovel hit gives 0.5s, 0.4s and
			// 0.35s and no oscillation.
			if (damageObject.damageType != DamageType.Shovel) {
				walkingBehaviour.Disable(damageDisableTime, 1f);
				torsoString.Disable(damageDisableTime, 1f);
				if (gunArm != null) {
					gunArm.DisableTemporary(damageGunArmDisableTime);
					gun.DisableTemporary(damageGunDisableTime);
				}
				// This runs even when gunArm is null, so arm oscillation does not depend on having
				// a gun.
				EnabledArmOccilation(damageGunDisableTime);
			} else {
				walkingBehaviour.Disable(damageDisableTime * .5f, .5f);
				torsoString.Disable(damageDisableTime * .5f, .5f);
				if (gunArm != null) {
					gunArm.DisableTemporary(damageGunArmDisableTime * .1f);
					gun.DisableTemporary(damageGunDisableTime * .05f);
				}
			}
		}
	}

	public void PlayGreeting () {
		if (!hasGreeted) {
			hasGreeted = true;
			if (isDog) {
				Sound.PlaySoundEffectAt(Sound.instance.dogGreet, activationSphere.transform.position + Vector3.up, .3f);
				// Random.Range with int arguments excludes the maximum, so the first bark waits 3
				// or 4 seconds.
				minBarkDelay = Random.Range(3, 5);
			} else {
				Sound.PlaySoundEffectAt(Sound.instance.naziGreet, activationSphere.transform.position + Vector3.up, .3f);
			}
		}
	}

	public void Bounce(Vector3 direction, float force) {
		// Adds a fixed upward impulse of 25 to force along direction. A zero direction normalizes
		// to zero, which leaves only the upward push.
		torsoString.GetComponent<Rigidbody>().AddForce(Vector3.up *25 + direction.normalized * force, ForceMode.Impulse);
	}
}
