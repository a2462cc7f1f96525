/*
 * Tests the motor scripts on small bodies built in code or taken from the loaded soldier,
 * advancing with Play.Step for one physics step or Play.Frames for whole frames. Expected values
 * are worked from a 0.02 second physics step and, in the walking test, a 1/30 second frame.
 */
using UnityEngine;
using Xunit;

public class MotorTests {
	/// <summary>
	/// Builds a kinematic anchor and a gravity-free limb joined by a CharacterJoint with twist axis
	/// x and swing axis y, then adds the JointMotor, so torque checks see a fixed parent and no
	/// gravity.
	/// </summary>
	static JointMotor Motor(string name) {
		GameObject anchor = new GameObject(name + " Anchor");
		anchor.AddComponent<Rigidbody>().isKinematic = true;
		GameObject limb = new GameObject(name);
		limb.AddComponent<Rigidbody>().useGravity = false;
		CharacterJoint joint = limb.AddComponent<CharacterJoint>();
		joint.axis = Vector3.right;
		joint.swingAxis = Vector3.up;
		joint.connectedBody = anchor.GetComponent<Rigidbody>();
		return limb.AddComponent<JointMotor>();
	}

	[Fact]
	public void JointMotorTurnsAboutItsTwistAndSwingAxesAndReportsItsTwistAngle() {
		Play.Load();
		JointMotor motor = Motor("Limb");
		TorsoMotor torsoMotor = motor.gameObject.AddComponent<TorsoMotor>();
		torsoMotor.bellyMotor = motor;
		motor.twistForce = 100f;
		motor.swingForce = -50f;
		// Turning the anchor 10 degrees about x makes the limb's twist read -10, so twist is
		// measured from the connected body to the limb.
		motor.GetComponent<CharacterJoint>().connectedBody.transform.localEulerAngles = new Vector3(10f, 0f, 0f);
		Play.Step();
		Vector3 spin = motor.GetComponent<Rigidbody>().angularVelocity;
		// Two factors of 0.02 apply, so a twist force of 100 gives 0.04 about x and a swing force
		// of -50 gives -0.02 about y.
		Assert.Equal(100f * 0.02f * 0.02f, spin.x, 5);
		Assert.Equal(-50f * 0.02f * 0.02f, spin.y, 5);
		Assert.Equal(-10f, motor.currentTwistAngle, 2);
		// 350 degrees counts as -10, which with the anchor still at +10 gives a twist of -20.
		motor.transform.localEulerAngles = new Vector3(350f, 0f, 0f);
		Play.Step();
		Assert.Equal(-20f, motor.currentTwistAngle, 2);
		Assert.Equal(100f, torsoMotor.bellyMotor.twistForce);
	}

	[Fact]
	public void LegMotorSetsAPoseOnARisingFlagAndGoesSlackWhenAllAreOff() {
		Play.Load();
		LegMotor leg = Play.Get<LegMotor>("Soldier Left Thigh");
		leg.bendLeg = true;
		Play.Frames(1);
		Assert.Equal(new[] { -1000f, -1000f, -1000f }, new[] { leg.thighMotor.twistForce, leg.kneeMotor.twistForce, leg.ankleMotor.twistForce });
		// Zeroing a force while the flag stays on checks that a pose is written only when a flag
		// rises, not every frame.
		leg.thighMotor.twistForce = 0f;
		Play.Frames(1);
		Assert.Equal(0f, leg.thighMotor.twistForce);
		leg.straightenForwardsLeg = true;
		Play.Frames(1);
		Assert.False(leg.bendLeg);
		Assert.Equal(new[] { 500f, 500f, 100f }, new[] { leg.thighMotor.twistForce, leg.kneeMotor.twistForce, leg.ankleMotor.twistForce });
		leg.straightenForwardsLeg = false;
		Play.Frames(1);
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { leg.thighMotor.twistForce, leg.kneeMotor.twistForce, leg.ankleMotor.twistForce });
	}

	[Fact]
	public void WalkingRunsTheLegsHalfACycleApartThroughThePoseBandsAndStrugglesAfterAHit() {
		Play.Load();
		WalkingBehaviour walking = Play.Soldier.walkingBehaviour;
		Play.WakeSoldier();
		Assert.True(walking.leg1.straightenBackwardsLeg);
		Assert.True(walking.leg2.bendLeg);
		float dt = 1f / 30f;
		float[] phases = { 0.4f, 0.55f, 0.8f, 0.95f };
		for (int i = 0; i < phases.Length; i++) {
			// Setting the counter one frame short makes the next frame land on each phase: 0.4 of
			// the cycle gives push backwards, 0.55 bend, 0.8 bend and lift, 0.95 straighten
			// forwards.
			walking.leg1Counter = phases[i] * walking.walkCycleLength - dt;
			Play.Frames(1);
			LegMotor leg = walking.leg1;
			Assert.Equal(new[] { i == 0, i == 1, i == 2, i == 3 }, new[] { leg.pushBackwardsLeg, leg.bendLeg, leg.bendLiftLeg, leg.straightenForwardsLeg });
		}
		walking.Disable(0.1f, 0.5f);
		float counter = walking.leg1Counter;
		// For the first 0.1 seconds after the hit, here two 1/30 second frames, the leg counter
		// stands still.
		Play.Frames(2);
		Assert.Equal(counter, walking.leg1Counter);
		Play.Frames(2);
		counter = walking.leg1Counter;
		Play.Frames(1);
		// After the pause the counter runs at twice the frame time, 2/30 a frame, while the leg
		// force stays above walkForce.
		Assert.Equal(2f * dt, walking.leg1Counter - counter, 4);
		Assert.True(walking.leg1.forceStrength > walking.walkForce);
		// The weakness boost wears off over weakForceDelay, once a frame for both legs.
		walking.Disable(0f, 1f);
		Play.Frames(1);
		// Full weakness starts the force at four times walkForce, and one frame takes 3 times 1/30
		// off, giving 3.9.
		Assert.Equal(4f - 3f * dt, walking.leg1.forceStrength / walking.walkForce, 4);
		Assert.Equal(walking.leg1.forceStrength, walking.leg2.forceStrength);
	}

	[Fact]
	public void ArmMotorAppliesItsPoseOnlyOnARisingFlag() {
		Play.Load();
		ArmMotor arm = new GameObject("Arm").AddComponent<ArmMotor>();
		arm.thighMotor = Motor("Upper Arm");
		arm.kneeMotor = Motor("Forearm");
		arm.bendArm = true;
		Play.Frames(1);
		Assert.Equal(new[] { 1000f, -1000f }, new[] { arm.thighMotor.twistForce, arm.kneeMotor.twistForce });
		arm.thighMotor.twistForce = 0f;
		Play.Frames(1);
		Assert.Equal(0f, arm.thighMotor.twistForce);
		arm.straightenLeg = true;
		Play.Frames(1);
		Assert.Equal(new[] { -1000f, 1000f }, new[] { arm.thighMotor.twistForce, arm.kneeMotor.twistForce });
	}

	[Fact]
	public void OscillatorFlipsItsMotorEachPeriodAndRunsForItsTime() {
		Play.Load();
		JointMotorOccillate flail = new GameObject("Flail").AddComponent<JointMotorOccillate>();
		flail.motor = Motor("Elbow");
		Play.Frames(13);
		Assert.Equal(-500f, flail.motor.twistForce);
		Play.Frames(12);
		Assert.Equal(500f, flail.motor.twistForce);
		flail.Deactivate();
		Play.Frames(15);
		Assert.Equal(500f, flail.motor.twistForce);
		flail.ActivateTemporary(0.5f);
		Play.Frames(16);
		// Half a second has passed after 16 frames, by which time the oscillator has disabled
		// itself with the force left at -500.
		Assert.False(flail.enabled);
		Assert.Equal(-500f, flail.motor.twistForce);
	}

	[Fact]
	public void JointMotorTestSpinsItsBodyUpToTheRaisedCap() {
		Play.Load();
		Rigidbody body = new GameObject("Spinner").AddComponent<Rigidbody>();
		body.useGravity = false;
		body.gameObject.AddComponent<JointMotorTest>();
		Play.Step();
		// One step leaves a spin of 1000 on each axis, a magnitude near 1732; ten more frames
		// bring it up to the new 10000 cap and no higher.
		Assert.Equal(new Vector3(1000f, 1000f, 1000f), body.angularVelocity);
		Assert.Equal(10000f, Physics.maxAngularVelocity);
		Play.Frames(10);
		Assert.Equal(10000f, body.angularVelocity.magnitude, 1);
	}

	[Fact]
	public void TorsoStringPullsTowardItsHeightYawLeanAndSwayAndPushesForwardWhenFacing() {
		Play.Load();
		Rigidbody torso = new GameObject("Torso").AddComponent<Rigidbody>();
		torso.useGravity = false;
		TorsoString torsoString = torso.gameObject.AddComponent<TorsoString>();
		torsoString.torso = torso;
		torsoString.forwardsForce = 100f;
		Play.Step();
		// The torso starts 3 below its target height, so one step gives 3 times 2000 times 0.02
		// times 0.02, which is 2.4.
		Assert.Equal(3f * 2000f * 0.02f * 0.02f, torso.velocity.y, 3);
		Assert.Equal(-100f * 0.02f * 0.02f, torso.velocity.z, 5);
		torso.velocity = Vector3.zero;
		torsoString.desiredAngle = 30f;
		torsoString.desiredLeaning = 10f;
		torsoString.desiredSway = -10f;
		Play.Step();
		Assert.True(torso.angularVelocity.y > 0f && torso.angularVelocity.x > 0f && torso.angularVelocity.z < 0f);
		Assert.Equal(0f, torso.velocity.z);
		// Weakness scales the pull by the fourth power of the strength left: half weak is 0.52^4 after one step.
		torso.velocity = torso.angularVelocity = Vector3.zero;
		torsoString.Disable(0.02f, 0.5f);
		Play.Step();
		Assert.Equal(0f, torso.velocity.y);
		float below = torsoString.desiredHeight + torsoString.upwardsForceBoost - torso.transform.position.y;
		Play.Step();
		Assert.Equal(below * 2000f * 0.02f * 0.02f * 0.52f * 0.52f * 0.52f * 0.52f, torso.velocity.y, 4);
		torsoString.DeactivateString();
		torso.velocity = Vector3.zero;
		Play.Step();
		Assert.Equal(Vector3.zero, torso.velocity);
	}
}
