using UnityEngine;

/// <summary>
/// The player's health, knives and weapons: collects pickups, takes hits and tells whatever it walks
/// over that the player is there.
/// </summary>
public class Player : MonoBehaviour {
	public int health = 10;
	public int knives = 0;
	public Weapon pistol;
	public ShovelGun shovel;

	public int bulletAmmoAmount = 10;
	public int knifeAmmoAmount = 5;
	public int healthAmount = 5;
	public float knifeSpeed = 30f;

	public bool IsDowned {
		get {
			return health <= 0;
		}
	}

	public void Collect(Collectable collectable) {
		switch (collectable.collectableType) {
			case Collectable.CollectableType.BulletAmmo:
				pistol.Ammo += bulletAmmoAmount;
				pistol.Select();
				break;
			case Collectable.CollectableType.KnifeAmmo:
				knives += knifeAmmoAmount;
				break;
			case Collectable.CollectableType.SingleKnife:
				knives++;
				break;
			case Collectable.CollectableType.Health:
				health += healthAmount;
				break;
			case Collectable.CollectableType.Shovel:
				// A swing never spends the shovel's ammo, so one is enough to hold it.
				shovel.Ammo = 1;
				shovel.Select();
				break;
			case Collectable.CollectableType.Exit:
				Application.LoadLevel(collectable.nextLevel);
				break;
		}
	}

	public void Damage(DamageObject damageObject) {
		health -= damageObject.damage;
		GetComponent<PlayerMover>().KnockBack(damageObject.velocity);
	}

	void OnCollisionEnter(Collision collision) {
		// NaziProjectile leaves Player-tagged colliders alone, so its hit is taken here.
		if (collision.collider.GetComponent<NaziProjectile>() != null) {
			Damage(new DamageObject(1, collision.relativeVelocity.normalized, collision.contacts[0].point, collision.contacts[0].normal, DamageType.Knock, null));
		}
	}

	void Update() {
		foreach (Collider c in Physics.OverlapSphere(transform.position, 0.1f)) {
			c.SendMessage("PlayerMovesOver", SendMessageOptions.DontRequireReceiver);
		}
	}
}
