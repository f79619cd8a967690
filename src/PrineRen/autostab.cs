/*
 * Runs the ground and hover aids each physics step. The throttle trigger releases the three gear
 * brakes. A downward ray from the rotor base puts dust on the ground under a running rotor. The
 * autopilot and engine switches together freeze the craft in a level hover, and turning either off
 * restores free flight.
 */
using System;
using UnityEngine;
using FistVR;
using BepInEx.Configuration;
using BepInEx;
using Valve.Newtonsoft.Json;
using OtherLoader;
using Sodalite.Api;
using Random = System.Random;
using Object = System.Object;
using ModularSoundFrammework;
using UnityEngine.UI;
using MonoMod;

namespace PrineRen
{
    public class AutoStab : MonoBehaviour
    {
        public GameObject Xreftrue;
        public ParticleSystem PS;
        public Transform rotorbase;
        public LayerMask lm;
        public FVRPhysicalObject ThrottleGrab;
        public GLandingGear GF;
        public GLandingGear GL;
        public GLandingGear GR;
        public Transform laser;
        /// <summary>
        /// Set when a hold first captures the attitude and cleared when it ends, so currenttrans is
        /// sampled once per hold.
        /// </summary>
        public bool isLaserRanged = false;
        public LayerMask layermask;
        public float curT = 0;
        public float X;
        public float Z;
        public float Alt;

        public GameObject engineswitch;
        public GameObject stickX;
        public GameObject throttle;

        public float fwdSpeed;
        public float uwdSpeed;
        public float fwddamp;
        public Vector3 uwddamp;
        public float uwdmul;
        public ConstantForce TRC;
        public Rigidbody heli;
        public GameObject engswitch;
        public GameObject apswitch;
        public Vector3 currenttrans;
        private void FixedUpdate()
        {
            // Brakes stay at 1 with no hand on the throttle or with the trigger up; holding the
            // trigger sets them to 0.
            if(ThrottleGrab.m_hand == null)
            {
                GL.brakeResidualForce = 1;
                GR.brakeResidualForce = 1;
                GF.brakeResidualForce = 1;
            }
            else if(ThrottleGrab.m_hand != null)
            {
                if(ThrottleGrab.m_hand.Input.TriggerPressed)
                {
                    GL.brakeResidualForce = 0;
                    GR.brakeResidualForce = 0;
                    GF.brakeResidualForce = 0;
                }
                else if(!ThrottleGrab.m_hand.Input.TriggerPressed)
                {
                    GL.brakeResidualForce = 1;
                    GR.brakeResidualForce = 1;
                    GF.brakeResidualForce = 1;
                }
            }
            Ray ray = new Ray(this.rotorbase.transform.position, -Vector3.up);
            // The dust emitter always points straight down in world space, whatever the craft's
            // attitude.
            this.PS.gameObject.transform.eulerAngles = new Vector3(90f, 0f, 0f);
            RaycastHit hit;
            // Dust needs ground on layers lm within 7.5 units below the rotor base and the engine
            // switch past 45.
            if(Physics.Raycast(ray, out hit, 7.5f, lm))
            {
                if(engineswitch.transform.localEulerAngles.x > 45)
                {
                    this.PS.gameObject.transform.position = hit.point;
                this.PS.Play();
                }
            }
            // Otherwise the emitter is parked at its parent's origin and stopped.
            if(!Physics.Raycast(ray, out hit, 7.5f, lm) || engineswitch.transform.localEulerAngles.x < 45)
            {
            this.PS.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.PS.Stop();
            }
            if(apswitch.transform.localEulerAngles.x > 45 && engswitch.transform.localEulerAngles.x > 45)
            {
            this.TRC.enabled = false;
            if (!this.isLaserRanged)
                {
                    this.currenttrans = this.heli.gameObject.transform.eulerAngles;
                    this.isLaserRanged = true;
                }
                // Drag climbs one per second, so from 0 it reaches 50 after about 50 seconds; then
                // the body turns kinematic and physics stops moving it.
                if (this.heli.drag < 50)
                {
                    this.heli.drag = this.heli.drag + Time.deltaTime;
                }
                else if(this.heli.drag >= 50)
                {
                    this.heli.drag = 50;
                    this.heli.isKinematic = true;
                }
                if (this.heli.angularDrag < 10)
                {
                    this.heli.angularDrag = this.heli.angularDrag + 0.1f * Time.deltaTime;
                }
                else if(this.heli.angularDrag >= 10)
                {
                    this.heli.angularDrag = 10;
                }
                // Pitch eases toward the nearer level value: 10 falls to 0 while 350 rises to 360,
                // so it never swings through 180. X and Z are the SmoothDamp velocities and
                // persist between steps.
                if (this.currenttrans.x > 0f && this.currenttrans.x < 180f)
                {
                    this.currenttrans.x = Mathf.SmoothDamp(this.currenttrans.x, 0f, ref this.X, 0.75f);
                }
                else if (this.currenttrans.x > 180f && this.currenttrans.x < 360f)
                {
                    this.currenttrans.x = Mathf.SmoothDamp(this.currenttrans.x, 360f, ref this.X, 0.75f);
                }
                if (this.currenttrans.z > 0f && this.currenttrans.z < 180f)
                {
                    this.currenttrans.z = Mathf.SmoothDamp(this.currenttrans.z, 0f, ref this.Z, 0.75f);
                }
                else if (this.currenttrans.z > 180f && this.currenttrans.z < 360f)
                {
                    this.currenttrans.z = Mathf.SmoothDamp(this.currenttrans.z, 360f, ref this.Z, 0.75f);
                }
                this.heli.gameObject.transform.eulerAngles = new Vector3(this.currenttrans.x, this.heli.gameObject.transform.eulerAngles.y, this.currenttrans.z);
                // The throttle is pinned at 18.5 degrees; returning skips the release steps below.
                this.throttle.transform.localEulerAngles = new Vector3(0f, 0f, 18.5f);
                return;
            }
            // Release needs apswitch or engineswitch below 45; if both read 45 or more, nothing
            // changes. The hold test reads engswitch, so both engine fields must be assigned.
            if(!(this.apswitch.transform.localEulerAngles.x < 45))
            {
                if(!(this.engineswitch.transform.localEulerAngles.x < 45))
                {
                    return;
                }
            }
            // Restores free flight: tail-rotor force on, physics in control, default drags, and a
            // fresh attitude capture next hold.
            this.TRC.enabled = true;
            this.heli.isKinematic = false;
            this.heli.drag = 0f;
            this.heli.angularDrag = 0.05f;
            this.isLaserRanged = false;
        }
    }
}
