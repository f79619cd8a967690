/*
 * Picks one of five liveries from the local height of piece. Each livery gives the six materials
 * its own six textures and shows or hides door, nose, rear, armour and kit parts. The lv flags
 * remember the active livery, so that work runs only when the selection changes, not every physics
 * step. A crash reported by tb turns mt6's emission weight off.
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
    public class LiveryToggle : MonoBehaviour
    {
        /// <summary>
        /// Only its crashed flag is read, to turn off the emission weight of mt6.
        /// </summary>
        public tailbreak tb;
        /// <summary>
        /// Textures follow txL_M, where L is the livery 1 to 5 and M the material mt1 to mt6 that
        /// receives it.
        /// </summary>
        public Texture tx1_1;
        public Texture tx1_2;
        public Texture tx1_3;
        public Texture tx1_4;
        public Texture tx1_5;
        public Texture tx1_6;
        public Texture tx2_1;
        public Texture tx2_2;
        public Texture tx2_3;
        public Texture tx2_4;
        public Texture tx2_5;
        public Texture tx2_6;
        public Texture tx3_1;
        public Texture tx3_2;
        public Texture tx3_3;
        public Texture tx3_4;
        public Texture tx3_5;
        public Texture tx3_6;
        public Texture tx4_1;
        public Texture tx4_2;
        public Texture tx4_3;
        public Texture tx4_4;
        public Texture tx4_5;
        public Texture tx4_6;
        public Texture tx5_1;
        public Texture tx5_2;
        public Texture tx5_3;
        public Texture tx5_4;
        public Texture tx5_5;
        public Texture tx5_6;
        /// <summary>
        /// These are Material assets, so a texture set here reaches every renderer that uses the
        /// material, not one instance.
        /// </summary>
        public Material mt1;
        public Material mt2;
        public Material mt3;
        public Material mt4;
        public Material mt5;
        public Material mt6;
        /// <summary>
        /// Its local y position chooses the livery in one-unit steps.
        /// </summary>
        public GameObject piece;
        public GameObject FuturisticKit;
        /// <summary>
        /// Livery 2 swaps the old doors and CheekArmor for the New parts; livery 4 alone adds
        /// FuturisticKit; the rest share the stock layout.
        /// </summary>
        public GameObject OldDoor1;
        public GameObject OldDoor2;
        public GameObject NewDoor1;
        public GameObject NewDoor2;
        public GameObject NewNose;
        public GameObject NewRear;
        public GameObject CheekArmor;

        /// <summary>
        /// Exactly one flag is true at a time; lv1 starts true to match the textures Start applies.
        /// </summary>
        public bool lv1 = true;
        public bool lv2 = false;
        public bool lv3 = false;
        public bool lv4 = false;
        public bool lv5 = false;
        /// <summary>
        /// Start sets livery 1 textures but leaves the parts as placed in the scene, because
        /// Livery1 skips its body while lv1 is already true; the part layout is enforced only after
        /// another livery has been chosen.
        /// </summary>
        private void Start()
        {
           this.mt1.SetTexture("_MainTex", this.tx1_1);
           this.mt2.SetTexture("_MainTex", this.tx1_2);
           this.mt3.SetTexture("_MainTex", this.tx1_3);
           this.mt4.SetTexture("_MainTex", this.tx1_4);
           this.mt5.SetTexture("_MainTex", this.tx1_5);
           this.mt6.SetTexture("_MainTex", this.tx1_6);
           // mt6 starts with emission weight 1; nothing here raises it again after a crash sets it
           // to 0.
           this.mt6.SetFloat("_EmissionWeight", 1.0f);
        }
        /// <summary>
        /// Called every physics step while piece is in range; the guard makes repeat calls cost
        /// nothing, and choosing a new livery clears the other four flags.
        /// </summary>
        private void Livery1()
        {
            if(!this.lv1)
            {
                this.lv1 = true;
                this.lv2 = false;
                this.lv3 = false;
                this.lv4 = false;
                this.lv5 = false;
                this.mt1.SetTexture("_MainTex", this.tx1_1);
                this.mt2.SetTexture("_MainTex", this.tx1_2);
                this.mt3.SetTexture("_MainTex", this.tx1_3);
                this.mt4.SetTexture("_MainTex", this.tx1_4);
                this.mt5.SetTexture("_MainTex", this.tx1_5);
                this.mt6.SetTexture("_MainTex", this.tx1_6);
                this.OldDoor1.SetActive(true);
                this.OldDoor2.SetActive(true);
                this.NewDoor1.SetActive(false);
                this.NewDoor2.SetActive(false);
                this.NewNose.SetActive(false);
                this.NewRear.SetActive(false);
                this.CheekArmor.SetActive(true);
                this.FuturisticKit.SetActive(false);
            }
        }
        private void Livery2()
        {
            if(!this.lv2)
            {
                this.lv1 = false;
                this.lv2 = true;
                this.lv3 = false;
                this.lv4 = false;
                this.lv5 = false;
                this.mt1.SetTexture("_MainTex", this.tx2_1);
                this.mt2.SetTexture("_MainTex", this.tx2_2);
                this.mt3.SetTexture("_MainTex", this.tx2_3);
                this.mt4.SetTexture("_MainTex", this.tx2_4);
                this.mt5.SetTexture("_MainTex", this.tx2_5);
                this.mt6.SetTexture("_MainTex", this.tx2_6);
                this.OldDoor1.SetActive(false);
                this.OldDoor2.SetActive(false);
                this.NewDoor1.SetActive(true);
                this.NewDoor2.SetActive(true);
                this.NewNose.SetActive(true);
                this.NewRear.SetActive(true);
                this.CheekArmor.SetActive(false);
                this.FuturisticKit.SetActive(false);
            }
        }
        private void Livery3()
        {
            if(!this.lv3)
            {
                this.lv1 = false;
                this.lv2 = false;
                this.lv3 = true;
                this.lv4 = false;
                this.lv5 = false;
                this.mt1.SetTexture("_MainTex", this.tx3_1);
                this.mt2.SetTexture("_MainTex", this.tx3_2);
                this.mt3.SetTexture("_MainTex", this.tx3_3);
                this.mt4.SetTexture("_MainTex", this.tx3_4);
                this.mt5.SetTexture("_MainTex", this.tx3_5);
                this.mt6.SetTexture("_MainTex", this.tx3_6);
                this.OldDoor1.SetActive(true);
                this.OldDoor2.SetActive(true);
                this.NewDoor1.SetActive(false);
                this.NewDoor2.SetActive(false);
                this.NewNose.SetActive(false);
                this.NewRear.SetActive(false);
                this.CheekArmor.SetActive(true);
                this.FuturisticKit.SetActive(false);
            }
        }
        private void Livery4()
        {
            if(!this.lv4)
            {
                this.lv1 = false;
                this.lv2 = false;
                this.lv3 = false;
                this.lv4 = true;
                this.lv5 = false;
                this.mt1.SetTexture("_MainTex", this.tx4_1);
                this.mt2.SetTexture("_MainTex", this.tx4_2);
                this.mt3.SetTexture("_MainTex", this.tx4_3);
                this.mt4.SetTexture("_MainTex", this.tx4_4);
                this.mt5.SetTexture("_MainTex", this.tx4_5);
                this.mt6.SetTexture("_MainTex", this.tx4_6);
                this.OldDoor1.SetActive(true);
                this.OldDoor2.SetActive(true);
                this.NewDoor1.SetActive(false);
                this.NewDoor2.SetActive(false);
                this.NewNose.SetActive(false);
                this.NewRear.SetActive(false);
                this.CheekArmor.SetActive(true);
                this.FuturisticKit.SetActive(true);
            }
        }
        private void Livery5()
        {
            if(!this.lv5)
            {
                this.lv1 = false;
                this.lv2 = false;
                this.lv3 = false;
                this.lv4 = false;
                this.lv5 = true;
                this.mt1.SetTexture("_MainTex", this.tx5_1);
                this.mt2.SetTexture("_MainTex", this.tx5_2);
                this.mt3.SetTexture("_MainTex", this.tx5_3);
                this.mt4.SetTexture("_MainTex", this.tx5_4);
                this.mt5.SetTexture("_MainTex", this.tx5_5);
                this.mt6.SetTexture("_MainTex", this.tx5_6);
                this.OldDoor1.SetActive(true);
                this.OldDoor2.SetActive(true);
                this.NewDoor1.SetActive(false);
                this.NewDoor2.SetActive(false);
                this.NewNose.SetActive(false);
                this.NewRear.SetActive(false);
                this.CheekArmor.SetActive(true);
                this.FuturisticKit.SetActive(false);
            }
        }
        /// <summary>
        /// Ranges are half-open, so y 2.5 selects Livery3 and exactly 3 selects Livery4; y below 0
        /// or at 5 and above matches none and keeps the current livery.
        /// </summary>
        private void FixedUpdate()
        {
            if(this.piece.transform.localPosition.y >= 0 && this.piece.transform.localPosition.y < 1)
            {
                this.Livery1();
            }
            if(this.piece.transform.localPosition.y >= 1 && this.piece.transform.localPosition.y < 2)
            {
                this.Livery2();
            }
            if(this.piece.transform.localPosition.y >= 2 && this.piece.transform.localPosition.y < 3)
            {
                this.Livery3();
            }
            if(this.piece.transform.localPosition.y >= 3 && this.piece.transform.localPosition.y < 4)
            {
                this.Livery4();
            }
            if(this.piece.transform.localPosition.y >= 4 && this.piece.transform.localPosition.y < 5)
            {
                this.Livery5();
            }
            // Checked every step, so the emission weight stays 0 as long as crashed is true.
            if(this.tb.crashed)
            {
                this.mt6.SetFloat("_EmissionWeight", 0f);
            }
        }
    }
}
