/*
 * Flips a JointMotor's twist force between +twistForce and -twistForce every occillateTime seconds
 * while enabled. ActivateTemporary runs it for a set time, and Deactivate stops it.
 */
using UnityEngine;

public class JointMotorOccillate : MonoBehaviour {

	protected float counter = 0f;
	public float occillateTime =0.4f;
	protected int count = 0;
	
	public float twistForce = 500f;
	public JointMotor motor;
	
	protected float enableTime = 0f;
	// Use this for initialization
	void Start () {
		
	}
	
	public void Deactivate(){
		enabled = false;
		enableTime = 0f;
	}
	
	public void ActivateTemporary(float time){
		enabled = true;
		enableTime = time;
	}
	
	// Update is called once per frame
	void Update () {
		if(enableTime>0){
			enableTime-=Time.deltaTime;
			if(enableTime<=0){
				enabled=false;
			}
		}
		counter+=Time.deltaTime;
		if(counter>occillateTime){
			counter-=occillateTime;
			count++;
		
			// count is 1 at the first flip, so the force goes negative first; with 0.4 a full
			// swing takes 0.8 s.
			if(count%2==0){
				motor.twistForce=twistForce;	
			}else{
				motor.twistForce=-twistForce;	
			}
		}
	}
}
