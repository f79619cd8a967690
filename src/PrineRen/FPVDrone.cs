/*
 * Runs the drone body's lifetime. It arms when a headset controller is linked, the drone is
 * neither held nor in a quickbelt, and the headset's flip is above 45 degrees. Arming lowers the
 * joint's break force to 100. Once the FixedJoint is gone, or projectile blunt damage reaches
 * _damageRequired, it spawns the explosion at Main and destroys Main, Rigidfuze and itself.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class FPVDrone : MonoBehaviour, IFVRDamageable
    {
        void Update()
        {
            if (HMD == null)
            {
                triggered = false;
            }
            else if(HMD != null)
            {
                if (Main.m_quickbeltSlot != null || Main.m_hand != null || HMD.flip.transform.localEulerAngles.x < 45)
                {
                    triggered = false;
                }
                else if (Main.m_quickbeltSlot == null && Main.m_hand == null)
                {
                    if (HMD.flip.transform.localEulerAngles.x > 45)
                    {
                        triggered = true;
                        if (FJ != null)
                        {
                            FJ.breakForce = 100;
                        }
                    }
                }
            }
            // Unity's null check also reports a destroyed component, and a joint that breaks under
            // force is destroyed, so a broken joint leads here.
            if(FJ == null)
            {
                Instantiate(explosion.GetGameObject(), Main.transform.position, Main.transform.rotation);
                Destroy(Main.gameObject);
                Destroy(Rigidfuze.gameObject);
                Destroy(this.gameObject);
            }
        }

		public FVRObject explosion;
		public GAircraft GA;
		public FPVDroneHMD HMD;
        public FVRPhysicalObject Main;
        public LayerMask mask;
		public bool triggered = false;
		//hp
		public float _damageReceived;
		public float _damageRequired;
        public Transform campos;
        public ConstantForce force;
        public FixedJoint FJ;
        public GameObject Rigidfuze;

        public void Damage(Damage dam)
        {
            if (dam.Class == FistVR.Damage.DamageClass.Projectile)
            {
                Vector3 a = dam.point + dam.hitNormal * UnityEngine.Random.Range(0.002f, 0.008f);
                // Only the blunt part of projectile damage counts; e.g. with _damageRequired at
                // 100, four 25-point hits destroy it.
                // Only the hit that crosses the threshold explodes, so hits later in the same
                // frame spawn no second explosion.
                _damageReceived += dam.Dam_Blunt;
                if (_damageReceived >= _damageRequired && _damageReceived - dam.Dam_Blunt < _damageRequired)
                {
                    Instantiate(explosion.GetGameObject(), Main.transform.position, Main.transform.rotation);
                    Destroy(Main.gameObject);
                    Destroy(Rigidfuze.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }
}
