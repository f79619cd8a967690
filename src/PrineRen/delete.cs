/*
 * Accumulates projectile damage like damagetail, setting tb.crashed at a random threshold. While
 * tb.jointbroke is set, it hides the tail, gears and wings, enables the crash audio object, shows
 * the damage decal, and sets engineswitch's local rotation to zero every physics step.
 */
using System;
using FistVR;
using UnityEngine;
using Valve.VR.InteractionSystem;
using UnityEngine.Scripting;

namespace PrineRen
{
    public class delete : MonoBehaviour, IFVRDamageable
    {
        public Crash crashedblade1;
        public Crash crashedblade2;
        public Crash crashedblade3;
        public Crash crashedblade4;
        public Crash crashedblade5;
        public GameObject audiocrash;
        public GameObject engineswitch;
		public GameObject wings;
        public tailbreak tb;
        public GameObject tail;
        private GameObject gearFGeo;
        private GameObject tailGeo;
        public GameObject gears;
        public GameObject blade1;
        public GameObject blade2;
        public GameObject blade3;
        public GameObject blade4;
        public GameObject blade5;
        private GameObject bladeGeo;
        public Material matdam;

        public float MinDamageRequired = 5000f;
        public float MaxDamageRequired = 10000f;

        private float _damageRequired;
        private float _damageReceived;

        private void Start()
        {
            this._damageRequired = UnityEngine.Random.Range(this.MinDamageRequired, this.MaxDamageRequired);
            // The decal weight is set on the shared Material, so every renderer using matdam
            // starts without it.
            matdam.SetFloat("_DecalWeight", 0f);
        }

        public void Damage(Damage dam)
        {
            if (dam.Class == FistVR.Damage.DamageClass.Projectile)
            {
                Vector3 vector = dam.point + dam.hitNormal * UnityEngine.Random.Range(0.002f, 0.008f);
                this._damageReceived += dam.Dam_Blunt;
                if (this._damageReceived >= this._damageRequired)
                {
                    tb.crashed = true;
                }
            }
        }

        private void FixedUpdate()
        {
            // Nothing here clears jointbroke, so these writes repeat each physics step and hold
            // engineswitch at zero rotation against any other movement.
            if (tb.jointbroke == true)
            {
                tail.SetActive(false);
                audiocrash.SetActive(true);
                matdam.SetFloat("_DecalWeight", 1f);
                engineswitch.transform.localEulerAngles = new Vector3 (0,0,0);
                gears.SetActive(false);
				wings.SetActive(false);
            }
        }
    }
}
