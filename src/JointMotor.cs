/*
 * Applies twist and swing torques set by other scripts to this body each physics step, and reports
 * the twist angle against the connected body. The axes come from a CharacterJoint at Start;
 * without one they stay zero and add no torque. A Rigidbody is required.
 */
using UnityEngine;

public class JointMotor : MonoBehaviour {

	protected CharacterJoint joint = null;
	protected Rigidbody rigidbody = null;
	protected Vector3 twistAxis = Vector3.zero;
	protected Vector3 swingAxis = Vector3.zero;
	
	public float currentTwistAngle = 0f;
	public float twistForce = 0f;
	public float swingForce = 0f;
	
	
	
	// Use this for initialization
	void Start () {
		joint = gameObject.GetComponent<CharacterJoint>();
		if(joint!=null){
			twistAxis = joint.axis;
			swingAxis = joint.swingAxis;
		}
		rigidbody = GetComponent<Rigidbody>();
		// This copies the global limit at Start, so a value raised elsewhere earlier is picked up.
		rigidbody.maxAngularVelocity = Physics.maxAngularVelocity;
	}
	
	void FixedUpdate(){
		if(twistForce!=0){
			rigidbody.AddTorque(twistForce*Time.fixedDeltaTime*transform.TransformDirection(twistAxis),ForceMode.Force);
		}
		if(swingForce!=0){
			rigidbody.AddTorque(swingForce*Time.fixedDeltaTime*transform.TransformDirection(swingAxis),ForceMode.Force);
		}
		// The angle is read on the first axis with a positive component, checked y, x, z; an axis
		// with only negative parts leaves it unchanged.
		if(twistAxis.y>0){
			currentTwistAngle = joint.transform.localEulerAngles.y-joint.connectedBody.transform.localEulerAngles.y;
		}else if(twistAxis.x>0){
			currentTwistAngle = joint.transform.localEulerAngles.x-joint.connectedBody.transform.localEulerAngles.x;
		}else if(twistAxis.z>0){
			currentTwistAngle = joint.transform.localEulerAngles.z-joint.connectedBody.transform.localEulerAngles.z;
		}
		
		// Euler angles are 0..360, so differences above 180 are mapped down and below -180 up; e.g.
		// 350 minus 10 is 340, which becomes -20.
		if(currentTwistAngle>180){
			currentTwistAngle-=360f;
		}else if(currentTwistAngle<-180){
			currentTwistAngle+=360f;
		}
	}
}
