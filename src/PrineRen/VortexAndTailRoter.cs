/*
 * Models a vortex-ring state while the engine runs. When the vertical and speed meter needles sit
 * in a set window, mass eases up from 1000 and shaking turns on. Outside that window mass snaps
 * back to 1000 and shaking stops.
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
    public class VortexAndTailRoter : MonoBehaviour
    {
        public GameObject engineswitch;
        public Rigidbody RB;
        public GameObject speedmeter;
        public GameObject verticlemeter;
        public float weight;
        public ObjectShake shake;
        public ScreenShakeVR ssvr;
        public tailbreak tb;
        private void Start()
        {
        }
        private void Update()
        {
            // The speed needle reads back in 0..360; the mass and shake formulas take it signed,
            // so 355 counts as -5.
            float needle = Mathf.DeltaAngle(0f, this.speedmeter.transform.localEulerAngles.y);
            // The branches below switch ssvr off only while the tail is whole, so a crash keeps the
            // screen shaking.
            if(this.tb.crashed)
            {
                this.ssvr.enabled = true;
            }
            else if(!this.tb.crashed)
            {
            this.ssvr.enabled = false;
            }
            if(this.engineswitch.transform.localEulerAngles.x > 45)
        {
            // The window needs the vertical meter between 45 and 90 degrees and the speed meter
            // between 345 and 360, up to 15 degrees short of zero across the wrap.
            if(this.verticlemeter.transform.localEulerAngles.y > 45 && this.verticlemeter.transform.localEulerAngles.y < 90 && this.speedmeter.transform.localEulerAngles.y > 345 && this.speedmeter.transform.localEulerAngles.y < 360)
            {
                // weight is the SmoothDamp velocity and must persist between frames; a 5-second
                // smoothing time makes mass drift rather than jump. With the needle at -5 the mass
                // rises toward 1000 + (15 + 5) × 100 = 3000.
                RB.mass = Mathf.SmoothDamp(RB.mass, 1000 + (15 - needle) * 100, ref this.weight, 5f);
            this.shake.ShakeCoroutine(this.shake.gameObject.transform, ObjectShake.ShakeDirection.Both, 1.5f - (needle * 0.1f), true);
            this.ssvr.enabled = true;
            }
            else
            {
                RB.mass = 1000;
                this.shake.ShakeCoroutine(this.shake.gameObject.transform, ObjectShake.ShakeDirection.Both, 1.5f - (needle * 0.1f), false);
                this.ssvr.enabled = this.tb.crashed;
            }
        }
        else
        {
            RB.mass = 1000;
            this.shake.ShakeCoroutine(this.shake.gameObject.transform, ObjectShake.ShakeDirection.Both, 1.5f - (needle * 0.1f), false);
            this.ssvr.enabled = this.tb.crashed;
        }
        }
    }
}
