/*
 * Spins a fan based on a switch's tilt. Above 45 degrees the fan damps toward 1500 unless a
 * collider sits in its trigger; below 45 it damps to zero. The resulting speed picks the low or
 * high fan object.
 */
using FistVR;
using UnityEngine;
using Valve.VR.InteractionSystem;
using UnityEngine.Scripting;

namespace PrineRen
{
    public class lilFans : MonoBehaviour
    {
        public GameObject fanlo;
        public GameObject fanhi;
        public GameObject onsound;
        public GameObject offsound;
        public RotateOverTime fan;
        public GameObject switchfan;

        public bool fanstop = false;
        public float timef = 0;

        /// <summary>
        /// Any collider staying in the trigger stops the fan; the first one to leave clears the
        /// flag even if another is still inside.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
                fanstop = true;
        }

        void OnTriggerExit(Collider other)
        {
            fanstop = false;
        }

        void Start()
        {

        }

        void FixedUpdate()
        {
            if (switchfan.transform.localEulerAngles.x > 45f)
            {
                onsound.SetActive(true);
                offsound.SetActive(false);
                if(fanstop == false)
                {
                    fan.angularVelocity.y = Mathf.SmoothDamp(fan.angularVelocity.y, 1500, ref timef, 1);
                }
                else if (fanstop == true)
                {
                    // A blocked fan stops at once, and timef, SmoothDamp's velocity, is zeroed so
                    // the next spin-up starts from rest.
                    fan.angularVelocity.y = 0;
                    timef = 0;
                }
            }

            // At exactly 750 neither branch runs and the previous object stays active; likewise, a
            // switch at exactly 45 degrees leaves the sounds as they were.
            if (fan.angularVelocity.y > 750)
            {
                fanlo.SetActive(false);
                fanhi.SetActive(true);
            }
            else if (fan.angularVelocity.y < 750)
            {
                fanlo.SetActive(true);
                fanhi.SetActive(false);
            }
            if (switchfan.transform.localEulerAngles.x < 45f)
            {
                onsound.SetActive(false);
                offsound.SetActive(true);
                fan.angularVelocity.y = Mathf.SmoothDamp(fan.angularVelocity.y, 0, ref timef, 2.5f);
            }
        }
    }
}
