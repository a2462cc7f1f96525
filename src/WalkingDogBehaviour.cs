/*
 * Adds two more legs to the walk, a third and two thirds of a cycle behind leg1, next to leg2's
 * half. All four legs stop together, and Disable only defers to the base.
 */
using UnityEngine;

public class WalkingDogBehaviour : WalkingBehaviour {
	
	public LegMotor leg3;
	public LegMotor leg4;
	
	protected override void RunWalking(){
		base.RunWalking();
		RunLeg(leg3,Mathf.Repeat((leg1Counter-walkCycleLength*0.66f)/walkCycleLength,1f));
		RunLeg(leg4,Mathf.Repeat((leg1Counter-walkCycleLength*0.33f)/walkCycleLength,1f));
	}
	
	public override void DeactivateWalking(){
		base.DeactivateWalking();
		leg3.Stop();
		leg4.Stop();
	}
	
	public override void Disable (float time, float weakForceM)
	{
		base.Disable (time, weakForceM);
	}
}
