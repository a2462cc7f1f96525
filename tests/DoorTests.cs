/*
 * Runs the loaded level through Play, placing the player and pressing E over frames, and checks
 * the door by printed sounds, its local x position and its opening and closing flags.
 */
using UnityEngine;
using Xunit;

public class DoorTests {
	[Fact]
	public void DoorOpensOnUseStaysOpenWhileThePlayerStandsInItThenCloses() {
		Play.Load();
		DoorObject door = Play.Get<DoorObject>("Door");
		Play.MovePlayer(0f, 9f);
		Play.Keys(1, KeyCode.E);
		Assert.Equal(1, Play.Printed("sound doorOpen"));
		Play.Frames(20);
		Assert.Equal(-2.44f, door.transform.localPosition.x, 2);
		Play.MovePlayer(0f, 10f);
		Play.Frames(150);
		Assert.False(door.closing);
		Play.MovePlayer(0f, 5f);
		Play.Frames(31);
		Assert.Equal(1, Play.Printed("sound doorClose"));
		Play.Frames(20);
		Assert.Equal(0f, door.transform.localPosition.x, 3);
	}

	[Fact]
	public void LockedDoorStaysShutAndASoldierInTheDoorwayLetsItClose() {
		Play.Load();
		DoorObject door = Play.Get<DoorObject>("Door");
		door.locked = true;
		Play.MovePlayer(0f, 9f);
		Play.Keys(20, KeyCode.E);
		Assert.Equal(0f, door.transform.localPosition.x, 3);
		Assert.Equal(0, Play.Printed("sound doorOpen"));
		door.locked = false;
		Play.Keys(20, KeyCode.E);
		Play.MovePlayer(0f, 10f);
		// Unlike the player, a box collider on the Nazi layer standing in the doorway does not
		// hold the door open.
		GameObject nazi = new GameObject("Soldier In The Doorway");
		nazi.layer = LayerMask.NameToLayer("Nazi");
		nazi.transform.position = new Vector3(0f, 1.25f, 10f);
		nazi.AddComponent<BoxCollider>();
		Play.Frames(130);
		Assert.True(door.closing);
	}

	[Fact]
	public void SoldiersGunOpensADoorInFrontOfIt() {
		Play.Load();
		// Moving the door frame here puts the door before the soldier; no key is pressed, so the
		// opening comes from the gun.
		Play.Get<Transform>("Door Frame").position = new Vector3(0.25f, 0f, 18.5f);
		Play.MovePlayer(0f, 12.5f);
		Play.Frames(45);
		Assert.True(Play.Get<DoorObject>("Door").opening);
	}
}
