/*
 * Simulates two failure states each frame from cockpit control and needle angles. A generator
 * failure starts when the engine switch is on, the autopilot is off, and the collective sits above
 * 20° after rising more than 5° in one frame. For five seconds it damps the collective to a
 * quarter, bleeds CS.TargRPM, shuts the fans and plays a warning, then restores them.
 * Independently, a vortex state is set from the AltIncInstrument and SpeedInstrument needles; it
 * is pushed as isVortex to every Crash in Blades and fades vertexSF in or out.
 */
using UnityEngine;

namespace PrineRen
{
    public class VortexEffectSystem : MonoBehaviour
    {
        public Rigidbody Heli;
        public GameObject EngineSwitch;
        public GameObject AutoPilot;
        public GameObject AltIncInstrument;
        public GameObject SpeedInstrument;
        public GameObject CollectiveRot;
        public GameObject realCollectiveRot;
        public GameObject FanLeft;
        public GameObject FanRight;
        public float currot;
        public float lastrot;
        public float collectiveref;
        public GameObject warnAudio;
        public AudioSource vertexSF;
        public float audref;
        public float rigidref;

        public bool readyForTheShit = true;
        public bool wasLeftFan = false;
        public bool wasRightFan = false;
        public bool isVortexed = false;
        public bool isGeneratorDown = false;
        public bool isGenDowned = false;

        public Crash[] Blades;
        public coldstart2 CS;

        public float collectivespeed = 0f;
        public float cd = 5;
        void Start()
        {
            // Seeding lastrot makes the first frame's collectivespeed a real change rather than
            // the whole angle.
            lastrot = CollectiveRot.transform.localEulerAngles.z;
        }

        void Update()
        {
            currot = CollectiveRot.transform.localEulerAngles.z;
            // This is the change per frame, so the 5° trigger depends on frame rate: a pull of
            // 100°/s gives about 1.1 at 90 fps but 3.3 at 30 fps.
            collectivespeed = currot - lastrot;
            lastrot = currot;
            if (isGeneratorDown == true)
            {
                // During the failure, realCollectiveRot eases toward a quarter of the lever angle;
                // a lever at 40° drives 10°.
                realCollectiveRot.transform.localEulerAngles = new Vector3(0, 0, Mathf.SmoothDamp(realCollectiveRot.transform.localEulerAngles.z, CollectiveRot.transform.localEulerAngles.z * 0.25f, ref collectiveref, 0.1f));
                if (CS.TargRPM > 1000f)
                {
                    // TargRPM falls 500 per second while above 1000, so from 3000 it takes about
                    // four seconds, and the last step can end slightly under 1000.
                    CS.TargRPM = CS.TargRPM - (Time.deltaTime * 500);
                }
                cd = cd - Time.deltaTime;
                // Fans open past 45° are forced shut and flagged, so they reopen to 90° once the
                // failure ends.
                if (FanLeft.transform.localEulerAngles.x > 45f)
                {
                    FanLeft.transform.localEulerAngles = new Vector3(0, 0, 0);
                    wasLeftFan = true;
                }
                if (FanRight.transform.localEulerAngles.x > 45f)
                {
                    FanRight.transform.localEulerAngles = new Vector3(0, 0, 0);
                    wasRightFan = true;
                }
                // After five seconds both flags clear so a new failure can trigger, the collective
                // snaps back to the lever, and cd rearms.
                if (cd <= 0)
                {
                    realCollectiveRot.transform.localEulerAngles = new Vector3(0, 0, CollectiveRot.transform.localEulerAngles.z);
                    warnAudio.SetActive(false);
                    isGeneratorDown = false;
                    isGenDowned = false;
                    cd = 5;
                }
            }
            else if (isGeneratorDown == false)
            {
                realCollectiveRot.transform.localEulerAngles = new Vector3(0, 0, Mathf.SmoothDamp(realCollectiveRot.transform.localEulerAngles.z, CollectiveRot.transform.localEulerAngles.z, ref collectiveref, 0.05f));

                if (wasLeftFan == true)
                {
                    FanLeft.transform.localEulerAngles = new Vector3(90, 0, 0);
                    wasLeftFan = false;
                }
                if (wasRightFan == true)
                {
                    FanRight.transform.localEulerAngles = new Vector3(90, 0, 0);
                    wasRightFan = false;
                }
            }


            if (EngineSwitch.transform.localEulerAngles.x > 45f)
            {
                if (readyForTheShit == true)
                    if (CollectiveRot.transform.localEulerAngles.z > 20)
                        if (collectivespeed > 5)
                        {
                            // isGenDowned latches one failure per episode until the
                            // five-second reset clears it.
                            if (isGenDowned == false)
                            {
                                isGeneratorDown = true;
                                warnAudio.SetActive(true);
                                isGenDowned = true;
                            }
                        }
                // An autopilot past 45° disarms both the failure trigger and the vortex state. An
                // angle of exactly 45°, or an engine switch that is off, leaves the flag
                // unchanged.
                if (AutoPilot.transform.localEulerAngles.x > 45f)
                {
                    readyForTheShit = false;
                }
                else if (AutoPilot.transform.localEulerAngles.x < 45f)
                {
                    readyForTheShit = true;
                }
            }
            else if (EngineSwitch.transform.localEulerAngles.x < 45f)
            {
                // This runs after the failure block, so with the switch off it re-sets the flag
                // even in the frame cd expires, and it overrides the damped collective with 0.
                isGeneratorDown = true;
                realCollectiveRot.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            // Vortex needs the AltInc needle strictly between 60° and 180° and the speed needle
            // strictly between 300° and 360°.
            if (readyForTheShit == true
                && AltIncInstrument.transform.localEulerAngles.y > 60f
                && AltIncInstrument.transform.localEulerAngles.y < 180f
                && SpeedInstrument.transform.localEulerAngles.y < 360f
                && SpeedInstrument.transform.localEulerAngles.y > 300f)
            {
                isVortexed = true;
            }
            else
            {
                // Outside that window the flag is cleared only in the listed bands. An AltInc
                // needle from 15° to 60°, or a speed needle from 270° to 300°, keeps the previous
                // state.
                if (readyForTheShit == false)
                {
                    isVortexed = false;
                }
                if (AltIncInstrument.transform.localEulerAngles.y <= 15f && AltIncInstrument.transform.localEulerAngles.y >= 0f || AltIncInstrument.transform.localEulerAngles.y <= 360f && AltIncInstrument.transform.localEulerAngles.y >= 180f)
                {
                    isVortexed = false;
                }
                if (SpeedInstrument.transform.localEulerAngles.y >= 180f && SpeedInstrument.transform.localEulerAngles.y <= 270f)
                {
                    isVortexed = false;
                }
                if (SpeedInstrument.transform.localEulerAngles.y <= 180f && SpeedInstrument.transform.localEulerAngles.y >= 0f)
                {
                    isVortexed = false;
                }
            }

            if (isVortexed == true)
            {
                foreach (Crash crash in Blades)
                {
                    crash.isVortex = true;
                }
                // A smooth time of 0.075 s fades the sound in or out within a few tenths of a
                // second.
                vertexSF.volume = Mathf.SmoothDamp(vertexSF.volume, 1f, ref audref, 0.075f);               
            }
            else if (isVortexed == false)
            {
                foreach (Crash crash in Blades)
                {
                    crash.isVortex = false;
                }
                vertexSF.volume = Mathf.SmoothDamp(vertexSF.volume, 0f, ref audref, 0.075f);
            }
        }
    }
}
