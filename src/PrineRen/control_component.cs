/*
 * Shows Comp or Comp2 depending on whether Rot's local x angle is above or below 45 degrees, and
 * swaps them only when the angle crosses that line.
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
    public class control_component : MonoBehaviour
    {
        public GameObject Comp;
        public GameObject Comp2;
        public GameObject Rot;
        private bool is45;
        /// <summary>
        /// Start seeds is45 so the first FixedUpdate always swaps: above 45 it sets true, which
        /// over45 reads as a pending switch to Comp2.
        /// </summary>
        private void Start()
        {
            if(this.Rot.transform.localEulerAngles.x > 45)
            {
                this.is45 = true;
            }
            if(this.Rot.transform.localEulerAngles.x < 45)
            {
                this.is45 = false;
            }
        }
        /// <summary>
        /// Runs every physics step while above 45; clearing is45 makes later calls do nothing until
        /// under45 runs.
        /// </summary>
        private void over45()
        {
            if(this.is45)
            {
                Comp.SetActive(false);
                Comp2.SetActive(true);
            }
            this.is45 = false;
        }
        private void under45()
        {
            if(!this.is45)
            {
                Comp2.SetActive(false);
                Comp.SetActive(true);
            }
            this.is45 = true;
        }
        /// <summary>
        /// localEulerAngles.x reads from 0 to 360, so a slight negative tilt reads near 360 and
        /// counts as above 45; exactly 45 calls neither method.
        /// </summary>
        private void FixedUpdate()
        {
            if(this.Rot.transform.localEulerAngles.x > 45)
            {
                this.over45();
            }
            if(this.Rot.transform.localEulerAngles.x < 45)
            {
                this.under45();
            }
        }
    }
}
