/*
 * Slides a door along its parent's x axis between its starting local position and a point 2.44
 * units toward negative x, at 5 units per second and clamped at each end. Use starts opening and
 * schedules a close four seconds later. When that time passes, Update checks a tiny sphere at the
 * closed spot and, if only PlayerArea colliders are there, retries a second later; otherwise it
 * closes and blocks reopening for one second.
 */
using UnityEngine;

public class DoorObject : MonoBehaviour {
	
	public bool opening;
	public bool closing = true;
	
	public bool locked;
	
	protected Vector3 closedPos;
	protected Vector3 openPos;
	
	protected float closeTime;
	protected float openDelayTime;
	
	void Start(){
		closedPos = transform.localPosition;
		// Open position is fixed once from the start pose, so the door must begin closed.
		openPos = transform.localPosition - Vector3.right * 2.44f;
	}
	
	void Update(){
		
		if (!closing && Time.time > closeTime) {
			Collider[] playerCols = Physics.OverlapSphere(transform.parent.TransformPoint(closedPos), 0.05f, 1 << LayerMask.NameToLayer("PlayerArea"));
			
			// Delays only while a PlayerArea collider is present and no Nazi-layer collider is, so
			// a Nazi in the doorway lets it close.
			if (playerCols.Length > 0 && Physics.OverlapSphere(transform.parent.TransformPoint(closedPos), 0.05f, 1 << LayerMask.NameToLayer("Nazi")).Length == 0) {
				closeTime = Time.time + 1.0f;
			} else {
				closing = true;
				Sound.PlaySoundEffectAt(Sound.instance.doorClose, transform.position, 0.3f);
				openDelayTime = Time.time + 1.0f;
			}
		}
		
		if (opening){
			transform.localPosition -= Vector3.right * 5f * Time.deltaTime;
			if (transform.localPosition.x < openPos.x)
				{
				transform.localPosition = openPos;
				opening = false;
			}
		}else if (closing){
			transform.localPosition += Vector3.right * 5f * Time.deltaTime;
			if (transform.localPosition.x > closedPos.x)
				transform.localPosition = closedPos;
		}
		
		
	}
	
	public void Use(){	
		
		if (locked)
			return;
		if (opening)
			return;
		// For one second after a close begins, Use is ignored.
		if (Time.time <= openDelayTime)
			return;
		
	
		// Closing stays true once fully shut, so the sound plays from shut or half-closed states;
		// Use on a fully open door only extends closeTime.
		if (closing)
			Sound.PlaySoundEffectAt(Sound.instance.doorOpen, transform.position, 0.3f);
	
		opening = true;
		closing = false;
		
		closeTime = Time.time + 4.0f;
		
	}
}
