/*
 * Computes a random offset for a transform along chosen axes, driven from VortexAndTailRoter with
 * a direction, an amount and an on or off flag.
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
    public class ObjectShake : MonoBehaviour
    {
        public float shakeAmount = 0.1f;
        public float shakeTime = 0.3f;
        /// <summary>
        /// The offset the last shaking call left on the transform, taken off again by the next call.
        /// </summary>
        private Vector3 offset;
        private void Start()
        {
        }
        private void Update()
        {

        }
        /// <summary>
        /// Each axis draws its own value in [-shakeAmount, shakeAmount]; an amount of 0.1 and a
        /// draw of 0.5 give 0.05. While shaking, the offset stays on the transform until the next
        /// call, which shakes about the same rest position; without shake the rest position is
        /// written back.
        /// </summary>
        public void ShakeCoroutine(Transform transform, ShakeDirection shakeDirection, float shakeAmount, bool shake)
        {
            Vector3 originalPos = transform.localPosition - offset;

            if(shake)
            {
                float x = UnityEngine.Random.Range(-1f, 1f) * shakeAmount;
                float y = UnityEngine.Random.Range(-1f, 1f) * shakeAmount;
                float z = 0;

                // Horizontal keeps only x, Vertical only y, and Both adds a random z; z stays zero
                // for the other two.
                switch (shakeDirection)
                {
                    case ShakeDirection.Horizontal:
                        y = 0;
                        break;
                    case ShakeDirection.Vertical:
                        x = 0;
                    break;
                    case ShakeDirection.Both:
                        z = UnityEngine.Random.Range(-1f, 1f) * shakeAmount;
                    break;
                }
                offset = new Vector3(x, y, z);
                transform.localPosition = originalPos + offset;
            }
            else
            {
                offset = Vector3.zero;
                transform.localPosition = originalPos;
            }
        }
        public enum ShakeDirection
        {
            Horizontal,
            Vertical,
            Both
        }
    }
}
