/*
 * Aims a gun arm each physics step through two JointMotor twist forces. The shoulder force comes
 * from the target's height relative to where the gun's up axis reaches at the target's distance.
 * The elbow force comes from the horizontal angle between that axis and the target. Target starts
 * aiming; DisableTemporary zeroes both forces and pauses aiming, and the elbow then waits another
 * 2 s.
 */
using UnityEngine;

public class GunArm : MonoBehaviour {

	public Transform targetTransform;
	public float shoulderForce = 100f;
	public Transform gunTransform;
	public bool aimingAtEnemy = false;
	
	public JointMotor elbow;
	public JointMotor shoulder;
	
	public float elbowForce = 800f;
	protected float disableTime = 0f;
	protected float aimDelayTime = 0f;
	public float overrideTwistForce = 0f;
	public float baseLiftM = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Debug.DrawLine(gunTransform.position,gunTransform.position+gunTransform.up);
	}
	
	void FixedUpdate(){
		if(disableTime>0f){
			disableTime-=Time.deltaTime;
		}else{
			if(aimingAtEnemy && targetTransform!=null){
				float projectionD = Vector3.Distance(targetTransform.position,gunTransform.position);
				Vector3 projectedPos = gunTransform.position+(gunTransform.up*projectionD);
				float yDif = targetTransform.position.y-projectedPos.y;
				//shoulder
				float shoulderYM = yDif/4f;
				if(yDif<-1f){
					shoulderYM-=1f;
				}
				if(yDif>1f){
					shoulderYM+=1f;
				}
				// The base lift is added to the height-based value above.
				shoulderYM += baseLiftM;
				shoulder.twistForce = shoulderYM* shoulderForce;
				
				//elbow
				if(aimDelayTime>0f){
					aimDelayTime-=Time.deltaTime;
				}else{
					Vector3 vectorToTarget = targetTransform.position-gunTransform.position;
					float targetAngle = (MathObnozo.GetAngle(vectorToTarget.x,vectorToTarget.z)/Mathf.PI)*180+180f;
					if(targetAngle>180f){
						targetAngle-=360f;
					}
					if(targetAngle<-180f){
						targetAngle+=360f;
					}
					
					Vector3 nazzisFacing = gunTransform.up;
					float nazziAngle = (MathObnozo.GetAngle(nazzisFacing.x,nazzisFacing.z)/Mathf.PI)*180f;
					
					float angleToTarget = targetAngle-nazziAngle;
					if(angleToTarget>180f){
						angleToTarget-=360f;
					}
					if(angleToTarget<-180f){
						angleToTarget+=360f;
					}
					// angleToTarget is held in [-180, 180], so turnM lies in [-1, 1]; with
					// elbowForce 800, 90 degrees gives 400 plus the override.
					float turnM = angleToTarget/180f;
					elbow.twistForce = turnM*elbowForce*1f+overrideTwistForce;
					// The recoil override set by GunObject shrinks each step; with a 0.02 s step
					// the factor is 0.6.
					overrideTwistForce*=1-Time.fixedDeltaTime*20f;
				}
			}
		}
	}
	
	public void Target(Transform target){
		targetTransform = target;
		aimingAtEnemy=true;
	}
	
	public void DisableTemporary(float delay){
		// Only a longer delay replaces the current one, so a short call cannot cut an ongoing
		// pause.
		if(delay>disableTime){
			disableTime = delay;
			aimDelayTime = 2f;
			shoulder.twistForce = 0f;
			elbow.twistForce = 0f;
		}
	}
}
