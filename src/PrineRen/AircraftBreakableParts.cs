/*
 * Helper behaviours for a player-flown aircraft, with a physics body, tail joint, landing gear and
 * an engine switch. realthrottle and tailbreak both read the engine switch's local x angle, and
 * treat anything above 45 degrees as "engine on". Both also poll objects tagged "Player" by name
 * every physics step, as a way for separate objects to reach them. realthrottle ties a held VR
 * hand to the cockpit throttle and sets weapon flags from its angles. tailbreak turns a strong
 * tail-joint force or a named signal object into a timed crash with debris. The smaller classes
 * stun nearby sosigs, delay a mass change, lock hand scale and set global layer collisions.
 */
using System;
using UnityEngine;
using FistVR;


namespace PrineRen
{
    /// <summary>
    /// Moves the cockpit throttle from the hand that holds throttleobj. Update moves a spawned copy
    /// along with the hand. FixedUpdate reads the hand's travel and the touchpad, and writes the
    /// resulting angles to PthrottleObj and throttle. It then maps those angles to the Rocket,
    /// Cannon and Flare flags.
    /// </summary>
    public class realthrottle : MonoBehaviour
    {
        /// <summary>
        /// Latches the first physics step with the engine on, so the idle angle is applied once. It
        /// is cleared whenever the switch drops below 45 degrees.
        /// </summary>
        public bool startup = false;
        public FVRObject objThrottle;
        public string ThrottleName;
        public GameObject engineswitch;
        public GameObject throttle;
        public FVRInteractiveObject throttleobj;
        /// <summary>
        /// Holds the hand that held the throttle. It is kept after release until FixedUpdate has
        /// restored the hand's parent.
        /// </summary>
        FVRViveHand left;
        GameObject leftHand = null;
        /// <summary>
        /// Throttle travel, clamped to 0.03–0.25 while held and multiplied by 200 for the z angle.
        /// So 0.03 gives 6 degrees and 0.25 gives 50 degrees.
        /// </summary>
        float throttlemove;
        GameObject player;
        /// <summary>
        /// The held hand is reparented under this transform, so the hand's local z is the throttle
        /// travel.
        /// </summary>
        public GameObject throttlespace;
        /// <summary>
        /// Angle source used only when no PthrottleObj exists.
        /// </summary>
        public GameObject CthrottleObj;
        /// <summary>
        /// Re-found every physics step among "Player"-tagged objects named ThrottleName. While it
        /// is non-null, its angles drive the throttle and the flags.
        /// </summary>
        public GameObject PthrottleObj;
        public GameObject TrackedThrottle;
        public bool SpawnedThrottle;
        /// <summary>
        /// Detents set these flags as follows. x near 25 clears Rocket and sets Cannon, and x near
        /// 50 does the reverse. x near 0 sets both. y near 45 clears Flare, and y near 0 sets it.
        /// </summary>
        public AR15HandleSightFlipper Rocket;
        public AR15HandleSightFlipper Cannon;
        public AR15HandleSightFlipper Flare;

        private void Update()
        {
            if (this.throttleobj.m_isHeld == true)
            {
                // A copy is spawned only while no PthrottleObj exists, and at most one per grab.
                if (SpawnedThrottle == false && PthrottleObj == null)
                {
                    TrackedThrottle = UnityEngine.Object.Instantiate<GameObject>(this.objThrottle.GetGameObject(), this.throttleobj.m_hand.gameObject.transform.position,
                    Quaternion.identity);
                    SpawnedThrottle = true;

                }
                if (TrackedThrottle != null)
                {
                    TrackedThrottle.transform.position = this.throttleobj.m_hand.gameObject.transform.position;
                }

            }
            if (this.throttleobj.m_isHeld == false)
            {
                if (SpawnedThrottle == true)
                {
                    if (TrackedThrottle != null)
                    {
                        UnityEngine.Object.Destroy(this.TrackedThrottle);
                        SpawnedThrottle = false;
                    }
                }
            }
        }
        void FixedUpdate()
        {
            // If several tagged objects share ThrottleName, the last one found wins. A match that
            // has since been destroyed compares equal to null under Unity's rules, so the
            // CthrottleObj path takes over.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
            foreach (var go in gos)
            {
                if (go.name == ThrottleName)
                {
                    this.PthrottleObj = go;
                }
            }


            // Below 45 degrees the engine counts as off, and the throttle is zeroed every step. An
            // angle of exactly 45 falls in neither branch, so that step changes nothing.
            if (engineswitch.transform.localEulerAngles.x < 45)
            {
                startup = false;

                throttlemove = 0;
                if (PthrottleObj != null)
                {
                    PthrottleObj.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                throttle.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if (engineswitch.transform.localEulerAngles.x > 45)
            {
                if (startup == false)
                {
                    // Idle travel of 0.03, which is 6 degrees after the ×200 mapping.
                    throttlemove = 0.03f;
                    if (PthrottleObj != null)
                    {
                        PthrottleObj.transform.eulerAngles = new Vector3(0, 0, 6);
                    }
                    throttle.transform.localEulerAngles = new Vector3(0, 0, 6);
                    startup = true;
                }
                if (throttleobj.m_isHeld)
                {
                    left = throttleobj.m_hand;
                    leftHand = left.gameObject;
                    if (left != null || leftHand != null)
                    {
                        // The rig object is saved so that release can give the hand back to it.
                        player = left.MovementManager.gameObject;
                        leftHand.transform.parent = throttlespace.transform;
                    }

                    // Worked example: a hand at local z 0.10 gives 20 degrees, while z 0.40 clamps
                    // to 0.25 and gives 50 degrees.
                    throttlemove = leftHand.transform.localPosition.z;

                    if (throttlemove > 0.25f)
                    {
                        throttlemove = 0.25f;
                    }
                    if (throttlemove < 0.03f)
                    {
                        throttlemove = 0.03f;
                    }

                    if (PthrottleObj != null)
                    {
                        // z is written first. The touchpad checks below overwrite x and y but keep
                        // the same z.
                        PthrottleObj.transform.eulerAngles = new Vector3(PthrottleObj.transform.eulerAngles.x, PthrottleObj.transform.eulerAngles.y,
                        throttlemove * 200);

                        // Touchpad up (y above 0.75) sets x to 25, the middle band sets 0, and
                        // down (y below -0.75) sets 50. Right (x above 0.75) sets y to 45, and
                        // anything else sets 0.
                        if (throttleobj.m_hand.Input.TouchpadAxes.y > .75f)
                        {
                            PthrottleObj.transform.eulerAngles = new Vector3(25, PthrottleObj.transform.eulerAngles.y,
                            throttlemove * 200);
                        }
                        if (throttleobj.m_hand.Input.TouchpadAxes.y <= .75f && throttleobj.m_hand.Input.TouchpadAxes.y >= -.75f)
                        {
                            PthrottleObj.transform.eulerAngles = new Vector3(0, PthrottleObj.transform.eulerAngles.y,
                            throttlemove * 200);
                        }
                        if (throttleobj.m_hand.Input.TouchpadAxes.y < -.75f)
                        {
                            PthrottleObj.transform.eulerAngles = new Vector3(50, PthrottleObj.transform.eulerAngles.y,
                            throttlemove * 200);
                        }
                        if (throttleobj.m_hand.Input.TouchpadAxes.x > .75f)
                        {
                            PthrottleObj.transform.eulerAngles = new Vector3(PthrottleObj.transform.eulerAngles.x, 45,
                            throttlemove * 200);
                        }
                        if (throttleobj.m_hand.Input.TouchpadAxes.x <= .75f)
                        {
                            PthrottleObj.transform.eulerAngles = new Vector3(PthrottleObj.transform.eulerAngles.x, 0,
                            throttlemove * 200);
                        }
                    }
                }
                // Angles read back through a rotation are not exact, so each detent is matched
                // within a degree.
                if (PthrottleObj != null)
                {
                    throttle.transform.localEulerAngles = new Vector3(0, 0, PthrottleObj.transform.eulerAngles.z);
                    // Angles away from every detent leave the flags as they were.
                    if (Mathf.Abs(Mathf.DeltaAngle(PthrottleObj.transform.eulerAngles.x, 25)) < 1)
                    {
                        Rocket.m_isLargeAperture = false;
                        Cannon.m_isLargeAperture = true;
                    }
                    if (Mathf.Abs(Mathf.DeltaAngle(PthrottleObj.transform.eulerAngles.x, 50)) < 1)
                    {
                        Rocket.m_isLargeAperture = true;
                        Cannon.m_isLargeAperture = false;
                    }
                    if (Mathf.Abs(Mathf.DeltaAngle(PthrottleObj.transform.eulerAngles.x, 0)) < 1)
                    {
                        Rocket.m_isLargeAperture = true;
                        Cannon.m_isLargeAperture = true;
                    }
                    if (Mathf.Abs(Mathf.DeltaAngle(PthrottleObj.transform.eulerAngles.y, 45)) < 1)
                    {
                        Flare.m_isLargeAperture = false;
                    }
                    if (Mathf.Abs(Mathf.DeltaAngle(PthrottleObj.transform.eulerAngles.y, 0)) < 1)
                    {
                        Flare.m_isLargeAperture = true;
                    }
                }
                // Same mapping as above, read from CthrottleObj. With neither object, all three
                // flags are set true, the same result as x 0 and y 0.
                if (PthrottleObj == null)
                {
                    if (CthrottleObj != null)
                    {
                        throttle.transform.localEulerAngles = new Vector3(0, 0, CthrottleObj.transform.eulerAngles.z);
                        if (Mathf.Abs(Mathf.DeltaAngle(CthrottleObj.transform.eulerAngles.x, 25)) < 1)
                        {
                            Rocket.m_isLargeAperture = false;
                            Cannon.m_isLargeAperture = true;
                        }
                        if (Mathf.Abs(Mathf.DeltaAngle(CthrottleObj.transform.eulerAngles.x, 50)) < 1)
                        {
                            Rocket.m_isLargeAperture = true;
                            Cannon.m_isLargeAperture = false;
                        }
                        if (Mathf.Abs(Mathf.DeltaAngle(CthrottleObj.transform.eulerAngles.x, 0)) < 1)
                        {
                            Rocket.m_isLargeAperture = true;
                            Cannon.m_isLargeAperture = true;
                        }
                        if (Mathf.Abs(Mathf.DeltaAngle(CthrottleObj.transform.eulerAngles.y, 45)) < 1)
                        {
                            Flare.m_isLargeAperture = false;
                        }
                        if (Mathf.Abs(Mathf.DeltaAngle(CthrottleObj.transform.eulerAngles.y, 0)) < 1)
                        {
                            Flare.m_isLargeAperture = true;
                        }
                    }
                    if (CthrottleObj == null)
                    {
                        Rocket.m_isLargeAperture = true;
                        Cannon.m_isLargeAperture = true;
                        Flare.m_isLargeAperture = true;
                    }
                }
            }
            // The release runs with the engine on or off, so a throttle let go after shutdown
            // still hands the hand back to the rig.
            if (throttleobj.m_isHeld == false)
            {
                // Restores the hand's parent to the rig, then clears the references so this runs
                // once per release.
                if (leftHand != null || left != null)
                {
                    leftHand.transform.parent = player.transform;

                    leftHand = null;
                    left = null;
                    player = null;
                }
            }
        }
    }

    /// <summary>
    /// Crashes the aircraft once the engine has run. The crash starts when the tail joint's force
    /// on any axis reaches breakforce, or when a "Player"-tagged object named tbname appears. While
    /// crashed, the joint is freed and the body is spun. Once timec passes timed, debris copies
    /// appear and the tail is hidden. Once it passes timedes, crashed clears.
    /// </summary>
    public class tailbreak : MonoBehaviour
    {
        public string tbname;
        /// <summary>
        /// Crash clock that advances at a tenth of real time. For example, a timed of 0.5 is
        /// reached after about 5 seconds of crash.
        /// </summary>
        public float timec = 0;
        public float timed = 0;
        /// <summary>
        /// Ends the crash. timec is clamped to this value rather than reset.
        /// </summary>
        public float timedes = 0;
        public FVRObject gearF;
        public FVRObject gearL;
        public FVRObject gearR;
        public GameObject gearFpos;
        public GameObject gearLpos;
        public GameObject gearRpos;
        public FVRObject tailGeo;
        public Transform tailpos;
        public GameObject tail;
        public GameObject audio;
        public GameObject wires;
        public GameObject engineswitch;
        public ConfigurableJoint joint;
        public float breakforce;
        public Rigidbody heli;

        public bool crashed = false;
        public bool readytocrash = false;

        /// <summary>
        /// While crashed with the engine on, these are written directly as the angular velocity
        /// every step (x = foreVel, y = spinVel, z = sideVel).
        /// </summary>
        public float spinVel;
        public float foreVel;
        public float sideVel;

        public FVRObject TBSignal;

        public bool jointbroke = false;
        /// <summary>
        /// FSPINY grows by this much per second. For example, at 5000 it reaches 2500 after 0.5
        /// seconds of crash, and it is applied as relative torque.
        /// </summary>
        public float SPINmul = 5000;
        public float FSPINY = 0;
        public float FSPINX = 0;
        public float FSPINZ = 0;
        void Start()
        {
            jointbroke = false;
        }
        void FixedUpdate()
        {
            // A matching object is destroyed on sight, so each one triggers the crash only once.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Player");
            foreach (var go in gos)
            {
                if (go.name == tbname)
                {
                    this.crashed = true;
                    Destroy(go);
                }
            }

            // Latches once the engine switch passes 45 degrees and is not cleared here, so the
            // tail can still break after shutdown.
            if (engineswitch.transform.localEulerAngles.x > 45)
            {
                readytocrash = true;
            }

            // A force along either direction of an axis counts.
            if (tail != null && joint != null && readytocrash && Mathf.Abs(joint.currentForce.x) >= breakforce
            || tail != null && joint != null && readytocrash && Mathf.Abs(joint.currentForce.y) >= breakforce
            || tail != null && joint != null && readytocrash && Mathf.Abs(joint.currentForce.z) >= breakforce)
            {
                // Ensures only one TBSignal is spawned per crash.
                if (!crashed)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.TBSignal.GetGameObject(), base.gameObject.transform.position,
                    base.gameObject.transform.rotation);
                    crashed = true;
                }
            }
            if (crashed)
            {
                timec += 0.1f * Time.deltaTime;
                wires.SetActive(false);
                audio.SetActive(true);
                joint.angularXMotion = ConfigurableJointMotion.Free;
                joint.angularYMotion = ConfigurableJointMotion.Free;
                joint.angularZMotion = ConfigurableJointMotion.Free;


                if (engineswitch.transform.localEulerAngles.x > 45)
                {
                    FSPINY += (SPINmul) * Time.deltaTime;
                    heli.AddRelativeTorque(new Vector3(FSPINX, FSPINY, FSPINZ), ForceMode.Force);

                    heli.angularVelocity = new Vector3(foreVel, spinVel, sideVel);
                }

                // tailpos follows the tail's rotation, so the tail debris spawns in the tail's
                // current pose.
                tailpos.transform.localEulerAngles = tail.transform.localEulerAngles;
            }
            else if (tail == null || joint == null || !crashed || !readytocrash)
            {
                // This is reached only when not crashed, where !crashed alone makes the condition
                // true. So a step that is not crashed always stops here.
                return;
            }
            // jointbroke latches, so debris spawns once per component. Each piece is also skipped
            // if an object with its clone name already exists in the scene.
            if (timec > timed && !jointbroke)
            {
                // A breakForce of 0 lets Unity break the joint under any load.
                joint.breakForce = 0;
                if (GameObject.Find("Gear FGeo(Clone)") == null)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.gearF.GetGameObject(), this.gearFpos.transform.position,
                    this.gearFpos.transform.rotation);
                }
                if (GameObject.Find("TailGeo(Clone)") == null)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.tailGeo.GetGameObject(), this.tailpos.transform.position,
                    this.tailpos.transform.rotation);
                }
                if (GameObject.Find("G LGeo(Clone)") == null)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.gearL.GetGameObject(), this.gearLpos.transform.position,
                    this.gearLpos.transform.rotation);
                }
                if (GameObject.Find("G RGeo(Clone)") == null)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.gearR.GetGameObject(), this.gearRpos.transform.position,
                    this.gearRpos.transform.rotation);
                }
                tail.SetActive(false);
                jointbroke = true;
            }
            // Because timec is clamped rather than reset, a later crash passes timedes on its
            // first step and clears at once.
            if (timec > timedes)
            {
                timec = timedes;
                crashed = false;
            }
        }

    }

    /// <summary>
    /// When Unity breaks this object's joint and calls OnJointBreak, spawns the tail and three gear
    /// copies at their markers and hides the tail. There is no existence check, so each break
    /// spawns a full set.
    /// </summary>
    public class tailjointbreak : MonoBehaviour
    {
        public GameObject gearF;
        public GameObject gearL;
        public GameObject gearR;
        public GameObject gearFpos;
        public GameObject gearLpos;
        public GameObject gearRpos;
        public GameObject tailGeo;
        public Transform tailpos;
        public GameObject tail;

        void OnJointBreak(float breakForce)
        {
            Instantiate(tailGeo, tailpos.transform.position, tailpos.transform.rotation);
            Instantiate(gearF, gearFpos.transform.position, gearFpos.transform.rotation);
            Instantiate(gearL, gearLpos.transform.position, gearLpos.transform.rotation);
            Instantiate(gearR, gearRpos.transform.position, gearRpos.transform.rotation);
            tail.SetActive(false);
        }
    }

    /// <summary>
    /// Both layer pairs are ignored globally by the physics engine, for all objects. The setting
    /// persists after this component is gone.
    /// </summary>
    public class wheelcollide : MonoBehaviour
    {
        void Start()
        {
            Physics.IgnoreLayerCollision(0, 18);
            Physics.IgnoreLayerCollision(20, 31);
        }
    }


    /// <summary>
    /// The flags gate everything here. When pylon's flag is false and LT.lv1 is true, taildoor is
    /// forced true and PPKit shows while PPdetect's x is below 10. The trigger sphere then grows
    /// toward radius 50 while power's flag is false, and shrinks otherwise. Sosigs inside the
    /// sphere are disabled while power's flag is false.
    /// </summary>
    public class MI8PP : MonoBehaviour
    {
        public AR15HandleSightFlipper taildoor;
        public AR15HandleSightFlipper pylon;
        public GameObject PPdetect;
        public AR15HandleSightFlipper power;
        public GameObject PPKit;
        public LiveryToggle LT;
        public SphereCollider col;

        /// <summary>
        /// Runs every physics step for each collider inside, so the stun, knockout and blindness
        /// are renewed continuously. Dead sosigs are skipped.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (power.m_isLargeAperture == false)
            {
                if (other.gameObject.GetComponent<SosigLink>() != null)
                {
                    if (other.gameObject.GetComponent<SosigLink>().S != null)
                    {
                        if (other.gameObject.GetComponent<SosigLink>().S.BodyState != Sosig.SosigBodyState.Dead)
                        {
                            other.gameObject.GetComponent<SosigLink>().S.Stun(10);
                            other.gameObject.GetComponent<SosigLink>().S.KnockUnconscious(5);
                            other.gameObject.GetComponent<SosigLink>().S.Blind(10);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears unconsciousness on exit whatever the power flag is, so leaving the sphere ends
        /// the knockout early.
        /// </summary>
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.GetComponent<SosigLink>() != null)
            {
                if (other.gameObject.GetComponent<SosigLink>().S != null)
                {
                    if (other.gameObject.GetComponent<SosigLink>().S.BodyState != Sosig.SosigBodyState.Dead
                    && other.gameObject.GetComponent<SosigLink>().S.m_isUnconscious == true)
                    {
                        other.gameObject.GetComponent<SosigLink>().S.m_isUnconscious = false;
                        other.gameObject.GetComponent<SosigLink>().S.m_unconsciousTime = 0;
                    }
                }
            }
        }
        void FixedUpdate()
        {
            if (pylon.m_isLargeAperture == false && LT.lv1 == true)
            {
                if (PPdetect.transform.localEulerAngles.x < 10)
                {
                    PPKit.SetActive(true);
                }
                taildoor.m_isLargeAperture = true;

                if (power.m_isLargeAperture == false)
                {
                    // The Lerp factor is deltaTime×10. With a 0.02 s step that is 0.2, so a radius
                    // of 0.01 becomes about 10.0 after one step.
                    col.radius = Mathf.Lerp(col.radius, 50, Time.deltaTime * 10);
                }
                if (power.m_isLargeAperture == true)
                {
                    col.radius = Mathf.Lerp(col.radius, 0.01f, Time.deltaTime * 10);
                }

            }

            // This is the exact complement of the first condition, so exactly one of the two
            // blocks runs each step. It also forces power's flag back to true.
            if (pylon.m_isLargeAperture == true || LT.lv1 == false)
            {
                PPKit.SetActive(false);
                power.m_isLargeAperture = true;

                col.radius = Mathf.Lerp(col.radius, 0.01f, Time.deltaTime * 10);
            }
        }
    }

    public class AircraftBreakableParts : MonoBehaviour, IFVRDamageable
    {
        public float MinDamageRequired = 5000;
        public float MaxDamageRequired = 10000;
        private float _damageRequired;
        private float _damageReceived;
        void Start()
        {
            // Picks a float threshold between the two bounds, inclusive, once at Start.
            _damageRequired = UnityEngine.Random.Range(MinDamageRequired, MaxDamageRequired);
        }
        public void Damage(Damage dam)
        {
            // Only melee hits count, and only their blunt part.
            if (dam.Class == FistVR.Damage.DamageClass.Melee)
            {
                _damageReceived += dam.Dam_Blunt;
            }
        }
        void FixedUpdate()
        {

        }
    }
    /// <summary>
    /// Counts cd down and then applies masstarg to rb.
    /// </summary>
    public class ChangeMass : MonoBehaviour
    {
        public Rigidbody rb;
        public float masstarg;
        public float cd;
        void Start()
        {
            
        }
        void FixedUpdate()
        {
            // Worked example: cd 2 switches the mass after about 2 seconds. From then on cd stays
            // at 0, and the mass is rewritten every step, overwriting changes made elsewhere.
            if(cd > 0)
            {
                cd -= Time.deltaTime; 
            }
            else if(cd <= 0)
            {
                cd = 0;
                rb.mass = masstarg;
            }

        }
    }
    /// <summary>
    /// Resets both hands to unit local scale every physics step while a movement manager exists.
    /// </summary>
    public class ControllerScaleLock : MonoBehaviour
    {
        void FixedUpdate()
        {
            if(FistVR.GM.CurrentMovementManager != null)
            {
                FistVR.GM.CurrentMovementManager.LeftHand.gameObject.transform.localScale = new Vector3(1, 1, 1);
                FistVR.GM.CurrentMovementManager.RightHand.gameObject.transform.localScale = new Vector3(1, 1, 1);

            }
        }
    }
}
