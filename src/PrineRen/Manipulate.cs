/*
 * Each frame adds a smoothed torque to plane, scaled by the spin of CS.ROT around y and by how far
 * X and Y are turned from 15 degrees.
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
    public class Manipulate : MonoBehaviour
    {
        public Rigidbody plane;
        public coldstart2 CS;
        public GameObject X;
        public GameObject Y;
        public Vector3 V3;
        public Vector3 V3Ref;
        public float Xmul = 1f;
        public float Ymul = 1f;
        private void Update()
        {
            V3 = new Vector3(this.Xmul * 0.005f * this.CS.ROT.angularVelocity.y * (15f - this.X.transform.localEulerAngles.x), 0f, this.Ymul * 0.005f * this.CS.ROT.angularVelocity.y * (this.Y.transform.localEulerAngles.y - 15f));
            // V3Ref moves deltaTime × 2.5 of the way to V3, about 4 percent per frame at 60 fps; X
            // at exactly 15 degrees gives no x torque.
            this.V3Ref = Vector3.Lerp(this.V3Ref, this.V3, Time.deltaTime * 2.5f);
            this.plane.AddRelativeTorque(this.V3Ref, ForceMode.Force);
        }
    }
}
