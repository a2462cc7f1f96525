/*
 * Spins its Rigidbody with a constant impulse torque on every physics step, after Start lifts both
 * the global and its own angular speed limit to 10000.
 */
using UnityEngine;

public class JointMotorTest : MonoBehaviour {

	protected Rigidbody rigidbody = null;
	protected Vector3 twistAxis = Vector3.zero;
	protected Vector3 swingAxis = Vector3.zero;
	
	public float xTorque = 1000f;
	public float yTorque = 1000f;
	public float zTorque = 1000f;
	// Use this for initialization
	void Start () {
		rigidbody = GetComponent<Rigidbody>();
		Physics.maxAngularVelocity = 10000f;
		rigidbody.maxAngularVelocity = 10000f;
	}
	
	void FixedUpdate(){
		rigidbody.AddTorque(
			xTorque,yTorque,zTorque,ForceMode.Impulse);
	}
}
