/*
 * Each frame, counts down a delay and, while the linked soldier is alive, looks for a collider on
 * the "Invis" layer within 0.25 units. On a hit it deals knock damage, plays sounds, pushes the
 * soldier back and spawns blood.
 */
using UnityEngine;

public class BiteObject : MonoBehaviour 
{
    public NaziSoldier nazi;
    protected float biteDelay;

	void Start () 
    {
        
	}
	
	void Update() 
    {
        biteDelay -= Time.deltaTime;

        // biteDelay starts at zero, so the first check runs on the first frame.
        if (biteDelay <= 0 && nazi.health > 0)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, .25f, 1 << LayerMask.NameToLayer("Invis"));

            if (hitColliders.Length > 0)
            {
                // Only the first overlapping collider is bitten, even if several overlap.
                Vector3 hitDir = (transform.position - hitColliders[0].transform.position).normalized;
                hitColliders[0].SendMessage("Damage", new DamageObject(1, Vector3.zero, transform.position, hitDir, DamageType.Knock, null));

                biteDelay = 1.5f;

                Sound.PlaySoundEffectAt(Sound.instance.dogGreet, transform.position, 0.8f);
                Sound.PlaySoundEffectAt(Sound.instance.superGore, transform.position, 0.8f);

                // Pushes the soldier away from the target with a force of 30.
                nazi.Bounce(transform.position - hitColliders[0].transform.position, 30);

                // Blood!
                EffectsController.CreateBulletImpact("Flesh", (transform.position + hitColliders[0].transform.position) / 2, hitDir);
            }
            else
            {
                // A miss waits only 0.15 seconds before checking again, instead of the 1.5 seconds
                // after a bite.
                biteDelay = 0.15f;
            }
        }
	}
}
