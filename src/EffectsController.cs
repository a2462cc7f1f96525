/*
 * Spawns impact and blood effects through a static singleton that Awake sets. Each static method
 * instantiates one of the prefab fields at a position and aims it by looking at the position plus
 * a direction. Particle impacts are also played and destroyed after one second. Every method reads
 * instance, so Awake must have run first.
 */
using UnityEngine;

public class EffectsController : MonoBehaviour {
	public GameObject bloodGush1;
	public ParticleSystem concreteParticles;
	public ParticleSystem bloodParticles;
	public GameObject bleedEffect;
	public ParticleSystem metalParticles;

	public static EffectsController instance;

	void Awake() {
		instance = this;
	}

	public static void CreateConcreteBulletImpact(Vector3 pos, Vector3 normal) {
		ParticleSystem particles = Instantiate(instance.concreteParticles, pos, Quaternion.identity);
		// LookAt(pos + normal) turns the effect's forward axis along the surface normal, so
		// particles spray away from the surface.
		particles.transform.LookAt(pos+normal);
		particles.Play();
		Destroy(particles.gameObject, 1f);
	}
	public static void CreateBloodBulletImpact(Vector3 pos, Vector3 normal) {
		ParticleSystem particles = Instantiate(instance.bloodParticles, pos, Quaternion.identity);
		particles.transform.LookAt(pos+normal);
		particles.Play();
		Destroy(particles.gameObject, 1f);
	}

	public static void CreateBulletImpact(string tag, Vector3 pos, Vector3 normal) {
		ParticleSystem particles;
		// The tag picks both the sound and the prefab. "Concrete", any unknown tag and null all
		// fall through to the default case.
		switch (tag) {
			case "Metal": 
				Sound.PlaySoundEffectAt(Sound.instance.ricochet, pos, .3f);
				particles = instance.metalParticles;
				break;
			case "Flesh": 
				Sound.PlaySoundEffectAt(Sound.instance.bulletHit, pos, .4f);
				particles = instance.bloodParticles;
				break;
			case "Concrete":
			default: 
				Sound.PlaySoundEffectAt(Sound.instance.ricochet, pos, .3f);
				particles = instance.concreteParticles;
				break;
		}
		// The chosen prefab is cloned rather than played, so overlapping impacts each get their
		// own system, and each clone is removed after one second.
		ParticleSystem newParticles = Instantiate(particles, pos, Quaternion.identity);
		newParticles.transform.LookAt(pos + normal);
		newParticles.Play();
		Destroy(newParticles.gameObject, 1f);
	}

	/// <summary>
	/// Without a normal, the gush points straight up. Neither gush overload schedules a Destroy, so
	/// those objects stay in the scene.
	/// </summary>
	public static void CreateBloodGush(Vector3 pos) {
		GameObject particleEffect = Instantiate(instance.bloodGush1, pos, Quaternion.identity);
		particleEffect.transform.LookAt(pos + Vector3.up);
	}

	public static void CreateBloodGush(Vector3 pos, Vector3 normal) {
		GameObject particleEffect = Instantiate(instance.bloodGush1, pos, Quaternion.identity);
		particleEffect.transform.LookAt(pos+normal);
		Debug.Log ("Normal " + normal);
	}

	/// <summary>
	/// The caller receives the spawned bleed object. No timed destroy is set here, so removing it
	/// is up to the caller.
	/// </summary>
	internal static GameObject CreateBleed (Vector3 pos) {
		return Instantiate(instance.bleedEffect, pos, Quaternion.identity);
	}
}
