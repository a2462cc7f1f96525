/*
 * Plays the level's soldier and dog through the Play helpers, loading a fresh, seeded level in
 * each test, placing the player by setting its position and holding keys for whole frames at 30 a
 * second. Results are read from component state and from the printed "sound" and "effect" lines,
 * counted since the load or the last Play.Forget. The tests follow a soldier from asleep to awake,
 * aiming, firing, hurt and dead, and the dog from barking to biting.
 */
using UnityEngine;
using Xunit;

public class SoldierTests {
	[Fact]
	public void CrossingTheSphereWakesTheSoldierWhichGreetsOnceTurnsAndFires() {
		Play.Load();
		NaziSoldier soldier = Play.Soldier;
		GameObject greeting = GameObject.Find("Soldier Greeting");
		// One frame at the start position shows the sleeping state: a kinematic torso and a
		// disabled gun.
		Play.Frames(1);
		Assert.True(Play.Get<Rigidbody>("Soldier Torso").isKinematic);
		Assert.False(soldier.gun.enabled);
		// Same spot Play.WakeSoldier uses; crossing into the sphere turns on the torso string,
		// walking, gun arm and gun within one frame.
		Play.MovePlayer(0f, 12f);
		Play.Frames(1);
		Assert.False(Play.Get<Rigidbody>("Soldier Torso").isKinematic);
		Assert.True(soldier.torsoString.enabled && soldier.walkingBehaviour.enabled && soldier.gunArm.enabled && soldier.gun.enabled);
		Assert.False(greeting.activeSelf);
		Play.Frames(44);
		Assert.True(Play.Printed("sound thompson") > 0);
		Assert.True(soldier.gunArm.overrideTwistForce > 0f);
		// Out of the line of fire the gun keeps firing for forceFireTime, then stops.
		Assert.Equal(1, Play.Printed("sound naziGreet"));
		Play.MovePlayer(3f, 12f);
		Play.Frames(30);
		// The first 30 frames (one second) let forceFireTime run out; Forget then limits the
		// counts to the next 30 frames, which must hold no shot and no second greeting.
		Play.Forget();
		Play.Frames(30);
		Assert.Equal(0, Play.Printed("sound thompson"));
		Assert.Equal(0, Play.Printed("sound naziGreet"));
		// Think turns the torso's front (-z) toward the player.
		Vector3 toPlayer = Play.Player.transform.position - soldier.torsoString.transform.position;
		// targetDesiredAngle is a yaw in degrees, so rotating Vector3.back gives the torso's
		// wanted front in world space.
		Vector3 front = Quaternion.Euler(0f, soldier.torsoString.targetDesiredAngle, 0f) * Vector3.back;
		// A zero y in the cross product means front and the flat direction to the player are
		// parallel or opposite; the dot test below rules out opposite.
		Assert.Equal(0f, Vector3.Cross(front, new Vector3(toPlayer.x, 0f, toPlayer.z).normalized).y, 3);
		Assert.True(Vector3.Dot(front, toPlayer) > 0f);
		// A bullet leaves facing along its flight, wherever it starts.
		ProjectileController.LaunchNaziProjectile(soldier.gun.GetComponent<Collider>(), new Vector3(0f, 1.5f, 16f), Vector3.right * 100f);
		NaziProjectile[] bullets = Object.FindObjectsOfType<NaziProjectile>();
		Assert.Equal(Vector3.right, bullets[bullets.Length - 1].transform.forward);
	}

	[Fact]
	public void GunArmLiftsTheShoulderMoreForAHigherTarget() {
		Play.Load();
		Play.WakeSoldier();
		GunArm arm = Play.Soldier.gunArm;
		Transform target = new GameObject("Target").transform;
		arm.Target(target);
		// Five units along world -z from the gun, then three units higher, so only the target's
		// height changes between the two frames.
		target.position = arm.gunTransform.position + Vector3.back * 5f;
		Play.Frames(1);
		float levelForce = arm.shoulder.twistForce;
		target.position += Vector3.up * 3f;
		Play.Frames(1);
		Assert.True(arm.shoulder.twistForce > levelForce);
	}

	[Fact]
	public void HitsCostHealthWithPainAndStaggerAndTheKillingHitStopsTheMotors() {
		Play.Load();
		// Every shooting test first walks forward for 60 frames; before that walk a click fires no
		// pistol, as the fire-delay test checks.
		Play.Keys(60, KeyCode.W);
		NaziSoldier soldier = Play.Soldier;
		Play.WakeSoldier();
		Play.MovePlayer(0f, 15.5f);
		Play.Forget();
		Play.Keys(1, KeyCode.Mouse0);
		// Health starts at 10, so one pistol hit costs 2 here.
		Assert.Equal(8, soldier.health);
		Assert.Equal(1, Play.Printed("sound naziPain"));
		Assert.Equal(1, Play.Printed("effect BloodGush"));
		Assert.True(soldier.armOccilators[0].enabled);
		// A hit staggers the torso, which sometimes sinks below the line of fire.
		for (int i = 0; i < 9 && soldier.health > 0; i++) {
			Play.Frames(30);
			Play.Keys(1, KeyCode.Mouse0);
		}
		Assert.Equal(0, soldier.health);
		// A hit after death must not die again: naziDie counts once across both.
		Play.Get<DamageReceiver>("Soldier Torso").Damage(new DamageObject(2, Vector3.zero, Vector3.zero, Vector3.zero, DamageType.Bullet, null));
		Assert.Equal(1, Play.Printed("sound naziDie"));
		Assert.All(soldier.otherMotors, m => Assert.False(m.enabled));
		Assert.False(soldier.walkingBehaviour.enabled || soldier.torsoString.enabled || soldier.gun.enabled || soldier.armOccilators[0].enabled);
	}

	[Fact]
	public void ShovelHitsCostAPointOnlyFromTheSixth() {
		Play.Load();
		Play.Keys(60, KeyCode.W);
		Play.MovePlayer(0f, 17.6f);
		// Five swings 10 frames apart cost nothing, the sixth costs one point, and each of the six
		// grunts.
		for (int i = 0; i < 5; i++) {
			Play.Keys(1, KeyCode.Mouse2);
			Play.Frames(10);
		}
		Assert.Equal(10, Play.Soldier.health);
		Play.Keys(1, KeyCode.Mouse2);
		Assert.Equal(9, Play.Soldier.health);
		Assert.Equal(6, Play.Printed("sound naziGrunt"));
	}

	[Fact]
	public void AGunKnockedLooseStopsForGood() {
		Play.Load();
		Play.Keys(60, KeyCode.W);
		NaziSoldier soldier = Play.Soldier;
		Play.WakeSoldier();
		// Shifting 0.25 sideways makes the shot strike the gun: it loses its parent and stops
		// while health stays at 10.
		Play.MovePlayer(0.25f, 15.5f);
		Play.Keys(1, KeyCode.Mouse0);
		Assert.Null(soldier.gun.transform.parent);
		Assert.False(soldier.gun.enabled);
		Assert.Equal(10, soldier.health);
		Play.Forget();
		Play.Frames(90);
		Assert.Equal(0, Play.Printed("sound thompson"));
		Assert.Equal(0f, soldier.gunArm.shoulder.twistForce);
		Assert.True(soldier.gun.transform.position.y < 0.5f);
	}

	[Fact]
	public void DogBarksWalksOnFourLegsAndBitesWithinReach() {
		Play.Load();
		NaziSoldier dog = Play.Get<NaziSoldier>("Dog");
		Play.Frames(70);
		Assert.True(Play.Printed("sound dogGreet") > 0);
		// Close enough to start walking, so each leg must be in one of its motion phases.
		Play.MovePlayer(2.7f, 21f);
		Play.Frames(5);
		WalkingDogBehaviour walking = (WalkingDogBehaviour)dog.walkingBehaviour;
		Assert.True(walking.enabled);
		foreach (LegMotor leg in new[] { walking.leg1, walking.leg2, walking.leg3, walking.leg4 }) {
			Assert.True(leg.bendLeg || leg.bendLiftLeg || leg.straightenForwardsLeg || leg.straightenBackwardsLeg || leg.pushBackwardsLeg);
		}
		Assert.Equal(10, Play.Player.health);
		Play.Forget();
		// At x 3.05 the player is within bite reach: one bite costs one health point.
		Play.MovePlayer(3.05f, 21f);
		Play.Frames(1);
		Assert.Equal(9, Play.Player.health);
		Assert.Equal(1, Play.Printed("sound superGore"));
		Assert.Equal(1, Play.Printed("effect BloodParticles"));
		Assert.True(dog.torsoString.torso.velocity.x > 0f);
		DamageReceiver body = Play.Get<DamageReceiver>("Dog Torso");
		// Two hits of 5 must give exactly one pain and one death sound.
		body.Damage(new DamageObject(5, Vector3.zero, Vector3.zero, Vector3.zero, DamageType.Bullet, null));
		body.Damage(new DamageObject(5, Vector3.zero, Vector3.zero, Vector3.zero, DamageType.Bullet, null));
		Assert.Equal(1, Play.Printed("sound dogPain"));
		Assert.Equal(1, Play.Printed("sound dogDie"));
	}

	[Fact]
	public void SoldiersBulletsHurtAndKnockThePlayerBackUntilDowned() {
		Play.Load();
		Player player = Play.Player;
		// Left standing in the line of fire, 45 frames cost one point and push the player toward
		// -z; at 1 health the next hit downs the player, after which W no longer moves it forward.
		Play.MovePlayer(0f, 12f);
		Play.Frames(45);
		Assert.Equal(9, player.health);
		Assert.True(player.transform.position.z < 12f);
		player.health = 1;
		Play.Frames(30);
		Assert.True(player.IsDowned);
		float z = player.transform.position.z;
		Play.Keys(30, KeyCode.W);
		Assert.True(player.transform.position.z <= z);
	}
}
