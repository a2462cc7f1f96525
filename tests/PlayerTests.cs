/*
 * Plays the example level through Play and checks the player: a jump lands back at height 1,
 * walking reaches speed and stops, the crate blocks it and F6 puts it at (0, 1, 0); then five
 * pickups are each collected once and the exit reloads the level.
 */
using UnityEngine;
using Xunit;

public class PlayerTests {
	[Fact]
	public void WalksJumpsIsHeldByWallsAndReloads() {
		Play.Load();
		Transform player = Play.Player.transform;
		Play.Keys(1, KeyCode.Space);
		Assert.True(player.position.y > 1.1f);
		Play.Frames(30);
		Assert.Equal(1f, player.position.y, 3);
		Play.Keys(15, KeyCode.W);
		float speed = Play.Player.GetComponent<PlayerMover>().GetHorizontalVelocity();
		Assert.InRange(speed, 4f, 6.5f);
		Play.Frames(30);
		Assert.Equal(0f, Play.Player.GetComponent<PlayerMover>().GetHorizontalVelocity(), 1);
		// The crate, on the Ground layer, stops the player a radius in front of it.
		Play.Keys(90, KeyCode.W);
		Assert.InRange(player.position.z, 7f, 8f - 0.3f);
		Assert.Equal(0f, player.position.x, 3);
		Play.Keys(1, KeyCode.F6);
		Assert.Equal(Vector3.zero, Play.Player.transform.position - Vector3.up);
	}

	[Fact]
	public void PicksUpEachTypeOnceAndTheExitLoadsTheLevel() {
		Play.Load();
		Player player = Play.Player;
		Play.Frames(1);
		// Ammo and health turn to face the player; single knives, shovels and exits do not.
		Assert.True(Play.Get<Transform>("Health Pickup").forward.z < -0.9f);
		Assert.Equal(Vector3.forward, Play.Get<Transform>("Shovel Pickup").forward);
		Play.Keys(60, KeyCode.W);
		Assert.Equal(5, Play.Printed("sound itemPickup"));
		Assert.Null(GameObject.Find("Health Pickup"));
		Assert.Equal(15, player.health);
		Assert.Equal(10, player.pistol.Ammo);
		// Starting from 0, one knife-ammo pickup (5) and one single knife (1) give 6.
		Assert.Equal(6, player.knives);
		Assert.True(player.shovel.Ammo > 0);
		Play.MovePlayer(-4f, 21f);
		Play.Frames(1);
		// Play.Player is looked up again because the reload replaces the player object; the new
		// one starts with 0 knives.
		Assert.Equal(0, Play.Player.knives);
		Assert.Equal(new Vector3(0f, 1f, 0f), Play.Player.transform.position);
	}
}
