/*
 * Checks the player's weapons against the level's crate and soldier: pistol shots, shovel swings,
 * thrown knives, a launched rock and shattering through the Exploder library. Most tests first
 * walk forward for 60 frames, then judge each action by ammo, health, component state,
 * ExploderObject.instance.Force and the printed lines counted since Forget.
 */
using Exploder;
using UnityEngine;
using Xunit;

public class WeaponTests {
	[Fact]
	public void PistolSpendsABulletWithFlashSoundAndRecoilAndShattersTheCrate() {
		Play.Load();
		Play.Keys(60, KeyCode.W);
		GameObject crate = GameObject.Find("Crate");
		Weapon pistol = Play.Player.pistol;
		Play.Forget();
		Play.Keys(1, KeyCode.Mouse0);
		Assert.Equal(9, pistol.Ammo);
		Assert.Equal(1, Play.Printed("sound pistol"));
		Assert.Equal(1, Play.Printed("effect MetalParticles"));
		// Recoil pulls the pistol back along local z.
		Assert.True(pistol.transform.localPosition.z < 0.4f);
		Assert.False(crate.activeSelf);
		Assert.Equal(10f, ExploderObject.instance.Force);
	}

	[Fact]
	public void PistolDoesNotFireWithoutBulletsOrWithinTheFireDelay() {
		Play.Load();
		// Before the walk a click prints no pistol sound.
		Play.Keys(1, KeyCode.Mouse0);
		Assert.Equal(0, Play.Printed("sound pistol"));
		Play.Keys(60, KeyCode.W);
		// Two clicks two frames apart spend one bullet; after five more frames the delay has
		// passed and a third spends another.
		Play.Keys(1, KeyCode.Mouse0);
		Play.Keys(1, KeyCode.Mouse0);
		Assert.Equal(9, Play.Player.pistol.Ammo);
		Play.Frames(5);
		Play.Keys(1, KeyCode.Mouse0);
		Assert.Equal(8, Play.Player.pistol.Ammo);
	}

	[Fact]
	public void ShovelRisesIntoViewAndItsSwingKnocksOutTheOldestKnife() {
		Play.Load();
		Play.Keys(1, KeyCode.Mouse2);
		Assert.Equal(0, Play.Printed("sound knifeThrow"));
		Play.Keys(60, KeyCode.W);
		ShovelGun shovel = Play.Player.shovel;
		Assert.InRange(shovel.transform.localPosition.y, -0.35f, -0.25f);
		Play.MovePlayer(0f, 17.6f);
		// Each knife costs 4 (see the embedding test), so two knives take health from 10 to 2 and
		// the swing adds only a grunt.
		Play.Keys(5, KeyCode.Q);
		Knife first = Play.Get<Transform>("Soldier Torso").GetComponentsInChildren<Knife>()[0];
		Play.Keys(5, KeyCode.Q);
		Play.Keys(1, KeyCode.Mouse2);
		Assert.Equal(1, Play.Printed("sound naziGrunt"));
		Assert.Equal(2, Play.Soldier.health);
		Assert.Null(first.transform.parent);
		Assert.Single(Play.Get<Transform>("Soldier Torso").GetComponentsInChildren<Knife>());
		Play.Frames(30);
		// The knocked-out knife becomes a SingleKnife pickup within 30 frames.
		Assert.Equal(Collectable.CollectableType.SingleKnife, first.GetComponent<Collectable>().collectableType);
	}

	[Fact]
	public void KnifeEmbedsInASoldierAndBleedsWhileItLives() {
		Play.Load();
		Play.Keys(1, KeyCode.Q);
		Assert.Empty(Object.FindObjectsOfType<Knife>());
		Play.Keys(60, KeyCode.W);
		Play.MovePlayer(0f, 15.5f);
		// Holding Q for 10 frames throws one knife: 10 health minus 4 leaves 6.
		Play.Keys(10, KeyCode.Q);
		Assert.Equal(5, Play.Player.knives);
		Assert.Equal(6, Play.Soldier.health);
		Assert.Equal(1, Play.Printed("sound knifeHit"));
		Assert.Equal("Soldier Torso", Object.FindObjectsOfType<Knife>()[0].transform.parent.name);
		Play.Frames(90);
		Assert.True(Play.Printed("effect Bleed") > 1);
		// Six more damage takes health from 6 to 0, after which the embedded knife no longer
		// bleeds.
		Play.Soldier.Damage(new DamageObject(6, Vector3.zero, Vector3.zero, Vector3.zero, DamageType.Bullet, null));
		Play.Forget();
		Play.Frames(90);
		Assert.Equal(0, Play.Printed("effect Bleed"));
	}

	[Fact]
	public void KnifeBouncesOffMetalAndWallsAndTurnsIntoAPickupOnceStopped() {
		Play.Load();
		Play.Keys(60, KeyCode.W);
		Play.Keys(1, KeyCode.Q);
		GameObject knife = Object.FindObjectsOfType<Knife>()[0].gameObject;
		Play.Frames(5);
		// A negative z velocity after five frames shows the knife came back off what it hit.
		Assert.True(knife.GetComponent<Rigidbody>().velocity.z < 0f);
		Play.Frames(60);
		Assert.Null(knife.GetComponent<Knife>());
		Assert.Equal(Collectable.CollectableType.SingleKnife, knife.GetComponent<Collectable>().collectableType);
		// Tagged Metal, the torso still loses 4 (10 to 6), but the knife does not stay parented to
		// it.
		Play.Get<Transform>("Soldier Torso").tag = "Metal";
		Play.MovePlayer(0f, 15.5f);
		Play.Keys(5, KeyCode.Q);
		Assert.Equal(6, Play.Soldier.health);
		Assert.Null(Object.FindObjectsOfType<Knife>()[0].transform.parent);
	}

	[Fact]
	public void ThrownRockDoesOneDamageOnItsFirstHitOnly() {
		Play.Load();
		// Launched along +z from z 17 at the soldier; over 60 frames only one Damage log and one
		// point lost.
		ProjectileController.LaunchRock(new Vector3(0f, 1.6f, 17f), Vector3.forward * 20f);
		Play.Frames(60);
		Assert.Equal(9, Play.Soldier.health);
		Assert.Equal(1, Play.Printed("log Damage"));
	}

	[Fact]
	public void ShovelOrBulletShattersADestructibleWithForceByDamage() {
		Play.Load();
		Play.Keys(60, KeyCode.W);
		GameObject crate = GameObject.Find("Crate");
		Play.Keys(1, KeyCode.Mouse2);
		Assert.False(crate.activeSelf);
		Assert.Equal(10f, ExploderObject.instance.Force);
		Assert.Equal(1, Play.Printed("sound smashStone"));
		// The shovel's damage gives force 10 here, against 6 on the Nazi layer below.
		Assert.Equal(1, Play.Printed("shatter Crate with force 10"));
		// On the Nazi layer the shovel does no damage, so the crate shatters with the lesser force.
		crate.SetActive(true);
		crate.layer = LayerMask.NameToLayer("Nazi");
		Play.Frames(10);
		Play.Keys(1, KeyCode.Mouse2);
		Assert.False(crate.activeSelf);
		Assert.Equal(6f, ExploderObject.instance.Force);
	}
}
