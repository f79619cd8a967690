/*
 * Burns whatever stays inside a trigger. Each physics step, a damageable component on the collider
 * or its rigidbody takes fire damage of ThermalDamage. An ignitable component found the same way
 * is ignited with strength ThermalDamage / 500.
 */
using FistVR;
using UnityEngine;


namespace Sellelia
{
    public class HeatDamageArea : MonoBehaviour
    {
        [Tooltip("Thermal Damage per frame. A Flipzo lighter does 50 damage every tick.")]
        public float ThermalDamage = 50f;

        public void OnTriggerStay(Collider other)
        {
            // The collider is checked first, then its rigidbody, so parts of a compound body still
            // reach the damageable on the body.
            IFVRDamageable damageable = other.GetComponent<IFVRDamageable>();
            if (damageable == null && other.attachedRigidbody != null)
            {
                damageable = other.attachedRigidbody.GetComponent<IFVRDamageable>();

            }
            if (damageable != null)
            {
                Damage damage = new Damage();
                damage.Class = Damage.DamageClass.Fire;
                damage.Dam_Thermal = ThermalDamage;
                damage.Dam_TotalEnergetic = ThermalDamage;
                // The hit point is the rigidbody's centre of mass in world space, or the collider's
                // position when it has no rigidbody.
                damage.point = other.attachedRigidbody != null ? other.attachedRigidbody.worldCenterOfMass : other.transform.position;
                // hitNormal points from this area toward the object, and strikeDir points the
                // opposite way.
                damage.hitNormal = (damage.point - transform.position).normalized;
                damage.strikeDir = (transform.position - damage.point).normalized;
                damageable.Damage(damage);
            }

            FVRIgnitable ignitable = other.GetComponent<FVRIgnitable>();
            if(ignitable == null && other.attachedRigidbody != null)
            {
                ignitable = other.attachedRigidbody.GetComponent<FVRIgnitable>();
            }

            if (ignitable != null)
            {
                // With the default 50 damage, the ignite strength is 50 / 500 = 0.1.
                FXM.Ignite(ignitable, ThermalDamage / 500f);
            }

        }
    }
}
