/*
 * Couples wing sweep to speed every physics step, reading the local Y angle of speed as the speed
 * gauge and the local X angle of wingSweep as the sweep. Above 140 with sweep past 83, control
 * passes to the wingL/wingR ManipulateObject pair and gearpostswitch is forced to large aperture.
 * Below 140, wingL2/wingR2 take over and the field is limited to 5 to 85.
 */
using FistVR;
using H3VRUtils.MonoScripts.VisualModifiers;
using UnityEngine;

namespace PrineRen
{

    public class FlapsAndWingSweep : MonoBehaviour
    {

        public float wingsweepangle;
        public GameObject wingSweep;
        public GameObject speed;
        public ManipulateObject wingL;
        public ManipulateObject wingR;
        public ManipulateObject wingL2;
        public ManipulateObject wingR2;
        public AR15HandleSightFlipper gearpostswitch;
        public AR15HandleSightFlipper flapslever;

        public GameObject wingLG;
        public GameObject wingRG;

        private void FixedUpdate()
        {
            // When both wing objects have turned past 1 degree on Y, the flaps lever is forced
            // back to large aperture.
            if (wingLG.transform.localEulerAngles.y > 1)
            {
                if (wingRG.transform.localEulerAngles.y > 1)
                {
                    flapslever.m_isLargeAperture = true;
                }
            }

            wingsweepangle = wingSweep.transform.localEulerAngles.x;


            if (speed.transform.localEulerAngles.y > 140 && wingsweepangle > 83)
            {
                gearpostswitch.m_isLargeAperture = true;
                wingL2.enabled = false;
                wingR2.enabled = false;
                wingL.enabled = true;
                wingR.enabled = true;
                // wingsweepangle is re-read from wingSweep every step, so the 85, 5 and 85 limits
                // only change the field's value for the current step.
                wingsweepangle = 85;
            }
            // At exactly 140 neither block runs, and the previously enabled pair stays active.
            if (speed.transform.localEulerAngles.y < 140)
            {
                wingL.enabled = false;
                wingR.enabled = false;
                wingL2.enabled = true;
                wingR2.enabled = true;
                if (wingsweepangle > 85)
                {
                    wingsweepangle = 85;
                }
                if (wingsweepangle < 5)
                {
                    wingsweepangle = 5;
                }
            }


        }


    }
}
