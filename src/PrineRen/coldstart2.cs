/*
 * Runs a spin-up and start sequence for ROT's y angular velocity, driven by the m_isLargeAperture
 * flags of many AR15HandleSightFlipper switches. Each physics step first maps speed to volume and
 * pitch on two audio sources. It then runs one of two control paths chosen by IsSimplified: a
 * start clip plays once the blocking flags clear, ROT spins toward LowCar while the clip plays,
 * and ROT then chases a climbing TargRPM once the engine switch is released. The full path also
 * drives emission on seven materials, two warning objects and six lever groups that hold their
 * Butt switches cleared. State carries across steps in APUStarted, isOn, StartFailed, cd and the
 * damping velocities, so the order of checks inside FixedUpdate decides what a single step does.
 */
using FistVR;
using UnityEngine;
using Valve.VR.InteractionSystem;
using UnityEngine.Scripting;

namespace PrineRen
{
    public class coldstart2 : MonoBehaviour
    {
        /// <summary>
        /// When true, FixedUpdate runs the short path, which reads only Batt1, Rect1 and Gen1 and
        /// gates the start on Engine. When false it runs the full path with materials, warning
        /// objects, both batteries, the Butt groups and the APU flipper, and Start darkens the
        /// materials.
        /// </summary>
        public bool IsSimplified = false;

        /// <summary>
        /// warnaudio is turned on while either oil pump cover flag is set, and off when every
        /// checked flag is clear. warnaudiobase follows the two battery flags.
        /// </summary>
        public GameObject warnaudio;
        public GameObject warnaudiobase;
        /// <summary>
        /// M1 to M7 share one rule: emission weight 1 when both battery flags are false, 0
        /// otherwise. These are Material assets, so the change reaches every renderer that uses
        /// them.
        /// </summary>
        public Material M1;
        public Material M2;
        public Material M3;
        public Material M4;
        public Material M5;
        public Material M6;
        public Material M7;
        /// <summary>
        /// Only its crashed flag is read here; while it is set, the full path eases ROT toward
        /// zero.
        /// </summary>
        public tailbreak tb;

        /// <summary>
        /// The code treats a true m_isLargeAperture on these flippers as blocking: any true flag in
        /// the checked set keeps APULock on.
        /// </summary>
        public AR15HandleSightFlipper Batt1;
        public AR15HandleSightFlipper Batt2;
        public AR15HandleSightFlipper Rect1;
        public AR15HandleSightFlipper Rect2;
        public AR15HandleSightFlipper Rect3;
        public AR15HandleSightFlipper Gen1;
        public AR15HandleSightFlipper Gen2;
        public AR15HandleSightFlipper Butt01;
        public AR15HandleSightFlipper Butt02;
        public AR15HandleSightFlipper Butt03;
        public AR15HandleSightFlipper Butt04;
        public AR15HandleSightFlipper Butt05;
        public AR15HandleSightFlipper Butt06;
        public AR15HandleSightFlipper Butt07;
        public AR15HandleSightFlipper Butt08;
        public AR15HandleSightFlipper Butt09;
        public AR15HandleSightFlipper Butt11;
        public AR15HandleSightFlipper Butt12;
        public AR15HandleSightFlipper Butt13;
        public AR15HandleSightFlipper Butt14;
        public AR15HandleSightFlipper Butt15;
        public AR15HandleSightFlipper Butt16;
        public AR15HandleSightFlipper Butt17;
        public AR15HandleSightFlipper Butt18;
        public AR15HandleSightFlipper Butt19;
        public AR15HandleSightFlipper Butt21;
        public AR15HandleSightFlipper Butt22;
        public AR15HandleSightFlipper Butt23;
        public AR15HandleSightFlipper Butt24;
        public AR15HandleSightFlipper Butt25;
        public AR15HandleSightFlipper Butt26;
        public AR15HandleSightFlipper Butt27;
        public AR15HandleSightFlipper Butt28;
        public AR15HandleSightFlipper Butt29;
        public AR15HandleSightFlipper Butt31;
        public AR15HandleSightFlipper Butt32;
        public AR15HandleSightFlipper Butt33;
        public AR15HandleSightFlipper Butt34;
        public AR15HandleSightFlipper Butt35;
        public AR15HandleSightFlipper Butt36;
        public AR15HandleSightFlipper Butt37;
        public AR15HandleSightFlipper Butt38;
        public AR15HandleSightFlipper Butt39;
        public AR15HandleSightFlipper Butt41;
        public AR15HandleSightFlipper Butt42;
        public AR15HandleSightFlipper Butt43;
        public AR15HandleSightFlipper Butt44;
        public AR15HandleSightFlipper Butt45;
        public AR15HandleSightFlipper Butt46;
        public AR15HandleSightFlipper Butt47;
        public AR15HandleSightFlipper Butt48;
        public AR15HandleSightFlipper Butt49;
        public AR15HandleSightFlipper Butt51;
        public AR15HandleSightFlipper Butt52;
        public AR15HandleSightFlipper Butt53;
        public AR15HandleSightFlipper Butt54;
        public AR15HandleSightFlipper Butt55;
        public AR15HandleSightFlipper Butt56;
        public AR15HandleSightFlipper Butt57;
        public AR15HandleSightFlipper Butt58;
        public AR15HandleSightFlipper Butt59;
        /// <summary>
        /// Each ButtLev guards nine Butt flippers: ButtLev1 guards Butt01 to Butt09, ButtLev2
        /// guards Butt11 to Butt19, and so on. While a lever's flag is false, its nine flippers are
        /// forced false every step.
        /// </summary>
        public AR15HandleSightFlipper ButtLev1;
        public AR15HandleSightFlipper ButtLev2;
        public AR15HandleSightFlipper ButtLev3;
        public AR15HandleSightFlipper ButtLev4;
        public AR15HandleSightFlipper ButtLev5;
        public AR15HandleSightFlipper ButtLev6;
        public AR15HandleSightFlipper OilPumpCov1;
        public AR15HandleSightFlipper OilPumpCov2;
        public AR15HandleSightFlipper OilPump1;
        public AR15HandleSightFlipper OilPump2;
        public AR15HandleSightFlipper APU;
        public AR15HandleSightFlipper Engine;
        public AR15HandleSightFlipper EngineLever;
        /// <summary>
        /// ROT's y angular velocity is the single speed the whole class works from. ROTt is written
        /// either as a copy of it or as twice it.
        /// </summary>
        public RotateOverTime ROT;
        public RotateOverTime ROTt;
        /// <summary>
        /// Serves both as the spin-up target while the start clip plays and, at 75 percent, as the
        /// threshold for a good start: 375 with the default 500.
        /// </summary>
        public float LowCar = 500;
        /// <summary>
        /// Set to 800 when the engine switch is released and raised by 2.5 each physics step while
        /// it stays released. It is reset to 0 while the switch is set, and clamped to 0..2000 in
        /// Update.
        /// </summary>
        public float TargRPM = 0;
        /// <summary>
        /// SmoothDamp smoothing time in seconds, used for spin-up and, in the short path, for
        /// spin-down.
        /// </summary>
        public float Damp = 5;
        /// <summary>
        /// Yref and YrefUp carry SmoothDamp's current velocity between steps. The short path keeps
        /// spin-down on Yref and spin-up on YrefUp, so velocity from one curve does not carry into
        /// the other.
        /// </summary>
        public float Yref;
        private float YrefUp;
        public AR15HandleSightFlipper EngineSwitch;
        public AudioSource APUStart;
        /// <summary>
        /// Seconds of lockout after a failed start. It only counts down while StartFailed is set
        /// and is refilled to 75 when it runs out, so the first lockout lasts about 50 s with this
        /// default and later ones 75 s.
        /// </summary>
        public float cd = 50;
        /// <summary>
        /// VOL and PITCH are recomputed each physics step from ROT's speed and written to both HI
        /// and LO.
        /// </summary>
        public float VOL;
        public float PITCH;
        public AudioSource HI;
        public AudioSource LO;
        public RotateOverTime RotLeanPlate;
        public RotateOverTime RotLeanPlate2;

        /// <summary>
        /// APULock is recomputed each step from the flipper flags. APUStarted marks that the start
        /// clip was launched, isOn that spin-up ran while the clip played, and StartFailed that the
        /// lockout countdown is running.
        /// </summary>
        public bool APULock = true;
        public bool StartFailed = false;
        public bool isOn = false;
        public bool APUStarted = false;

        /// <summary>
        /// Starts the seven materials dark in the full path; FixedUpdate relights them once both
        /// battery flags are false.
        /// </summary>
        void Start()
        {
            if(IsSimplified == false)
            {
                M1.SetFloat("_EmissionWeight", 0f);
                M2.SetFloat("_EmissionWeight", 0f);
                M3.SetFloat("_EmissionWeight", 0f);
                M4.SetFloat("_EmissionWeight", 0f);
                M5.SetFloat("_EmissionWeight", 0f);
                M6.SetFloat("_EmissionWeight", 0f);
                M7.SetFloat("_EmissionWeight", 0f);
            }

        }

        /// <summary>
        /// Maps speed to audio first, then runs one of the two control paths. Time.deltaTime read
        /// inside FixedUpdate is the fixed step, so every rate below is per physics step: at a 0.02
        /// s step, a Lerp factor of deltaTime*0.25 closes 0.5 percent of the gap each step.
        /// </summary>
        public void FixedUpdate()
        {
            VOL = Mathf.Clamp(VOL, 0, 1f);

            if(VOL > 1f)
            {
                VOL = 1f;
            }

            // Volume rises linearly from 250: a speed of 750 gives 0.5 and 1250 gives 1. Above
            // 1250 the value passes 1 and is pulled back by the clamp at the start of the next
            // step.
            if(ROT.angularVelocity.y >= 250)
            {
                VOL = (ROT.angularVelocity.y - 250) / 1000f;
            }
            if(ROT.angularVelocity.y < 250)
            {
                // Below 250, volume fades by a small fraction each step rather than cutting out.
                VOL = Mathf.Lerp(VOL, 0f, (Time.deltaTime * 0.25f));
            }

            PITCH = Mathf.Clamp(PITCH, 0.25f, 1f);

            if(PITCH > 1f)
            {
                PITCH = 1f;
            }

            // Pitch follows speed only from 500 up, where (500-250)/1000 already equals the 0.25
            // floor, so the curve joins the resting pitch without a jump. For example, 750 gives
            // 0.5, and 1250 or more gives 1.
            if (ROT.angularVelocity.y >= 500)
            {
                PITCH = Mathf.Clamp((ROT.angularVelocity.y - 250) / 1000f, 0.25f, 1f);
            }
            if(ROT.angularVelocity.y < 500)
            {
                PITCH = Mathf.Lerp(PITCH, 0.25f, (Time.deltaTime * 0.25f));
            }

            HI.volume = VOL;
            HI.pitch = PITCH;
            LO.volume = VOL;
            LO.pitch = PITCH;

            if (IsSimplified == true)
            {
                // A set Batt1 forces Engine's flag true, which blocks the start clip below.
                if (Batt1.m_isLargeAperture == true)
                {
                    Engine.m_isLargeAperture = true;
                }

                // APULock clears only when Batt1, Rect1 and Gen1 are all false; the else branch
                // covers every other combination.
                if (Batt1.m_isLargeAperture == false && Rect1.m_isLargeAperture == false && Gen1.m_isLargeAperture == false)
                {
                    APULock = false;
                }
                else if (Batt1.m_isLargeAperture == true || Rect1.m_isLargeAperture == true || Gen1.m_isLargeAperture == true)
                {
                    APULock = true;
                }
                if (APULock == true)
                {
                    Engine.m_isLargeAperture = true;
                }

                // APUStarted makes the clip play once per launch instead of restarting each step
                // while Engine stays false.
                if (Engine.m_isLargeAperture == false)
                {
                    if (APUStarted == false)
                    {
                        APUStart.Play();
                        APUStarted = true;
                    }
                }
                // When the clip has finished, the sequence closes: Engine is set again, the flags
                // reset, and a speed still under 75 percent of LowCar counts as a failed start.
                if (APUStart.isPlaying == false && APUStarted == true)
                {
                    Engine.m_isLargeAperture = true;
                    APUStarted = false;
                    isOn = false;
                    if (ROT.angularVelocity.y < (LowCar * 0.75))
                    {
                        StartFailed = true;
                    }
                }

                // Once spin-up has run and speed is past the threshold, a set engine switch is
                // cleared and TargRPM is seeded at 800, which starts the ramp further down.
                if(ROT.angularVelocity.y > (LowCar * 0.75) && isOn == true)
                {
                    if(EngineSwitch.m_isLargeAperture == true)
                    {
                        TargRPM = 800;
                        EngineSwitch.m_isLargeAperture = false;
                    }
                }

                // A set engine lever while speed is above the threshold also starts the lockout.
                if(ROT.angularVelocity.y > (LowCar * 0.75) && EngineLever.m_isLargeAperture == true)
                {
                    StartFailed = true;
                }

                // During lockout the engine switch is held set each step, so the ramp is disabled
                // and TargRPM stays 0. Meanwhile speed damps toward zero over roughly Damp
                // seconds.
                if (StartFailed == true)
                {
                    if (cd > 0)
                    {
                        cd -= Time.deltaTime;
                    }

                    EngineSwitch.m_isLargeAperture = true;
                    ROT.angularVelocity.y = Mathf.SmoothDamp(ROT.angularVelocity.y, 0, ref Yref, Damp);
                    ROTt.angularVelocity.y = ROT.angularVelocity.y;
                }

                // This check runs whether or not StartFailed is set, but cd only falls inside a
                // lockout, so it only fires when one ends.
                if (cd <= 0)
                {
                    StartFailed = false;
                    cd = 75;
                }

                if(EngineSwitch.m_isLargeAperture == true)
                {
                    TargRPM = 0;
                }
                // From here ROTt runs at twice ROT's speed for this step; only the spin-up below
                // can overwrite it with a plain copy.
                ROTt.angularVelocity.y = ROT.angularVelocity.y * 2;
                if (EngineSwitch.m_isLargeAperture == false)
                {
                    // Speed chases TargRPM while TargRPM keeps climbing. At a 0.02 s step, speed
                    // closes 0.2 percent of the gap per step and TargRPM gains 125 per second,
                    // reaching the 2000 clamp about 9.6 s after being seeded at 800.
                    ROT.angularVelocity.y = Mathf.Lerp(ROT.angularVelocity.y, TargRPM, (Time.deltaTime * 0.1f));
                    TargRPM += 2.5f;
                }

                // Spin-up while the clip plays needs both Engine and EngineLever clear. It sets
                // isOn, which is what lets the threshold check above release the engine switch on
                // a later step.
                if (APUStart.isPlaying == true && EngineLever.m_isLargeAperture == false && Engine.m_isLargeAperture == false)
                {
                    ROT.angularVelocity.y = Mathf.SmoothDamp(ROT.angularVelocity.y, LowCar, ref YrefUp, Damp);
                    ROTt.angularVelocity.y = ROT.angularVelocity.y;
                    isOn = true;
                }
            }

            if (IsSimplified == false)
            {
                // Both battery flags false lights the panel and starts the base warning. Either
                // flag true does the reverse and forces both oil pumps and Engine set.
                if (Batt1.m_isLargeAperture == false && Batt2.m_isLargeAperture == false)
                {
                    M1.SetFloat("_EmissionWeight", 1f);
                    M2.SetFloat("_EmissionWeight", 1f);
                    M3.SetFloat("_EmissionWeight", 1f);
                    M4.SetFloat("_EmissionWeight", 1f);
                    M5.SetFloat("_EmissionWeight", 1f);
                    M6.SetFloat("_EmissionWeight", 1f);
                    M7.SetFloat("_EmissionWeight", 1f);
                    warnaudiobase.SetActive(true);
                }
                if (Batt1.m_isLargeAperture == true || Batt2.m_isLargeAperture == true)
                {
                    warnaudiobase.SetActive(false);
                    M1.SetFloat("_EmissionWeight", 0f);
                    M2.SetFloat("_EmissionWeight", 0f);
                    M3.SetFloat("_EmissionWeight", 0f);
                    M4.SetFloat("_EmissionWeight", 0f);
                    M5.SetFloat("_EmissionWeight", 0f);
                    M6.SetFloat("_EmissionWeight", 0f);
                    M7.SetFloat("_EmissionWeight", 0f);
                    OilPump1.m_isLargeAperture = true;
                    OilPump2.m_isLargeAperture = true;
                    Engine.m_isLargeAperture = true;
                }

                // A set cover forces its pump flag set. That pump is in the all-clear check below,
                // so warnaudio stays on rather than being switched off in the same step.
                if (OilPumpCov1.m_isLargeAperture == true)
                {
                    OilPump1.m_isLargeAperture = true;
                    warnaudio.SetActive(true);
                }

                if (OilPumpCov2.m_isLargeAperture == true)
                {
                    OilPump2.m_isLargeAperture = true;
                    warnaudio.SetActive(true);
                }


                // APULock clears only when every listed flag is false; any other combination
                // reaches the else branch, which sets the lock.
                if (Batt1.m_isLargeAperture == false && Batt2.m_isLargeAperture == false && Rect1.m_isLargeAperture == false && Rect2.m_isLargeAperture == false && Rect3.m_isLargeAperture == false &&
                    Gen1.m_isLargeAperture == false && Gen2.m_isLargeAperture == false && Butt01.m_isLargeAperture == false &&  Butt02.m_isLargeAperture == false &&  Butt03.m_isLargeAperture == false && 
                    Butt04.m_isLargeAperture == false && Butt05.m_isLargeAperture == false && Butt06.m_isLargeAperture == false && Butt07.m_isLargeAperture == false && Butt08.m_isLargeAperture == false &&
                    Butt09.m_isLargeAperture == false && Butt11.m_isLargeAperture == false && Butt12.m_isLargeAperture == false && Butt13.m_isLargeAperture == false && Butt14.m_isLargeAperture == false && 
                    Butt15.m_isLargeAperture == false && Butt16.m_isLargeAperture == false && Butt17.m_isLargeAperture == false && Butt18.m_isLargeAperture == false && Butt19.m_isLargeAperture == false && 
                    Butt21.m_isLargeAperture == false && Butt22.m_isLargeAperture == false && Butt23.m_isLargeAperture == false && Butt24.m_isLargeAperture == false && Butt25.m_isLargeAperture == false && 
                    Butt26.m_isLargeAperture == false && Butt27.m_isLargeAperture == false && Butt28.m_isLargeAperture == false && Butt29.m_isLargeAperture == false && Butt31.m_isLargeAperture == false && 
                    Butt32.m_isLargeAperture == false && Butt33.m_isLargeAperture == false && Butt34.m_isLargeAperture == false && Butt35.m_isLargeAperture == false && Butt36.m_isLargeAperture == false && 
                    Butt37.m_isLargeAperture == false && Butt38.m_isLargeAperture == false && Butt39.m_isLargeAperture == false && Butt41.m_isLargeAperture == false && Butt42.m_isLargeAperture == false && 
                    Butt43.m_isLargeAperture == false && Butt44.m_isLargeAperture == false && Butt45.m_isLargeAperture == false && Butt46.m_isLargeAperture == false && Butt47.m_isLargeAperture == false && 
                    Butt48.m_isLargeAperture == false && Butt49.m_isLargeAperture == false && Butt51.m_isLargeAperture == false && Butt52.m_isLargeAperture == false && Butt53.m_isLargeAperture == false && 
                    Butt54.m_isLargeAperture == false && Butt55.m_isLargeAperture == false && Butt56.m_isLargeAperture == false && Butt57.m_isLargeAperture == false && Butt58.m_isLargeAperture == false && 
                    Butt59.m_isLargeAperture == false && OilPump1.m_isLargeAperture == false && OilPump2.m_isLargeAperture == false)
                {
                    APULock = false;
                    warnaudio.SetActive(false);
                }
                else if (Batt1.m_isLargeAperture == true || Batt2.m_isLargeAperture == true || Rect1.m_isLargeAperture == true || Rect2.m_isLargeAperture == true || Rect3.m_isLargeAperture == true ||
                    Gen1.m_isLargeAperture == true || Gen2.m_isLargeAperture == true || Butt01.m_isLargeAperture == true || Butt02.m_isLargeAperture == true || Butt03.m_isLargeAperture == true || 
                    Butt04.m_isLargeAperture == true || Butt05.m_isLargeAperture == true || Butt06.m_isLargeAperture == true || Butt07.m_isLargeAperture == true || Butt08.m_isLargeAperture == true || 
                    Butt09.m_isLargeAperture == true || Butt11.m_isLargeAperture == true || Butt12.m_isLargeAperture == true || Butt13.m_isLargeAperture == true || Butt14.m_isLargeAperture == true || 
                    Butt15.m_isLargeAperture == true || Butt16.m_isLargeAperture == true || Butt17.m_isLargeAperture == true || Butt18.m_isLargeAperture == true || Butt19.m_isLargeAperture == true || 
                    Butt21.m_isLargeAperture == true || Butt22.m_isLargeAperture == true || Butt23.m_isLargeAperture == true || Butt24.m_isLargeAperture == true || Butt25.m_isLargeAperture == true || 
                    Butt26.m_isLargeAperture == true || Butt27.m_isLargeAperture == true || Butt28.m_isLargeAperture == true || Butt29.m_isLargeAperture == true || Butt31.m_isLargeAperture == true || 
                    Butt32.m_isLargeAperture == true || Butt33.m_isLargeAperture == true || Butt34.m_isLargeAperture == true || Butt35.m_isLargeAperture == true || Butt36.m_isLargeAperture == true || 
                    Butt37.m_isLargeAperture == true || Butt38.m_isLargeAperture == true || Butt39.m_isLargeAperture == true || Butt41.m_isLargeAperture == true || Butt42.m_isLargeAperture == true || 
                    Butt43.m_isLargeAperture == true || Butt44.m_isLargeAperture == true || Butt45.m_isLargeAperture == true || Butt46.m_isLargeAperture == true || Butt47.m_isLargeAperture == true || 
                    Butt48.m_isLargeAperture == true || Butt49.m_isLargeAperture == true || Butt51.m_isLargeAperture == true || Butt52.m_isLargeAperture == true || Butt53.m_isLargeAperture == true || 
                    Butt54.m_isLargeAperture == true || Butt55.m_isLargeAperture == true || Butt56.m_isLargeAperture == true || Butt57.m_isLargeAperture == true || Butt58.m_isLargeAperture == true || 
                    Butt59.m_isLargeAperture == true || OilPump1.m_isLargeAperture == true || OilPump2.m_isLargeAperture == true) 
                {
                    APULock = true;
                }
                // In this path, the lock and the start clip work on the APU flipper rather than on
                // Engine.
                if (APULock == true)
                {
                    APU.m_isLargeAperture = true;
                }

                if (APU.m_isLargeAperture == false)
                {
                    if (APUStarted == false)
                    {
                        APUStart.Play();
                        APUStarted = true;
                    }
                }


                // Same end-of-clip rule as the short path: reset the APU flag and the state flags,
                // and mark a failed start if speed is below 75 percent of LowCar.
                if (APUStart.isPlaying == false && APUStarted == true)
                {
                    APU.m_isLargeAperture = true;
                    APUStarted = false;
                    isOn = false;

                    if (ROT.angularVelocity.y < (LowCar * 0.75))
                    {
                        StartFailed = true;
                    }
                }

                if (ROT.angularVelocity.y > (LowCar * 0.75) && isOn == true)
                {
                    if (EngineSwitch.m_isLargeAperture == true)
                    {
                        TargRPM = 800;
                        EngineSwitch.m_isLargeAperture = false;
                    }
                }

                if (ROT.angularVelocity.y > (LowCar * 0.75) && EngineLever.m_isLargeAperture == true)
                {
                    StartFailed = true;
                }

                if (StartFailed == true)
                {
                    if (cd > 0)
                    {
                        cd -= Time.deltaTime;
                    }

                    EngineSwitch.m_isLargeAperture = true;
                    // Spin-down here is a slow Lerp: at a 0.02 s step it removes 0.02 percent of
                    // the speed per step, far slower than the short path's SmoothDamp.
                    ROT.angularVelocity.y = Mathf.Lerp(ROT.angularVelocity.y, 0, (Time.deltaTime * 0.01f));
                    ROTt.angularVelocity.y = ROT.angularVelocity.y;
                }

                // The Lerp above only nears 0, so under 1 counts as stopped.
                if (cd <= 0 && ROT.angularVelocity.y < 1f)
                {
                    StartFailed = false;
                    cd = 75;
                }

                // While tb reports a crash, speed also eases toward zero each step, on top of any
                // other change made in the same step.
                if (tb.crashed == true)
                {
                    ROT.angularVelocity.y = Mathf.Lerp(ROT.angularVelocity.y, 0, (Time.deltaTime * 0.05f));
                    ROTt.angularVelocity.y = ROT.angularVelocity.y;
                }

                // Spin-up needs Engine as well as EngineLever to be clear, while the clip itself
                // is gated by APU. Here it runs before the doubling below, so ROTt ends each step
                // at twice ROT.
                if (APUStart.isPlaying == true && EngineLever.m_isLargeAperture == false && Engine.m_isLargeAperture == false)
                {
                    ROT.angularVelocity.y = Mathf.SmoothDamp(ROT.angularVelocity.y, LowCar, ref Yref, Damp);
                    ROTt.angularVelocity.y = ROT.angularVelocity.y;
                    isOn = true;
                }

                if (EngineSwitch.m_isLargeAperture == true)
                {
                    TargRPM = 0;
                }
                ROTt.angularVelocity.y = ROT.angularVelocity.y * 2;
                if (EngineSwitch.m_isLargeAperture == false)
                {
                    ROT.angularVelocity.y = Mathf.Lerp(ROT.angularVelocity.y, TargRPM, (Time.deltaTime * 0.1f));
                    TargRPM += 2.5f;
                }

                if (ButtLev1.m_isLargeAperture == false)
                {
                    Butt01.m_isLargeAperture = false;
                    Butt02.m_isLargeAperture = false;
                    Butt03.m_isLargeAperture = false;
                    Butt04.m_isLargeAperture = false;
                    Butt05.m_isLargeAperture = false;
                    Butt06.m_isLargeAperture = false;
                    Butt07.m_isLargeAperture = false;
                    Butt08.m_isLargeAperture = false;
                    Butt09.m_isLargeAperture = false;
                    // Once the lever's Flipsight passes 55 degrees on its local x axis, the
                    // lever's flag is set and its nine Butt flippers stop being forced clear from
                    // the next step. Unity reports these angles from 0 to 360, so a tilt the other
                    // way reads near 360 and also passes.
                    if (ButtLev1.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev1.m_isLargeAperture = true;
                    }
                }

                if (ButtLev2.m_isLargeAperture == false)
                {
                    Butt11.m_isLargeAperture = false;
                    Butt12.m_isLargeAperture = false;
                    Butt13.m_isLargeAperture = false;
                    Butt14.m_isLargeAperture = false;
                    Butt15.m_isLargeAperture = false;
                    Butt16.m_isLargeAperture = false;
                    Butt17.m_isLargeAperture = false;
                    Butt18.m_isLargeAperture = false;
                    Butt19.m_isLargeAperture = false;
                    if (ButtLev2.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev2.m_isLargeAperture = true;
                    }
                }

                if (ButtLev3.m_isLargeAperture == false)
                {
                    Butt21.m_isLargeAperture = false;
                    Butt22.m_isLargeAperture = false;
                    Butt23.m_isLargeAperture = false;
                    Butt24.m_isLargeAperture = false;
                    Butt25.m_isLargeAperture = false;
                    Butt26.m_isLargeAperture = false;
                    Butt27.m_isLargeAperture = false;
                    Butt28.m_isLargeAperture = false;
                    Butt29.m_isLargeAperture = false;
                    if (ButtLev3.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev3.m_isLargeAperture = true;
                    }
                }

                if (ButtLev4.m_isLargeAperture == false)
                {
                    Butt31.m_isLargeAperture = false;
                    Butt32.m_isLargeAperture = false;
                    Butt33.m_isLargeAperture = false;
                    Butt34.m_isLargeAperture = false;
                    Butt35.m_isLargeAperture = false;
                    Butt36.m_isLargeAperture = false;
                    Butt37.m_isLargeAperture = false;
                    Butt38.m_isLargeAperture = false;
                    Butt39.m_isLargeAperture = false;
                    if (ButtLev4.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev4.m_isLargeAperture = true;
                    }
                }

                if (ButtLev5.m_isLargeAperture == false)
                {
                    Butt41.m_isLargeAperture = false;
                    Butt42.m_isLargeAperture = false;
                    Butt43.m_isLargeAperture = false;
                    Butt44.m_isLargeAperture = false;
                    Butt45.m_isLargeAperture = false;
                    Butt46.m_isLargeAperture = false;
                    Butt47.m_isLargeAperture = false;
                    Butt48.m_isLargeAperture = false;
                    Butt49.m_isLargeAperture = false;
                    if (ButtLev5.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev5.m_isLargeAperture = true;
                    }
                }

                if (ButtLev6.m_isLargeAperture == false)
                {
                    Butt51.m_isLargeAperture = false;
                    Butt52.m_isLargeAperture = false;
                    Butt53.m_isLargeAperture = false;
                    Butt54.m_isLargeAperture = false;
                    Butt55.m_isLargeAperture = false;
                    Butt56.m_isLargeAperture = false;
                    Butt57.m_isLargeAperture = false;
                    Butt58.m_isLargeAperture = false;
                    Butt59.m_isLargeAperture = false;
                    if (ButtLev6.Flipsight.transform.localEulerAngles.x > 55f)
                    {
                        ButtLev6.m_isLargeAperture = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per rendered frame, so the TargRPM clamp applies between physics steps and the
        /// 2.5 added in FixedUpdate can briefly push past 2000. It also copies ROT's speed onto the
        /// lean plate, and onto the second plate only in the short path.
        /// </summary>
        public void Update()
        {
            TargRPM = Mathf.Clamp(TargRPM, 0, 2000f);
            RotLeanPlate.angularVelocity.y = ROT.angularVelocity.y;
            if (IsSimplified == true)
            {
                RotLeanPlate2.angularVelocity.y = ROT.angularVelocity.y;
            }
        }
    }
}
