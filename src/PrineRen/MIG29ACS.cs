/*
 * Runs an aircraft's cold-start sequence from switch flags. While the battery flag, the six button
 * flags and the start-button flag are all false, the left engine loop spools up. Once its volume
 * passes 0.9, the HUD and lights come on and the right engine follows. Once both volumes are above
 * 0.9, the throttle and stick colliders are enabled. If any of the seven switch flags is true,
 * both engines spool down instead.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class MIG29ACS : MonoBehaviour
    {
        /// <summary>
        /// Set when any of the seven switch flags is true. It is cleared only when all seven are
        /// false and the start-button flag is also false.
        /// </summary>
        public bool csEnd = false;
        public AR15HandleSightFlipper flaps;
        public GameObject lightL;
        public GameObject lightR;
        public AR15HandleSightFlipper battery;
        public bool islefton = false;
        public bool isrighton = false;
        public AR15HandleSightFlipper butt1;
        public AR15HandleSightFlipper butt2;
        public AR15HandleSightFlipper butt3;
        public AR15HandleSightFlipper butt4;
        public AR15HandleSightFlipper butt5;
        public AR15HandleSightFlipper butt6;
        public AR15HandleSightFlipper lever;
        public AR15HandleSightFlipper StartBut;
        public AudioSource EngineStart;
        public GameObject HUD;
        public Collider throttlecol;
        public Collider stickcol;
        public GameObject throttle;

        public GameObject LG;
        public GameObject RG;


        /// <summary>
        /// Starts with the controls, HUD and lights off, so none of them work before spool-up.
        /// </summary>
        void Start()
        {
            throttlecol.enabled = false;
            stickcol.enabled = false;
            HUD.SetActive(false);

            lightL.SetActive(false);
            lightR.SetActive(false);

        }


        public float enginelooprefvolL;
        public float enginelooprefvolR;
        public float enginelooprefL;
        public float enginelooprefR;
        public AudioSource engineloopL;
        public AudioSource engineloopR;
        void FixedUpdate()
        {
            // Once the start button is turned to 89 degrees, its flag is set. From then on csEnd
            // can no longer clear.
            if(StartBut.Flipsight.transform.localEulerAngles.x >= 89)
            {
                StartBut.m_isLargeAperture = true;
            }


            // The two ifs nest, so the lever acts only while its own flag is false. Past 45
            // degrees it clears all seven flags. At 89 degrees it sets its own flag, which ends
            // that effect.
            if(lever.m_isLargeAperture == false)
            if(lever.Flipsight.transform.localEulerAngles.x >= 45)
            {
                butt1.m_isLargeAperture = false;
                butt2.m_isLargeAperture = false;
                butt3.m_isLargeAperture = false;
                butt4.m_isLargeAperture = false;
                butt5.m_isLargeAperture = false;
                butt6.m_isLargeAperture = false;
                battery.m_isLargeAperture = false;
            }

            if(lever.Flipsight.transform.localEulerAngles.x >= 89)
            {
                lever.m_isLargeAperture = true;
            }




            // Worked example: volume 0 gives 250 degrees, 0.5 gives 125, and 1 gives 0.
            LG.transform.localEulerAngles = new Vector3(0, 0, 250 * (1 - engineloopL.volume));
            RG.transform.localEulerAngles = new Vector3(0, 0, 250 * (1 - engineloopR.volume));


            if (battery.m_isLargeAperture == true || butt1.m_isLargeAperture == true || butt2.m_isLargeAperture == true || 
            butt3.m_isLargeAperture == true || butt4.m_isLargeAperture == true || butt5.m_isLargeAperture == true || 
            butt6.m_isLargeAperture == true)
            {
                csEnd = true; 
            }
            if (battery.m_isLargeAperture == false && butt1.m_isLargeAperture == false && butt2.m_isLargeAperture == false 
            && butt3.m_isLargeAperture == false && butt4.m_isLargeAperture == false && butt5.m_isLargeAperture == false 
            && butt6.m_isLargeAperture == false)
            {
                if (StartBut.m_isLargeAperture == false)
                {
                    csEnd = false;
                }
            }

            if (!csEnd)
            {
                if (islefton == false)
                {
                    // Smooth time is 10 seconds. The ref fields carry the damping velocity between
                    // steps and are shared by spool-up and spool-down.
                    engineloopL.pitch = Mathf.SmoothDamp(engineloopL.pitch, 1, ref enginelooprefL, 10);
                    engineloopL.volume = Mathf.SmoothDamp(engineloopL.volume, 1, ref enginelooprefvolL, 10);
                }
                // isrighton latches here, so the right engine keeps spooling even if the left
                // volume later dips.
                if (engineloopL.volume > 0.9f)
                {
                    HUD.SetActive(true);
                    lightL.SetActive(true);
                    lightR.SetActive(true);
                    if(isrighton == false)
                    {
                        isrighton = true; 
                    }
                }
                if (isrighton)
                {
                    engineloopR.pitch = Mathf.SmoothDamp(engineloopR.pitch, 1, ref enginelooprefR, 10);
                    engineloopR.volume = Mathf.SmoothDamp(engineloopR.volume, 1, ref enginelooprefvolR, 10);
                }
            }

            if (csEnd)
            {
                islefton = false;
                isrighton = false;
                engineloopL.pitch = Mathf.SmoothDamp(engineloopL.pitch, 0.25f, ref enginelooprefL, 10);
                engineloopL.volume = Mathf.SmoothDamp(engineloopL.volume, 0, ref enginelooprefvolL, 10);

                engineloopR.pitch = Mathf.SmoothDamp(engineloopR.pitch, 0.25f, ref enginelooprefR, 10);
                engineloopR.volume = Mathf.SmoothDamp(engineloopR.volume, 0, ref enginelooprefvolR, 10);
            }
            if (engineloopL.volume > 0.9f && engineloopR.volume > 0.9f)
            {
                throttlecol.enabled = true;
                stickcol.enabled = true;
            }
            // A volume of exactly 0.9 neither enables nor disables anything. When the right engine
            // falls below 0.9, the controls are disabled and the throttle is zeroed.
            if (engineloopR.volume < 0.9f)
            {
                throttlecol.enabled = false;
                stickcol.enabled = false;
                throttle.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if (engineloopL.volume < 0.9f)
            {
                HUD.SetActive(false);
                lightL.SetActive(false);
                lightR.SetActive(false);
            }
        }
    }
}
