/*
 * Registers a builder with Engine that makes the whole scene from new GameObjects and components
 * and sets every component field by hand. Build lays out box walls, the player rig, pickups, a
 * door, a crate, two enemies, sound, and templates for effects and projectiles. The templates are
 * inactive, and Engine.LoadLevel wakes only components active in the hierarchy once Build has
 * returned, so it never wakes them. Each enemy is a set of sibling rigidbody parts chained by
 * CharacterJoints and driven by JointMotors, with trigger spheres placed ahead of it.
 */
using System.Reflection;
using Exploder;
using Exploder.Demo;
using UnityEngine;

/// <summary>
/// Builds the one level in code, as a scene would hold it: a corridor with the pickups, a crate and a
/// door, and past the door a room with a soldier and a dog. The player walks along +z and sideways.
/// Art and sounds are blank placeholders.
/// </summary>
public static class Level {
	/// <summary>
	/// This is also the exit pickup's nextLevel, so taking the exit looks this level up by name and
	/// builds it again.
	/// </summary>
	public const string Name = "Level";

	public static void Register() {
		Engine.RegisterLevel(Name, Build);
	}

	/// <summary>
	/// Every object gets identity local rotation, so a child turns only with its parent; with a
	/// null parent, the local position is the world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition, string layer = "Default") {
		GameObject g = new GameObject(name);
		g.layer = LayerMask.NameToLayer(layer);
		g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	static BoxCollider Box(GameObject g, Vector3 size) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	static SphereCollider Sphere(GameObject g, float radius) {
		SphereCollider sphere = g.AddComponent<SphereCollider>();
		sphere.radius = radius;
		return sphere;
	}

	static void Wall(string name, Vector3 position, Vector3 size) {
		Box(Make(name, null, position, "Ground"), size);
	}

	/// <summary>
	/// Inactive, so LoadLevel's wake pass and the per-frame calls, which skip objects not active in
	/// the hierarchy, never reach its components.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static ParticleSystem Particles(string name) {
		return Prefab(name).AddComponent<ParticleSystem>();
	}

	static void Pickup(Collectable.CollectableType type, Vector3 position) {
		Make(type + " Pickup", null, position).AddComponent<Collectable>().collectableType = type;
	}

	static void Build() {
		// The floor's top is at y 0 and it runs x -6 to 6 and z -6 to 34; 3-high walls close it at
		// x -6 and 6 and at z -2 and 30.
		Wall("Floor", new Vector3(0f, -0.5f, 14f), new Vector3(12f, 1f, 40f));
		Wall("West Wall", new Vector3(-6f, 1.5f, 14f), new Vector3(0.2f, 3f, 40f));
		Wall("East Wall", new Vector3(6f, 1.5f, 14f), new Vector3(0.2f, 3f, 40f));
		Wall("South Wall", new Vector3(0f, 1.5f, -2f), new Vector3(12f, 3f, 0.2f));
		Wall("North Wall", new Vector3(0f, 1.5f, 30f), new Vector3(12f, 3f, 0.2f));
		// The two door walls span x -6 to -1 and 1 to 6 at z 10, leaving a 2-wide gap that the
		// 2-wide door fills.
		Wall("Door Wall West", new Vector3(-3.5f, 1.5f, 10f), new Vector3(5f, 3f, 0.2f));
		Wall("Door Wall East", new Vector3(3.5f, 1.5f, 10f), new Vector3(5f, 3f, 0.2f));

		BuildPlayer();

		// The pickups sit one unit apart at z 2 to 6, straight ahead of the player, who starts at
		// (0, 1, 0).
		Pickup(Collectable.CollectableType.Shovel, new Vector3(0f, 1f, 2f));
		Pickup(Collectable.CollectableType.BulletAmmo, new Vector3(0f, 1f, 3f));
		Pickup(Collectable.CollectableType.KnifeAmmo, new Vector3(0f, 1f, 4f));
		Pickup(Collectable.CollectableType.SingleKnife, new Vector3(0f, 1f, 5f));
		Pickup(Collectable.CollectableType.Health, new Vector3(0f, 1f, 6f));
		GameObject exit = Make("Exit Pickup", null, new Vector3(-4f, 1f, 21f));
		Collectable exitPickup = exit.AddComponent<Collectable>();
		exitPickup.collectableType = Collectable.CollectableType.Exit;
		exitPickup.nextLevel = Name;

		GameObject frame = Make("Door Frame", null, new Vector3(0f, 0f, 10f));
		// Its position is local to the frame at z 10; centred 1.25 up and 2.5 high, it spans y 0
		// to 2.5, under the 3-high walls.
		GameObject door = Make("Door", frame.transform, new Vector3(0f, 1.25f, 0f), "Usable");
		Box(door, new Vector3(2f, 2.5f, 0.2f));
		door.AddComponent<DoorObject>();

		GameObject crate = Make("Crate", null, new Vector3(0f, 1f, 8.5f), "Ground");
		Box(crate, new Vector3(1f, 2f, 1f));
		crate.AddComponent<DestructibleObject>();
		Make("Exploder", null, Vector3.zero).AddComponent<ExploderObject>();

		// The soldier has no turn, so its front, the local -z side where the dog's front legs and
		// mouth also go, points back toward the door. The dog is turned 90 degrees about y, so its
		// front points to -x.
		BuildSoldier("Soldier", new Vector3(0f, 0f, 20f), Quaternion.identity, false);
		BuildSoldier("Dog", new Vector3(4f, 0f, 21f), Quaternion.Euler(0f, 90f, 0f), true);

		BuildSound();

		EffectsController effects = Make("Effects", null, Vector3.zero).AddComponent<EffectsController>();
		effects.bloodGush1 = Particles("BloodGush").gameObject;
		effects.concreteParticles = Particles("ConcreteParticles");
		effects.bloodParticles = Particles("BloodParticles");
		effects.bleedEffect = Particles("Bleed").gameObject;
		effects.metalParticles = Particles("MetalParticles");

		ProjectileController projectiles = Make("Projectiles", null, Vector3.zero).AddComponent<ProjectileController>();
		projectiles.rockPrefab = Projectile<ThrownProjectile>("Rock", 0.1f);
		Knife knife = Projectile<Knife>("Knife", 0.05f);
		knife.actualKnifeRenderer = Make("Blade", knife.transform, Vector3.zero).AddComponent<Renderer>();
		knife.bloodedMaterial = new Material("Blooded Knife");
		projectiles.knifePrefab = knife;
		projectiles.naziProjectilePrefab = Projectile<NaziProjectile>("Bullet", 0.05f);
	}

	/// <summary>
	/// Builds an inactive template with a Rigidbody and a sphere collider, then returns the added T
	/// so the caller gets the typed component.
	/// </summary>
	static T Projectile<T>(string name, float radius) where T : Component, new() {
		GameObject g = Prefab(name);
		g.AddComponent<Rigidbody>();
		Sphere(g, radius);
		return g.AddComponent<T>();
	}

	static void BuildPlayer() {
		// Program finds the player by this name; centred at y 1, the 2-high box puts its feet at y
		// 0.
		GameObject player = Make("First Person Controller", null, new Vector3(0f, 1f, 0f), "Invis");
		player.tag = "Player";
		Box(player, new Vector3(1f, 2f, 1f));
		Box(Make("Player Area", player.transform, Vector3.zero, "PlayerArea"), new Vector3(0.9f, 1.98f, 0.9f));
		PlayerMover mover = player.AddComponent<PlayerMover>();
		mover.radius = 0.5f;
		mover.height = 2f;
		mover.speed = 6f;
		mover.jumpSpeed = 5f;
		mover.gravity = -15f;
		Player p = player.AddComponent<Player>();

		// This gives an eye height of 1.6; the MainCamera tag is what Program's Camera.main lookup
		// needs to pitch the view.
		GameObject camera = Make("Main Camera", player.transform, new Vector3(0f, 0.6f, 0f));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<EnableCameraDepthInForward>();
		camera.AddComponent<SSAOPro>();
		camera.AddComponent<SsaoQualityCheck>();
		p.pistol = Make("Pistol", camera.transform, new Vector3(0.3f, -0.3f, 0.5f)).AddComponent<Weapon>();
		p.pistol.launchPoint = Make("Muzzle", p.pistol.transform, new Vector3(0f, 0f, 0.3f)).transform;
		p.shovel = Make("Shovel", camera.transform, new Vector3(-0.3f, -0.3f, 0.5f)).AddComponent<ShovelGun>();
	}

	/// <summary>
	/// Parts are siblings under the enemy root, not nested, so only their joints tie them together;
	/// a drag of 20 strongly damps each body.
	/// </summary>
	static Rigidbody Part(string name, Transform parent, Vector3 localPosition, Vector3 size, bool gravity) {
		GameObject g = Make(name, parent, localPosition, "Nazi");
		g.tag = "Flesh";
		Box(g, size);
		g.AddComponent<DamageReceiver>();
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		body.drag = 20f;
		return body;
	}

	// A jointed part: its CharacterJoint turns about x against the connected body, and a JointMotor
	// drives it. No joint solver holds it, so a part without gravity stays where the motors leave it.
	static JointMotor Limb(string name, Transform parent, Vector3 localPosition, Vector3 size, Rigidbody connected, bool gravity) {
		Rigidbody body = Part(name, parent, localPosition, size, gravity);
		body.gameObject.AddComponent<CharacterJoint>().connectedBody = connected;
		return body.gameObject.AddComponent<JointMotor>();
	}

	static LegMotor Leg(string name, Transform soldier, float x, float z, float height, Rigidbody torso) {
		// A leg is three stacked limbs, each a third of the height, with thigh, knee and ankle
		// centres at 2.5, 1.5 and 0.5 thirds. For the soldier's 1.2 that gives 0.4 per part and
		// centres at 1.0, 0.6 and 0.2, so the thigh's top at 1.2 meets the bottom of the 0.8-high
		// torso centred at 1.6.
		float h = height / 3f;
		JointMotor thigh = Limb(name + " Thigh", soldier, new Vector3(x, h * 2.5f, z), new Vector3(0.15f, h, 0.15f), torso, true);
		JointMotor knee = Limb(name + " Knee", soldier, new Vector3(x, h * 1.5f, z), new Vector3(0.12f, h, 0.12f), thigh.GetComponent<Rigidbody>(), true);
		JointMotor ankle = Limb(name + " Ankle", soldier, new Vector3(x, h * 0.5f, z), new Vector3(0.12f, h, 0.2f), knee.GetComponent<Rigidbody>(), true);
		LegMotor leg = thigh.gameObject.AddComponent<LegMotor>();
		leg.thighMotor = thigh;
		leg.kneeMotor = knee;
		leg.ankleMotor = ankle;
		return leg;
	}

	static void BuildSoldier(string name, Vector3 position, Quaternion rotation, bool isDog) {
		GameObject root = Make(name, null, position);
		root.transform.rotation = rotation;
		NaziSoldier soldier = root.AddComponent<NaziSoldier>();
		soldier.isDog = isDog;
		// The dog's torso is lower, centred at 0.6 and 0.4 high; its 0.4 legs give thirds of about
		// 0.13, so the thigh tops at 0.4 again meet the torso's bottom.
		float torsoHeight = isDog ? 0.6f : 1.6f;
		Rigidbody torso = Part(name + " Torso", root.transform, new Vector3(0f, torsoHeight, 0f), isDog ? new Vector3(0.8f, 0.4f, 0.3f) : new Vector3(0.6f, 0.8f, 0.35f), true);
		soldier.torsoString = torso.gameObject.AddComponent<TorsoString>();
		soldier.torsoString.torso = torso;
		soldier.torsoString.desiredHeight = torsoHeight;

		float legHeight = isDog ? 0.4f : 1.2f;
		LegMotor[] legs = isDog
			? new LegMotor[] { Leg(name + " Front Left", root.transform, -0.1f, -0.3f, legHeight, torso), Leg(name + " Front Right", root.transform, 0.1f, -0.3f, legHeight, torso),
				Leg(name + " Back Left", root.transform, -0.1f, 0.3f, legHeight, torso), Leg(name + " Back Right", root.transform, 0.1f, 0.3f, legHeight, torso) }
			: new LegMotor[] { Leg(name + " Left", root.transform, -0.15f, 0f, legHeight, torso), Leg(name + " Right", root.transform, 0.15f, 0f, legHeight, torso) };
		// Only the dog's behaviour has fields for the third and fourth legs; both kinds get their
		// first two legs after this branch.
		if (isDog) {
			WalkingDogBehaviour walking = root.AddComponent<WalkingDogBehaviour>();
			walking.leg3 = legs[2];
			walking.leg4 = legs[3];
			soldier.walkingBehaviour = walking;
			BiteObject bite = Make(name + " Mouth", torso.transform, new Vector3(0f, 0f, -0.5f)).AddComponent<BiteObject>();
			bite.nazi = soldier;
			soldier.armOccilators = new JointMotorOccillate[0];
		} else {
			soldier.walkingBehaviour = root.AddComponent<WalkingBehaviour>();
			JointMotor shoulder = Limb(name + " Upper Arm", root.transform, new Vector3(0.25f, 1.7f, -0.1f), new Vector3(0.15f, 0.15f, 0.3f), torso, false);
			JointMotor elbow = Limb(name + " Forearm", root.transform, new Vector3(0.25f, 1.6f, -0.4f), new Vector3(0.12f, 0.12f, 0.3f), shoulder.GetComponent<Rigidbody>(), false);
			GameObject gunObject = Make(name + " Gun", elbow.transform, new Vector3(0f, 0f, -0.2f), "Nazi");
			gunObject.tag = "Metal";
			// The gun fires along its -up axis, down the corridor.
			gunObject.transform.rotation = rotation * Quaternion.Euler(90f, 0f, 0f);
			Box(gunObject, new Vector3(0.1f, 0.1f, 0.1f));
			gunObject.AddComponent<DamageReceiver>();
			GunArm arm = elbow.gameObject.AddComponent<GunArm>();
			arm.shoulder = shoulder;
			arm.elbow = elbow;
			arm.gunTransform = gunObject.transform;
			GunObject gun = gunObject.AddComponent<GunObject>();
			gun.gunArm = arm;
			gun.shoulder = shoulder.GetComponent<Rigidbody>();
			gun.fireDelay = 0.8f;
			gun.forceFireTime = 1f;
			JointMotorOccillate flail = elbow.gameObject.AddComponent<JointMotorOccillate>();
			flail.motor = elbow;
			soldier.gunArm = arm;
			soldier.gun = gun;
			soldier.armOccilators = new JointMotorOccillate[] { flail };
		}
		soldier.walkingBehaviour.leg1 = legs[0];
		soldier.walkingBehaviour.leg2 = legs[1];
		// This runs after every limb exists so that it gathers all of them: three motors per leg,
		// plus the shoulder and elbow for the soldier. That makes 8 motors for the soldier and 12
		// for the dog.
		soldier.otherMotors = root.GetComponentsInChildren<JointMotor>();

		// The trigger spheres are roots, not children of the enemy, so they stay put; their offset
		// is turned by the enemy's rotation. For the soldier at (0, 0, 20), the activation sphere
		// lands at (0, 1, 13) and the greeting one at (0, 1, 11.5); for the dog at (4, 0, 21),
		// they land at (2.5, 1, 21) and (1.5, 1, 21).
		GameObject activation = Make(name + " Activation", null, position + rotation * new Vector3(0f, 1f, isDog ? -1.5f : -7f));
		Sphere(activation, 1.5f).isTrigger = true;
		activation.AddComponent<ActivationSphere>().nazi = soldier;
		soldier.activationSphere = activation;
		GameObject greeting = Make(name + " Greeting", null, position + rotation * new Vector3(0f, 1f, isDog ? -2.5f : -8.5f));
		Sphere(greeting, 1f).isTrigger = true;
		greeting.AddComponent<GreetingsSphere>().nazi = soldier;
	}

	/// <summary>
	/// All clips are silent, single-channel and at 44100 Hz: the intro lasts 1 second (44100
	/// samples), the loop 2 seconds and the rest half a second.
	/// </summary>
	static void BuildSound() {
		GameObject g = Make("Sound", null, Vector3.zero);
		g.AddComponent<AudioSource>();
		Sound sound = g.AddComponent<Sound>();
		sound.musicDelay = 0.5f;
		sound.musicIntro = AudioClip.Create("music intro", 44100, 1, 44100, false);
		sound.musicLoop = AudioClip.Create("music loop", 88200, 1, 44100, false);
		// Every public AudioClip[] field of Sound gets a one-clip array named after the field, so
		// such fields need no listing here.
		foreach (FieldInfo f in typeof(Sound).GetFields()) {
			if (f.FieldType == typeof(AudioClip[])) {
				f.SetValue(sound, new AudioClip[] { AudioClip.Create(f.Name, 22050, 1, 44100, false) });
			}
		}
		sound.oneshotPrefab = Prefab("One Shot").AddComponent<AudioSource>();
	}
}
