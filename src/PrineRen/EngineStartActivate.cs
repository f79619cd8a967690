/*
 * Enables delete, damagetail and tailbreak only while the engine switch is past 45 degrees and the
 * lever is below 45, and disables them otherwise.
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
    public class EngineStartActivate : MonoBehaviour
    {
        public GameObject engineswitch;
        public GameObject lever;
        public MonoBehaviour delete;
        public MonoBehaviour damagetail;
        public MonoBehaviour tailbreak;
        private void Start()
        {
            
        }
        private void FixedUpdate()
        {
            // Nothing changes while any of the three behaviours is unassigned or destroyed.
            if(!(this.delete == null || this.damagetail == null || this.tailbreak == null))
            {
                // Exactly 45 on either control matches neither branch, so the behaviours keep
                // their last state.
                if(this.engineswitch.transform.localEulerAngles.x < 45 || this.lever.transform.localEulerAngles.x > 45)
        {
            this.delete.enabled = false;
            this.damagetail.enabled = false;
            this.tailbreak.enabled = false;
        }
        else if (this.engineswitch.transform.localEulerAngles.x > 45 && this.lever.transform.localEulerAngles.x < 45)
        {
            this.delete.enabled = true;
            this.damagetail.enabled = true;
            this.tailbreak.enabled = true;
        }
            }
        }
    }
}
