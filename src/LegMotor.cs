/*
 * Sets thigh, knee and ankle twist forces for five leg poses, each chosen by a flag. A pose is
 * applied once, on the frame its flag turns on, and it clears the other flags. When every flag is
 * off after one was on, all three forces go to zero. The was-flags keep last frame's values for
 * this test, and WalkingBehaviour sets the flags and forceStrength.
 */
using UnityEngine;

public class LegMotor : MonoBehaviour {

	public JointMotor thighMotor;
	public JointMotor kneeMotor;
	public JointMotor ankleMotor;
	
	public bool bendLeg = false;
	public bool bendLiftLeg = false;
	public bool straightenForwardsLeg = false;
	public bool straightenBackwardsLeg = false;
	public bool pushBackwardsLeg = false;
	
	protected bool wasBendLeg = false;
	protected bool wasStraightenForwardsLeg = false;
	protected bool wasStraightenBackwardsLeg = false;
	protected bool wasPushBackwardsLeg = false;
	protected bool wasBendLiftLeg = false;
	/// <summary>
	/// forceStrength is read only when a pose starts, so a new value takes effect at the next pose
	/// change.
	/// </summary>
	public float forceStrength = 1000f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The blocks run in order and each clears the later flags, so if several turn on together
		// the first listed pose wins.
		if(bendLeg && !wasBendLeg){
			straightenForwardsLeg=straightenBackwardsLeg=pushBackwardsLeg=bendLiftLeg=false;
			thighMotor.twistForce = -forceStrength;
			kneeMotor.twistForce = -forceStrength;
			ankleMotor.twistForce = -forceStrength;
		}
		if(bendLiftLeg && !wasBendLiftLeg){
			straightenForwardsLeg=straightenBackwardsLeg=pushBackwardsLeg=bendLeg=false;
			// With forceStrength 1000 this lift gives thigh 3000, knee -1000 and ankle 1000.
			thighMotor.twistForce = forceStrength*3;
			kneeMotor.twistForce = -forceStrength;
			ankleMotor.twistForce = forceStrength;
		}
		if(straightenForwardsLeg && !wasStraightenForwardsLeg){
			bendLiftLeg=straightenBackwardsLeg=bendLeg=pushBackwardsLeg=false;
			thighMotor.twistForce = forceStrength*0.5f;
			kneeMotor.twistForce = forceStrength*0.5f;
			ankleMotor.twistForce = forceStrength*0.1f;
		}
		if(straightenBackwardsLeg && !wasStraightenBackwardsLeg){
			bendLiftLeg=straightenForwardsLeg=bendLeg=pushBackwardsLeg=false;
			thighMotor.twistForce = -forceStrength*1f;
			kneeMotor.twistForce = forceStrength;
			ankleMotor.twistForce = -forceStrength*0.05f;
		}
		if(pushBackwardsLeg && !wasPushBackwardsLeg){
			bendLiftLeg=straightenForwardsLeg=straightenBackwardsLeg=bendLeg=false;
			thighMotor.twistForce = -forceStrength*1f;
			kneeMotor.twistForce = 0f;
			ankleMotor.twistForce = -forceStrength*1.5f;
		}
		if(wasBendLeg || wasBendLiftLeg || wasPushBackwardsLeg || wasStraightenForwardsLeg || wasStraightenBackwardsLeg){
			if(!bendLeg && !straightenForwardsLeg && !straightenBackwardsLeg && !bendLiftLeg && !pushBackwardsLeg){
				thighMotor.twistForce = 0f;
				kneeMotor.twistForce = 0f;
				ankleMotor.twistForce = 0f;
			}
		}
		wasBendLiftLeg = bendLiftLeg;
		wasBendLeg = bendLeg;
		wasStraightenForwardsLeg = straightenForwardsLeg;
		wasStraightenBackwardsLeg=straightenBackwardsLeg;
		wasPushBackwardsLeg = pushBackwardsLeg;
	}
	
	public void Stop(){
		thighMotor.twistForce = 0f;
		kneeMotor.twistForce = 0f;
		ankleMotor.twistForce = 0f;
		// Clearing the was-flags too makes the next flag set count as a fresh start.
		wasBendLiftLeg=bendLiftLeg=wasBendLeg=bendLeg=wasStraightenForwardsLeg=straightenForwardsLeg=wasStraightenBackwardsLeg=straightenBackwardsLeg=wasPushBackwardsLeg=pushBackwardsLeg = false;
	}
}
