/*
 * Shatters this object through the shared ExploderObject instance. Damage sets force 10 for
 * positive damage and 6 otherwise. Explode tags the object Explodable, activates the exploder,
 * centres it on the object with a 2-unit radius, plays a stone-smash sound and fires.
 */
using UnityEngine;
using Exploder;


namespace Exploder.Demo
{
    public class DestructibleObject : MonoBehaviour
    {
        public void Damage(DamageObject damageObject)
        {
            if (damageObject.damage > 0)
                ExploderObject.instance.Force = 10f;
            else
                ExploderObject.instance.Force = 6f;

            Explode();
        }

        void Explode()
        {
            // Adds the Explodable tag before firing.
            gameObject.AddComponent<Explodable>();

            ExploderObject eo = ExploderObject.instance;
            ExploderUtils.SetActive(eo.gameObject, true);
            eo.transform.position = ExploderUtils.GetCentroid(gameObject);
            eo.Radius = 2f;
            Sound.PlaySoundEffectAt(Sound.instance.smashStone, transform.position, 0.5f);
            eo.Explode(null);
        }
    }
}
