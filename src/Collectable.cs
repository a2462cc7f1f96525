/*
 * A pickup that hands itself to the player and destroys itself once the player comes within range.
 * Every type except SingleKnife, Shovel and Exit also turns to face the player each frame.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {
	protected Player player;
	public enum CollectableType { BulletAmmo, KnifeAmmo, Exit, Health, SingleKnife, Shovel }
	public CollectableType collectableType;
	public string nextLevel;

	public bool suppressSound;

	protected float range = 1f;
	public void SetRange(float r) {range = r;}

	protected virtual void Awake () {
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	protected virtual void Update () {
		if (collectableType != CollectableType.SingleKnife && collectableType != CollectableType.Shovel && collectableType != CollectableType.Exit) {
			transform.LookAt(player.transform);
		}
		// The default range is 1 unit unless SetRange changes it. Unity defers Destroy until the
		// end of the frame, so transform.position is still valid for the sound that follows.
		if (Vector3.Distance(transform.position, player.transform.position) < range) {
			player.Collect(this);
			Destroy(gameObject);
			if (!suppressSound) {
				Sound.PlaySoundEffectAt(Sound.instance.itemPickup, transform.position, .8f);
			}
		}
	}
}
