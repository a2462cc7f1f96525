/*
 * Drives thigh and knee twist forces from two flags, acting only on the frame a flag turns on; the
 * forces then stay set after the flag clears.
 */
using UnityEngine;

public class ArmMotor : MonoBehaviour {
	
	public JointMotor thighMotor;
	public JointMotor kneeMotor;
	public JointMotor ankleMotor;
	
	public bool bendArm = false;
	public bool straightenLeg = false;
	
	
	
	protected bool wasBendArm = false;
	protected bool wasStraightenLeg = false;
	public float forceStrength = 1000f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(bendArm && !wasBendArm){
			thighMotor.twistForce = forceStrength;
			kneeMotor.twistForce = -forceStrength;
		}
        // If both flags turn on in the same frame, this block runs last and its signs win.
        if (straightenLeg && !wasStraightenLeg)
        {
			thighMotor.twistForce = -forceStrength;
			kneeMotor.twistForce = forceStrength;
		}
		wasBendArm = bendArm;
		wasStraightenLeg=straightenLeg;
	}
}
