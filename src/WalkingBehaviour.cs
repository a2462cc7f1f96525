/*
 * Walks two LegMotors through a repeating cycle. A shared counter gives each leg a phase, with
 * leg2 half a cycle behind, and each phase sets one pose flag and the leg's force. After Disable,
 * walking pauses, then runs at double speed for 7 × weakForceM seconds, with legs up to four times
 * walkForce that fade back to it.
 */
using UnityEngine;

public class WalkingBehaviour : MonoBehaviour {

	public LegMotor leg1;
	public LegMotor leg2;
	public float walkCycleLength = 3f;
	public float leg1Counter = 0;
	public float leg2Counter = 0;
	public float weakForceDelay = 1f;
	public float walkForce = 100f;
	protected float disableTime = 0f;
	
	protected float weakForceTime = 0;
	
	protected float walkTimeStruggle = 0;
	
	// Use this for initialization
	void Start () {
		// Starting at one full cycle puts leg1 at phase 0 and leg2 at 0.5.
		leg1Counter = walkCycleLength;
	}
	
	// Update is called once per frame
	void Update () {
		if(disableTime>0){
			disableTime-=Time.deltaTime;
		}else{
			RunWalking();
		}
	}
	
	protected virtual void RunWalking(){
		walkTimeStruggle-=Time.deltaTime;
		weakForceTime-=Time.deltaTime;
		float deltaT = Time.deltaTime+ (walkTimeStruggle>0 ? Time.deltaTime : 0);
		leg1Counter+=deltaT;
		leg2Counter=leg1Counter-walkCycleLength/2f;
		RunLeg(leg1,Mathf.Repeat(leg1Counter/walkCycleLength,1f));
		RunLeg(leg2,Mathf.Repeat(leg2Counter/walkCycleLength,1f));
	}
	
	protected void RunLeg(LegMotor leg, float counter){
		// With a 3 s cycle the phases last 1.05 s straightening back, 0.3 s pushing, 0.6 s bent,
		// 0.75 s lifting and 0.3 s forward.
		if(counter<0.35f){
			leg.straightenBackwardsLeg = true;
		}else if(counter<0.45f){
			leg.pushBackwardsLeg = true;
		}else if(counter<0.65f){
			leg.bendLeg = true;
		}else if(counter<0.9f){
			leg.bendLiftLeg = true;
		}else{
			leg.straightenForwardsLeg = true;
		}
		float weakFM = Mathf.Clamp01(weakForceTime/weakForceDelay);
		leg.forceStrength = walkForce*(1f+(weakFM*3f));
	}
	
	public virtual void DeactivateWalking(){
		leg1.Stop();
		leg2.Stop();
		enabled = false;
	}
	
	public virtual void Disable(float time, float weakForceM){
		disableTime=time;
		weakForceTime =  (weakForceDelay*weakForceM);
		walkTimeStruggle=7*weakForceM;
	}
}
