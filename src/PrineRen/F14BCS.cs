/*
 * Runs the aircraft's engine start and shutdown sequence and switches its systems on or off by
 * engine state. Voice phrases spawn trigger prefabs at the aircraft. FixedUpdate polls the scene
 * for those clones by name, and while the aircraft moves slower than 1 unit/s they connect air or
 * set the chocks flipper. The two engine loop volumes, smoothed toward 1 or 0, serve as the engine
 * state: they spin the fans and turn LG and RG, and the 0.9 threshold on each passes the start
 * from left to right and switches radar, pod, RR and the throttle. The engine stop lever drives
 * both volumes back down.
 */
using FistVR;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Windows.Speech;

namespace PrineRen
{
    public class F14BCS : MonoBehaviour
    {
        public AIM54guide radar;
        public LanternPod pod;
        public RadarRot RR;

        public AR15HandleSightFlipper wingfold;

        public AR15HandleSightFlipper nosekneel;

        public bool isLeftOn = false;
        public bool isRightOn = false;

        public GameObject esL;
        public GameObject esR;
        public GameObject esM;

        public Rigidbody PlaneRig;

        public AR15HandleSightFlipper enginestop;

        public AR15HandleSightFlipper enginestartL;

        public Collider escolL;

        public Collider escolR;

        public AR15HandleSightFlipper enginestartR;

        public AR15HandleSightFlipper chocks;

        public GameObject screen;

        public AudioSource chocksout;

        public AudioSource chockson;
        
        public GameObject airconL;

        public GameObject airconR;

        public GameObject airdis;

        public GameObject jesteryes;
        public GameObject jester;

        public AudioSource engineloopL;

        public AudioSource engineloopR;

        public float enginelooprefL;
        public float enginelooprefR;
        public float enginelooprefvolL;
        public float enginelooprefvolR;

        public AudioSource Airloop;

        public float airloopref;
        public float airlooprefvol;

        public Collider throttlecol;

        public GameObject throttle;

        public RotateOverTime L;
        
        public RotateOverTime R;
        KeywordRecognizer keyword;
        Dictionary<string, System.Action> dic = new Dictionary<string, System.Action>();

        public GameObject LG;

        public GameObject RG;

        public FVRObject airsupplyTrig;
        public FVRObject wheelchockonTrig;
        public FVRObject wheelchockoffTrig;

        public bool connectAir = false;
        public bool chockOn = false;
        public bool chockOff = false;

        public bool csEnd = false;

        /// <summary>
        /// Everything that needs a running engine starts disabled, and esM is the only
        /// start-selector object shown.
        /// </summary>
        public void Start()
        {
            esM.SetActive(true);
            esL.SetActive(false);
            esR.SetActive(false);
            RR.enabled = false;
            radar.enabled = false;
            pod.enabled = false;
            isLeftOn = false;
            isRightOn = false;
            enginestartR.enabled = false;
            enginestartL.enabled = false;
            escolL.enabled = false;
            escolR.enabled = false;
            dic.Add("Chief, Connect Air Supply.", ConnectAir);
            dic.Add("Chief, Remove Wheel Chocks.", WheelChocksOut);
            dic.Add("Chief, Place Wheel Chocks.", WheelChocksOn);
            keyword = new KeywordRecognizer(dic.Keys.ToArray());
            keyword.OnPhraseRecognized += Keyword_OnPhraseRecognized;
            keyword.Start();
        }

        private void Keyword_OnPhraseRecognized(PhraseRecognizedEventArgs args)
        {
            Debug.Log(args.text);
            // The recognized text comes from the dictionary keys, so the lookup finds the matching
            // spawn action.
            dic[args.text].Invoke();

        }

        private void OnDestroy()
        {
            // Stops and releases the recognizer so no phrase reaches a destroyed aircraft.
            keyword.Stop();
            keyword.OnPhraseRecognized -= Keyword_OnPhraseRecognized;
            keyword.Dispose();
        }

        public void ConnectAir()
        {
            // Instantiate names the copy with a (Clone) suffix, and FixedUpdate finds it by that
            // name; it is placed at the aircraft's position and rotation.
            Instantiate(airsupplyTrig.GetGameObject(), gameObject.transform.position, gameObject.transform.rotation);
        }

        public void WheelChocksOut()
        {
            Instantiate(wheelchockoffTrig.GetGameObject(), gameObject.transform.position, gameObject.transform.rotation);
        }

        public void WheelChocksOn()
        {
            Instantiate(wheelchockonTrig.GetGameObject(), gameObject.transform.position, gameObject.transform.rotation);
        }

        private void FixedUpdate()
        {

            // The fans turn with each engine's loudness, so they run at full power and wind down
            // forwards on shutdown.
            L.angularVelocity.z = engineloopL.volume * -5000;
            R.angularVelocity.z = engineloopR.volume * -5000;

            // The needle angle falls as volume rises: 250° at silence and 0° at full, so a volume
            // of 0.6 gives 100°.
            LG.transform.localEulerAngles = new Vector3(
                    0,
                    0,
                    250 * (1 - engineloopL.volume)
                    );

            RG.transform.localEulerAngles = new Vector3(
                    0,
                    0,
                    250 * (1 - engineloopR.volume)
                    );

            // connectAir stays set while the clone exists, so one spawned trigger acts only once.
            // If the aircraft is moving at that moment, the trigger is used up with no effect
            // until it disappears and a new one appears.
            if (GameObject.Find("F14BConnectAirTrig(Clone)") != null && connectAir == false)
            {
                if (PlaneRig.velocity.magnitude < 1) 
                {
                    csEnd = false;
                    airconL.SetActive(true);
                    isLeftOn = true;

                    enginestartL.enabled = true;
                    escolL.enabled = true;
                }

                connectAir = true;
            }

            else if (GameObject.Find("F14BConnectAirTrig(Clone)") == null)
            {
                connectAir = false;
            }

            // Same latch pattern as the air supply: the matching sound plays and the aperture flag
            // of the chocks flipper is set.
            if (GameObject.Find("F14BWheelChockOnTrig(Clone)") != null && chockOn == false)
            {
                if (PlaneRig.velocity.magnitude < 1) 
                {
                    chockson.Play();
                    chocks.m_isLargeAperture = true;
                }

                chockOn = true;
            }

            else if (GameObject.Find("F14BWheelChockOnTrig(Clone)") == null)
            {
                chockOn = false;
            }

            if (GameObject.Find("F14BWheelChockOffTrig(Clone)") != null && chockOff == false)
            {
                if (PlaneRig.velocity.magnitude < 1) 
                {
                    chocksout.Play();
                    chocks.m_isLargeAperture = false;
                }

                chockOff = true;
            }

            else if (GameObject.Find("F14BWheelChockOffTrig(Clone)") == null)
            {
                chockOff = false;
            }

            // Start sequence: the left engine goes first, and the right engine follows once the
            // left passes 0.9.
            if (csEnd == false)
            {
                if (isLeftOn == true)
                {
                    // While the left start is armed, the air loop eases to pitch 1 and volume 0.75
                    // over about 3 s.
                    Airloop.pitch = Mathf.SmoothDamp(Airloop.pitch, 1, ref airloopref, 3);
                    Airloop.volume = Mathf.SmoothDamp(Airloop.volume, 0.75f, ref airlooprefvol, 3);

                    // The left engine spools only while m_isLargeAperture of enginestartL is
                    // false. SmoothDamp with a 10 s smooth time moves pitch and volume gradually
                    // toward 1, and the ref fields carry the velocity between steps.
                    if (enginestartL.m_isLargeAperture == false)
                    {
                        esM.SetActive(false);
                        esL.SetActive(true);
                        esR.SetActive(false);

                        engineloopL.pitch = Mathf.SmoothDamp(engineloopL.pitch, 1, ref enginelooprefL, 10);
                        engineloopL.volume = Mathf.SmoothDamp(engineloopL.volume, 1, ref enginelooprefvolL, 10);
                    }
                }

                // Past 0.9, the left start locks in place: its flipper is set and disabled, the
                // screen comes on, and air and the right starter are armed.
                if (engineloopL.volume > 0.9f)
                {
                    screen.SetActive(true);
                    enginestartL.m_isLargeAperture = true;
                    enginestartL.enabled = false;
                    escolL.enabled = false;

                    if (jester.activeInHierarchy)
                    {
                        jesteryes.SetActive(true);
                    }

                    airconR.SetActive(true);
                    enginestartR.enabled = true;
                    escolR.enabled = true;

                    // isRightOn makes this selector reset happen only on the first step past 0.9,
                    // so the right branch below can then show esR.
                    if (isRightOn == false)
                    {
                        isRightOn = true;

                        esM.SetActive(true);
                        esL.SetActive(false);
                        esR.SetActive(false);
                    }
                }

                if (isRightOn == true)
                {
                    if (enginestartR.m_isLargeAperture == false)
                    {
                        esM.SetActive(false);
                        esL.SetActive(false);
                        esR.SetActive(true);

                        engineloopR.pitch = Mathf.SmoothDamp(engineloopR.pitch, 1, ref enginelooprefR, 10);
                        engineloopR.volume = Mathf.SmoothDamp(engineloopR.volume, 1, ref enginelooprefvolR, 10);
                    }
                }

                // Once the right engine passes 0.9, the right start locks in the same way, csEnd
                // is set and the air loop starts easing down.
                if (engineloopR.volume > 0.9f)
                {
                    enginestartR.m_isLargeAperture = true;
                    enginestartR.enabled = false;
                    escolR.enabled = false;

                    csEnd = true;

                    airdis.SetActive(true);

                    Airloop.pitch = Mathf.SmoothDamp(Airloop.pitch, 0.25f, ref airloopref, 3);
                    Airloop.volume = Mathf.SmoothDamp(Airloop.volume, 0, ref airlooprefvol, 3);
                }
            }

            // With the stop lever past 45, every start flag and starter is dropped.
            if (enginestop.Flipsight.transform.localEulerAngles.x > 45)
            {
                airconL.SetActive(false);
                airconR.SetActive(false);
                airdis.SetActive(false);
                jesteryes.SetActive(false);
                enginestartL.enabled = false;
                enginestartR.enabled = false;
                escolR.enabled = false;
                escolL.enabled = false;
                isLeftOn = false;
                isRightOn = false;
                csEnd = true;
            }

            // With the lever below 45, this clears csEnd again in the same step, so the wind-down
            // below runs only while the stop lever is past 45.
            if (enginestop.Flipsight.transform.localEulerAngles.x < 45)
            {
                csEnd = false;
            }

            if (csEnd == true)
            {
                // Wind-down eases both engines to pitch 0.25 and volume 0, using the same ref
                // fields as the spool-up so the velocity carries over when direction reverses. The
                // fans and needles follow the volumes.
                engineloopL.pitch = Mathf.SmoothDamp(engineloopL.pitch, 0.25f, ref enginelooprefL, 10);
                engineloopL.volume = Mathf.SmoothDamp(engineloopL.volume, 0, ref enginelooprefvolL, 10);

                engineloopR.pitch = Mathf.SmoothDamp(engineloopR.pitch, 0.25f, ref enginelooprefR, 10);
                engineloopR.volume = Mathf.SmoothDamp(engineloopR.volume, 0, ref enginelooprefvolR, 10);

                Airloop.pitch = Mathf.SmoothDamp(Airloop.pitch, 0.25f, ref airloopref, 3);
                Airloop.volume = Mathf.SmoothDamp(Airloop.volume, 0, ref airlooprefvol, 3);
            }

            // With both engines above 0.9, radar, pod and RR are powered and the throttle collider
            // is enabled.
            if (engineloopL.volume > 0.9f && engineloopR.volume > 0.9f)
            {
                radar.enabled = true;
                pod.enabled = true;
                RR.enabled = true;
                esM.SetActive(true);
                esL.SetActive(false);
                esR.SetActive(false);
                enginestartL.enabled = false;
                enginestartR.enabled = false;
                throttlecol.enabled = true;
            }

            // This is checked every step: once the right engine dips below 0.9, these systems are
            // cut and the throttle snaps back to zero rotation.
            if (engineloopR.volume < 0.9f)
            {
                radar.enabled = false;
                pod.enabled = false;
                RR.enabled = false;
                throttlecol.enabled = false;

                throttle.transform.localEulerAngles = new Vector3(
                    0f,
                    0f,
                    0f
                    );
            }


            // While the left engine is below 0.9, the aperture flags of the nose kneel and wing
            // fold flippers are set and the screen is blanked, on every step.
            if (engineloopL.volume < 0.9f)
            {
                nosekneel.m_isLargeAperture = true;
                wingfold.m_isLargeAperture = true;
                screen.SetActive(false);
            }
        }
    }
}
