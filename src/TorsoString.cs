/*
 * Holds a torso up like a string. Each physics step it pushes toward desiredHeight, turns toward
 * desiredAngle, desiredLeaning and desiredSway, and pushes forwards when facing within 10 degrees.
 * Update eases desiredAngle toward targetDesiredAngle. Disable pauses all of this, and the forces
 * then return gradually over weakForceDelay.
 */
using UnityEngine;

public class TorsoString : MonoBehaviour {

	public float desiredHeight = 2.5f;
	public float forceM = 2000f;
	public float torqueM = 2000f;
	public Rigidbody torso;
	[HideInInspector]
	public float targetDesiredAngle = 0f;
	public float desiredAngle = 0f;
	public float desiredAngleLerp = 0.9f;
	public float leaningTorqueM = 2000f;
	public float desiredLeaning = 0f;
	public float swayTorqueM = 1000f;
	public float desiredSway = 0f;
	public float forwardsForce = 0f;
	protected float disableTime = 0f;
	protected float weakForceTime = 0;
	public float weakForceDelay = 1f;
	public float upwardsForceBoost = 0.5f;
	// Use this for initialization
	void Start () {
		targetDesiredAngle = desiredAngle;
	}
	
	// Update is called once per frame
	void Update () {
		if(disableTime<=0f){
			// The target turn is followed only once less than half of the weak period is left.
			if(weakForceTime<weakForceDelay/2f){
				if(desiredAngle>360){
					desiredAngle-=360;
				}
				if(desiredAngle<-360){
					desiredAngle+=360;
				}
				desiredAngle = Mathf.LerpAngle(desiredAngle,targetDesiredAngle,Time.deltaTime*desiredAngleLerp);
			}
		}
	}
	
	void FixedUpdate () {
        if (disableTime > 0f)
        {
			disableTime-=Time.fixedDeltaTime;
		}else{
			// Above three times the global limit, the height and turning forces are skipped.
			bool overSpeeded = torso.angularVelocity.magnitude>Physics.maxAngularVelocity*3f;
			
			weakForceTime-=Time.fixedDeltaTime;
			// weakFM is the fourth power of the recovered fraction: after Disable(t, 1) with a 1 s
			// delay, 0.5 s in it is 0.5^4 = 0.0625.
			float weakFM = 1f-Mathf.Clamp01(weakForceTime/weakForceDelay);
			weakFM *= weakFM*weakFM*weakFM;
			
			float yPos = desiredHeight-torso.transform.position.y;
			// Example: desiredHeight 2.5 at y 2.0 gives 0.5 plus the 0.5 boost, so 1.0; the boost
			// is added only below the target.
			if(yPos>0){
				yPos+=upwardsForceBoost;
			}
			if(!overSpeeded){
				torso.AddForce(new Vector3(0,yPos*forceM*Time.fixedDeltaTime*weakFM,0));
			}
			float angleDif = desiredAngle-torso.transform.eulerAngles.y;
			if(angleDif>180){
				angleDif-=360;
			}
			if(angleDif<-180){
				angleDif+=360;
			}
			if(!overSpeeded){
				torso.AddTorque(transform.TransformDirection(new Vector3(0,angleDif*torqueM*Time.fixedDeltaTime*weakFM,0)));
			}
			
			if(Mathf.Abs(angleDif)<10f){
				//forwards force
				if(forwardsForce>0f){
					Vector3 forces = -transform.forward*forwardsForce*weakFM;
					forces.y=0f;
					torso.AddForce(forces*Time.fixedDeltaTime);
				}
			}else{
				// When facing too far off, the forward push is replaced by braking of the
				// horizontal velocity.
				if(forwardsForce>0f){
					Vector3 forces = torso.velocity;
					forces.y=0f;
					torso.AddForce(-forces*Time.fixedDeltaTime*(forwardsForce/4f));
				}
			}
			Vector3 eulerAngles = torso.transform.eulerAngles;
			float xRot = eulerAngles.x;
			if(xRot>180){
				xRot-=360;
			}
			if(xRot<-180){
				xRot+=360;
			}
			float leanDif = desiredLeaning-xRot;
			if(leanDif>180){
				leanDif-=360;
			}
			if(leanDif<-180){
				leanDif+=360;
			}
			
			if(!overSpeeded){
				torso.AddTorque(transform.TransformDirection(new Vector3(leanDif*leaningTorqueM*Time.fixedDeltaTime*weakFM,0f,0f)));
			}
			float zRot = torso.transform.eulerAngles.z;
			if(zRot>180){
				zRot-=360;
			}
			if(zRot<-180){
				zRot+=360;
			}
			float swayDif = desiredSway-zRot;
			if(swayDif>180){
				swayDif-=360;
			}
			if(swayDif<-180){
				swayDif+=360;
			}
			if(!overSpeeded){
				torso.AddTorque(transform.TransformDirection(new Vector3(0f,0,swayDif*swayTorqueM*Time.fixedDeltaTime*weakFM)));
			}
		}
	}
	
	public void DeactivateString(){
		enabled = false;
	}
	
	public void Disable(float time, float weakForceM){
		// weakForceM scales the recovery: 1 gives the full weakForceDelay, and 0 gives none.
		disableTime=time;
		weakForceTime =  (weakForceDelay*weakForceM);
	}
}
