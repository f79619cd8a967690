/*
 * Runs the same start sequence as coldstart2's short path from three blocking flippers. The start
 * clip plays once Engine's flag is clear, and ROT spins toward LowCar while it plays. A finished
 * clip below 75 percent of LowCar, or a set EngineLever above that speed, starts a lockout that
 * damps ROT to zero. There is no audio mapping and no RPM ramp; a good start only clears
 * EngineSwitch. damagetail counts projectile damage until it sets a tailbreak's crashed flag.
 */
using System;
using FistVR;
using UnityEngine;
using Valve.VR.InteractionSystem;
using UnityEngine.Scripting;

namespace PrineRen
{
    public class coldstart3 : MonoBehaviour
    {

        public AR15HandleSightFlipper Batt1;
        public AR15HandleSightFlipper Rect1;
        public AR15HandleSightFlipper Gen1;
        public AR15HandleSightFlipper Engine;
        public AR15HandleSightFlipper EngineLever;
        public RotateOverTime ROT;
        public RotateOverTime ROTt;
        public float LowCar = 500;
        public float Damp = 5;
        public float Yref;
        private float YrefUp;
        public AR15HandleSightFlipper EngineSwitch;
        public AudioSource APUStart;
        public float cd = 50;

        public bool APULock = true;
        public bool StartFailed = false;
        public bool isOn = false;
        public bool APUStarted = false;

        public void FixedUpdate()
        {
            if (Batt1.m_isLargeAperture == true)
            {
                Engine.m_isLargeAperture = true;
            }

            if (Batt1.m_isLargeAperture == false && Rect1.m_isLargeAperture == false && Gen1.m_isLargeAperture == false)
            {
                APULock = false;
            }
            else if (Batt1.m_isLargeAperture == true || Rect1.m_isLargeAperture == true || Gen1.m_isLargeAperture == true)
            {
                APULock = true;
            }
            if (APULock == true)
            {
                Engine.m_isLargeAperture = true;
            }

            if (Engine.m_isLargeAperture == false)
            {
                if (APUStarted == false)
                {
                    APUStart.Play();
                    APUStarted = true;
                }
            }
            if (APUStart.isPlaying == false && APUStarted == true)
            {
                Engine.m_isLargeAperture = true;
                APUStarted = false;
                isOn = false;
                if (ROT.angularVelocity.y < (LowCar * 0.75))
                {
                    StartFailed = true;
                }
            }

            // With isOn set and speed above the threshold, the switch is cleared every step, but
            // the lockout below sets it again in the same step while StartFailed holds.
            if (ROT.angularVelocity.y > (LowCar * 0.75) && isOn == true)
            {
                EngineSwitch.m_isLargeAperture = false;
            }

            if (ROT.angularVelocity.y > (LowCar * 0.75) && EngineLever.m_isLargeAperture == true)
            {
                StartFailed = true;
            }

            if (StartFailed == true)
            {
                if (cd > 0)
                {
                    cd -= Time.deltaTime;
                }

                EngineSwitch.m_isLargeAperture = true;
                ROT.angularVelocity.y = Mathf.SmoothDamp(ROT.angularVelocity.y, 0, ref Yref, Damp);
                ROTt.angularVelocity.y = ROT.angularVelocity.y;
            }

            // cd starts at 50, so the first lockout ends after about 50 s and later ones after 75
            // s.
            if (cd <= 0)
            {
                StartFailed = false;
                cd = 75;
            }

            // Spin-up damps with YrefUp, kept apart from the lockout's Yref.
            if (APUStart.isPlaying == true && EngineLever.m_isLargeAperture == false && Engine.m_isLargeAperture == false)
            {
                ROT.angularVelocity.y = Mathf.SmoothDamp(ROT.angularVelocity.y, LowCar, ref YrefUp, Damp);
                ROTt.angularVelocity.y = ROT.angularVelocity.y;
                isOn = true;
            }
        }
    }

    /// <summary>
    /// Sums Dam_Blunt from projectile hits only, and sets tb.crashed once the total reaches a
    /// threshold drawn at Start. Nothing resets the total, so every later hit sets the flag again.
    /// </summary>
    public class damagetail : MonoBehaviour, IFVRDamageable
    {
        public tailbreak tb;
        public float MinDamageRequired = 5000f;
        public float MaxDamageRequired = 10000f;

        private float _damageRequired;
        private float _damageReceived;

        private void Start()
        {
            // Random.Range with floats can return either bound, so with the defaults the threshold
            // lies between 5000 and 10000 inclusive.
            this._damageRequired = UnityEngine.Random.Range(this.MinDamageRequired, this.MaxDamageRequired);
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
        }
    }
}
