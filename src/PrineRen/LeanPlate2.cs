/*
 * Switches thisobj off whenever refobj is inactive, checked every physics step.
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
    public class LeanPlate2 : MonoBehaviour
    {
        public GameObject refobj;
        public GameObject thisobj;
        private void FixedUpdate()
        {
            // It only ever deactivates; thisobj stays off after refobj becomes active again.
            if(!this.refobj.activeSelf)
            {
                this.thisobj.SetActive(false);
            }
        }
    }
}
