/*
 * Counts down from cdtarg, then turns obj off once the countdown has ended and au is no longer
 * playing, so a voice clip can finish before its holder disappears.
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
    public class VoiceDisengage : MonoBehaviour
    {
        public GameObject obj;
        public AudioSource au;
        public float cd;
        public float cdtarg;
        private void Awake()
        {
            this.cd = this.cdtarg;
        }
        private void FixedUpdate()
        {
            if(this.cd > 0)
            {
                this.cd -= Time.deltaTime;
            }
            else if(this.cd <= 0)
            {
                this.cd = 0;
                // After the countdown, obj stays active while au plays; the check repeats every
                // physics step until the clip ends.
                if(!this.au.isPlaying)
                {
                    this.obj.SetActive(false);
                }
            }
        }
    }
}
