/*
 * Turns cockpit controls into aircraft behaviour. Each MonoBehaviour reads the local angle or
 * position of a control object (a switch, lever, wheel or trigger) every frame and applies it to
 * joint limits, mount rotation, firing, brake force, hook or landing gear state. The missile runs
 * on a countdown clock: it thrusts by rigidbody force first, then steers its own transform toward
 * a target that it reads each frame from a radar component found by name. The seat parents the
 * player rig to the aircraft while a hand is recorded, and keeps a static hand-to-seat map so one
 * hand holds at most one seat. RemoveHand undoes what the seated frames changed.
 */
using System;
using System.Collections.Generic;
using FistVR;
using UnityEngine;

namespace PrineRen
{
    /// <summary>
    /// Sets the hinge's allowed range from the switch's pitch each frame. Above 45 degrees the
    /// hinge may swing from 0 to 44; below 45 it is held to the narrow band from -6 to -2. At
    /// exactly 45 neither branch runs, so the previous limits stay.
    /// </summary>
    public class RudderControlAndVortex : MonoBehaviour
    {
        public HingeJoint thr;
        public GameObject Switch;

        public void Start()
        {
            
        }
        private void Update()
        {
            // localEulerAngles reports angles from 0 to 360, so a switch tilted slightly below
            // zero reads near 360 and counts as above 45.
            if (Switch.transform.localEulerAngles.x > 45f)
            {
                // JointLimits is a struct, so a copy is edited and then assigned back; the
                // assignment is what applies the change to the joint.
                JointLimits limits = this.thr.limits;
                limits.min = 0f;
                limits.max = 44f;
                this.thr.limits = limits;
            }
            if (Switch.transform.localEulerAngles.x < 45f)
            {
                JointLimits limits = this.thr.limits;
                limits.min = -6f;
                limits.max = -2f;
                this.thr.limits = limits;
            }
        }
    }

    /// <summary>
    /// Aims a two-axis mount from how fast the player spins two wheel rigidbodies. The vertical
    /// mount pitches by wheel spin times speedV, between stops at 0 and 90 degrees, and the
    /// horizontal mount yaws by spin times speedH. Yaw input is only taken while the vertical
    /// mount is below 85 degrees; at 85 or above, the horizontal hinge spring is switched on instead.
    /// </summary>
    public class Cannonrotate : MonoBehaviour
    {
        public Rigidbody hWheel;
        public Rigidbody vWheel;
        public GameObject hMount;
        public GameObject vMount;
        public GameObject RotLock;
        public HingeJoint jointH;
        public HingeJoint jointV;
        public GameObject podTrigger;
        public float speedV = 0.1f;
        public float speedH = 0.1f;

        private void Start()
        {
            
        }
        private void Update()
        {
            // angularVelocity is in world space, so it is converted into each wheel's own frame to
            // read spin about the wheel's axis however the aircraft is turned.
            Vector3 vertical = vWheel.transform.InverseTransformVector(vWheel.angularVelocity);
            Vector3 horizontal = hWheel.transform.InverseTransformVector(hWheel.angularVelocity);

            // When the pod trigger's yaw is below 45 degrees the vertical hinge spring is on; at
            // 45 or more it is released.
            if (podTrigger.transform.localEulerAngles.y < 45f)
            {
                jointV.useSpring = true;
            }
            else if (podTrigger.transform.localEulerAngles.y >= 45f)
            {
                jointV.useSpring = false;
            }
            
            // This is a dead band: spin slower than 1 radian per second about x is ignored, so
            // small wobbles of the wheel do not move the mount.
            if (vertical.x >= 1f || vertical.x <= -1f)
            {
                // The pitch reads back in 0..360, so it is taken as a signed angle, stepped and
                // held between the stops at 0 and 90. For example, spin 3 with speedV 0.1 at 60
                // frames per second pitches the mount by 3 × 0.1 / 60 = 0.005 degrees this frame.
                float pitch = Mathf.DeltaAngle(0f, vMount.transform.localEulerAngles.x) + (vertical.x * speedV) * Time.deltaTime;
                vMount.transform.localEulerAngles = new Vector3(Mathf.Clamp(pitch, 0f, 90f), 0, 0);
            }
            
            if (vMount.transform.localEulerAngles.x >= 85f)
            {
                hMount.transform.Rotate(0, 0, 0);
                jointH.useSpring = true;

                if (Mathf.DeltaAngle(0f, hMount.transform.localEulerAngles.y) > 1)
                {
                    RotLock.SetActive(false);
                }
                else if(Mathf.DeltaAngle(0f, hMount.transform.localEulerAngles.y) < -1)
                {
                    RotLock.SetActive(false);
                }
                else
                {
                    RotLock.SetActive(true);
                }
            }

            // Below 85 degrees the horizontal spring and RotLock are off, and wheel spin about its
            // local z axis, past the same dead band of 1, yaws the mount.
            if (vMount.transform.localEulerAngles.x < 85f)
            {
                jointH.useSpring = false;
                RotLock.SetActive(false);
                if (horizontal.z >= 1 || horizontal.z <= -1)
                {
                    hMount.transform.Rotate(new Vector3(0, (horizontal.z * speedH) * Time.deltaTime, 0));
                } 
            }
        }
    }

    /// <summary>
    /// Calls Fire each frame while the trigger object sits at local z of 0.1 or more. No previous
    /// state is kept, so holding the trigger calls Fire once per frame.
    /// </summary>
    public class FireRope : MonoBehaviour
    {
        public ClosedBoltWeapon gun;
        public GameObject trigger;

        private void Start()
        {
            
        }
        private void Update()
        {
            if (trigger.transform.localPosition.z >= 0.1f)
            {
                gun.Fire();
            }
        }
    }

    public class AIM54Missile : MonoBehaviour
    {
        public AIM54guide2 guide;
        public SosigLink link;
        public GameObject enemy;
        public Rigidbody rocket;
        public GameObject roc;
        public GameObject explosion;
        public GameObject explode;
        public GameObject mark;
        public GameObject ownmark;
        public GameObject subrocket;
        public GameObject mainrocket;
        /// <summary>
        /// Flight clock in seconds, falling by Time.deltaTime each frame. Above 25 the missile gets
        /// impulses, below 24 it steers, and below 5 it swaps rocket visuals and, while a mark
        /// exists, detonates.
        /// </summary>
        public float countdown = 27f;
        /// <summary>
        /// Speed in units per second, used only while the missile steers by moving its transform.
        /// It grows by acc per second once the nose is on target.
        /// </summary>
        public float m_speed = 10.0f;
        public float acc = 25f;
        /// <summary>
        /// The turn rate in degrees per second while steering; see the angle step below.
        /// </summary>
        public float m_rotspeed = 25f;

        private void Start()
        {
            // The sub rocket is shown first; it swaps with the main rocket once countdown reaches
            // 5.
            subrocket.SetActive(true);
            mainrocket.SetActive(false);
        }
        private void Update()
        {
            // Both lookups run by name every frame, so the target follows the radar.
            // GameObject.Find returns only active objects, so mark is null whenever no active
            // object with that name exists.
            mark = GameObject.Find("AIM54Mark");
            
            // With no active radar in the scene the guide is null and the last target is kept.
            GameObject radar = GameObject.Find("F14DRadar");
            guide = radar != null ? radar.GetComponent<AIM54guide2>() : null;
                
            // link and enemy are overwritten only when the radar has a value, so the last target
            // is kept when the radar's fields are null.
            if (guide != null)
            {
                if (guide.sosigLink != null)
                {
                    link = guide.sosigLink;
                }

                if (guide.enemy1 != null)
                {
                    enemy = guide.enemy1;
                }
            }

            // Launch phase, from 27 down to 25: a forward impulse of 100 is added every frame and
            // ownmark stays hidden. At exactly 25 neither this block nor the next one runs.
            if (countdown > 25f)
            {
                this.rocket.AddRelativeForce(new Vector3(0, 0, 100), ForceMode.Impulse);
                ownmark.SetActive(false);
            }

            if (countdown < 25f && mark == null)
            {
                this.rocket.AddRelativeForce(new Vector3(0, 0, 200), ForceMode.Force);
                ownmark.SetActive(false);
            }

            // Steers at the sosig link only when no enemy is set; the block after this gives enemy
            // priority.
            if (countdown < 24f && link != null && enemy == null)
            {
                Vector3 dir = (link.transform.position - transform.position).normalized;
                // Dividing the angle by m_rotspeed makes the Slerp fraction Time.deltaTime /
                // _angle turn the nose by m_rotspeed degrees per second. For example, a target 50
                // degrees off with m_rotspeed 25 gives _angle 2; at 60 frames per second t is
                // about 0.0083, a 0.42 degree turn.
                float _angle = Vector3.Angle(transform.forward, dir) / m_rotspeed;
                // Vector3.Angle is never negative, so this tests for more than 0.01 × m_rotspeed
                // degrees, which is 0.25 degrees by default. Within that, the nose snaps onto the
                // target line and speed starts to build.
                if (_angle > 0.01f || _angle < -0.01f)
                {
                    transform.forward = Vector3.Slerp(transform.forward, dir, Time.deltaTime / _angle).normalized;
                    
                }
                else
                {
                    m_speed += acc * Time.deltaTime;
                    transform.forward = Vector3.Slerp(transform.forward, dir, 1).normalized;
                    
                }
                // The transform is moved directly, so this travel adds to whatever velocity the
                // rigidbody already has.
                transform.position += transform.forward * m_speed * Time.deltaTime;
            }

            if (countdown < 24f && enemy != null)
            {
                Vector3 dir = (enemy.transform.position - transform.position).normalized;
                float _angle = Vector3.Angle(transform.forward, dir) / m_rotspeed;
                if (_angle > 0.01f || _angle < -0.01f)
                {
                    transform.forward = Vector3.Slerp(transform.forward, dir, Time.deltaTime / _angle).normalized;
                    
                }
                else
                {
                    m_speed += acc * Time.deltaTime;
                    transform.forward = Vector3.Slerp(transform.forward, dir, 1).normalized;
                    
                }
                transform.position += transform.forward * m_speed * Time.deltaTime;
            }

            // With no target and no marks at all, the missile just keeps thrusting straight.
            if (countdown < 24f && link == null && mark == null && !ownmark.activeInHierarchy && enemy == null)
            {
                    this.rocket.AddRelativeForce(new Vector3(0, 0, 200), ForceMode.Force);
            }

            // Once a mark object exists, the missile homes on its own ownmark object with the same
            // turn rule, instead of on the target.
            if (countdown < 25f && mark != null)
            {
                if (ownmark.activeInHierarchy)
                {
                    Vector3 dir = (ownmark.transform.position - transform.position).normalized;
                    float _angle = Vector3.Angle(transform.forward, dir) / m_rotspeed;
                    if (_angle > 0.01f || _angle < -0.01f)
                    {
                        transform.forward = Vector3.Slerp(transform.forward, dir, Time.deltaTime / _angle).normalized;

                    }
                    else
                    {
                        m_speed += acc * Time.deltaTime;
                        transform.forward = Vector3.Slerp(transform.forward, dir, 1).normalized;

                    }
                    transform.position += transform.forward * m_speed * Time.deltaTime;
                }

                // While the mark is active, ownmark is shown and placed on the target. Enemy's
                // position is assigned last, so ownmark moves only when enemy is set, and it ends
                // up on the enemy.
                if (mark.activeInHierarchy)
                {
                    ownmark.SetActive(true);

                    if (link != null && enemy != null)
                    {
                        ownmark.transform.position = link.transform.position;
                    }

                    if (enemy != null)
                    {
                        ownmark.transform.position = enemy.transform.position;
                    }
                    Destroy(roc);
                }

                // When neither mark is shown, the missile flies straight on thrust.
                if (!mark.activeInHierarchy && !ownmark.activeInHierarchy)
                {
                    this.rocket.AddRelativeForce(new Vector3(0, 0, 200), ForceMode.Force);
                }
            }

            // Detonation checks run only while a mark exists. The missile explodes within 2.5
            // units of the target or once countdown falls under 5.
            if (mark != null)
            {
                if (countdown <= 0f)
                {
                    countdown = 0f;
                }

                // As in steering, the enemy takes priority, so only one of the two blocks can
                // detonate the missile.
                if (link != null && enemy == null)
                {
                    if (Vector3.Distance(transform.position, link.gameObject.transform.position) < 2.5f || countdown < 5f)
                    {
                        Instantiate(explode, transform.position, transform.rotation);
                        Instantiate(explosion, transform.position, transform.rotation);
                        Destroy(gameObject);
                    }
                }
                

                if(enemy != null)
                {
                    if (Vector3.Distance(transform.position, enemy.gameObject.transform.position) < 2.5f || countdown < 5f)
                    {
                        Instantiate(explode, transform.position, transform.rotation);
                        Instantiate(explosion, transform.position, transform.rotation);
                        Destroy(gameObject);
                    }
                }
            }
            // Every threshold above is compared before this frame's decrement.
            countdown -= 1f * Time.deltaTime;

            if (countdown <= 5f)
            {
                subrocket.SetActive(false);
                mainrocket.SetActive(true);
            }
        }
        /// <summary>
        /// Any collision detonates, whatever the countdown, spawning both effect prefabs at the
        /// missile's pose before destroying it.
        /// </summary>
        public void OnCollisionEnter(Collision collision)
        {
            Instantiate(explode, transform.position, transform.rotation);
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Runs in FixedUpdate, so drag, brake and gear values are set before each physics step.
    /// </summary>
    public class AirBrake : MonoBehaviour
    {
        public Rigidbody rb;
        public GameObject hook;
        public GameObject airbrake;
        public GameObject gearlever;
        public Collider HookTrig;
		public GLandingGear WL;
		public GLandingGear WR;
		public GLandingGear WM;
		public GameObject handbrake;
        public GameObject gearpost;
		public FVRInteractiveObject throttle;

		private void Start()
        {
        }
        private void FixedUpdate()
        {
            // Drag grows linearly with airbrake pitch: at 60 degrees it is 0.00075 × 60 = 0.045.
            rb.drag = (0.00075f * airbrake.transform.localEulerAngles.x);

			// With the throttle held, the brakes release (residual force 0) only when the touchpad
			// is not pushed below -0.5 and the handbrake is above 45 degrees. Either input
			// otherwise applies 5000 to the left and right wheels. WM is never braked.
			if (throttle.IsHeld)
			{
				if ((throttle.m_hand.Input.TouchpadAxes.y > -0.5f) && handbrake.transform.localEulerAngles.x > 45f)
                { 
					WL.brakeResidualForce = 0;
					WR.brakeResidualForce = 0;
				}
				else if ((throttle.m_hand.Input.TouchpadAxes.y <= -0.5f) || handbrake.transform.localEulerAngles.x <= 45f)
				{
					WL.brakeResidualForce = 5000f;
					WR.brakeResidualForce = 5000f;
				}
			}
			else if (!throttle.IsHeld)
            {
                
				// Without the throttle held, the handbrake angle alone decides, with the same 45
				// degree split.
				if (handbrake.transform.localEulerAngles.x > 45f)
				{
					WL.brakeResidualForce = 0;
					WR.brakeResidualForce = 0;
				}
				else if(handbrake.transform.localEulerAngles.x <= 45f)
				{
					WL.brakeResidualForce = 5000f;
					WR.brakeResidualForce = 5000f;
				}
			}

            // The hook trigger collider is enabled only when the hook is lowered 25 degrees or
            // more.
            if (hook.transform.localEulerAngles.x < 25f)
            {
				HookTrig.enabled = false;
			}    
            
            if (hook.transform.localEulerAngles.x >= 25f)
            {
				HookTrig.enabled = true;
			}

            // A gear post yaw above 40 degrees disables all three GLandingGear components and
            // resets their visible suspension to its local origin. Below 40 re-enables them. At
            // exactly 40 the previous state stays.
            if (gearpost.transform.localEulerAngles.y > 40f)
            {
				WL.enabled = false;
				WR.enabled = false;
				WM.enabled = false;

				WL.visibleWheelSuspension.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				WR.visibleWheelSuspension.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				WM.visibleWheelSuspension.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			}

            else if (gearpost.transform.localEulerAngles.y < 40f)
            {
				WL.enabled = true;
				WR.enabled = true;
				WM.enabled = true;
			}
		}
    }
	/// <summary>
	/// Seats the player through SimpleInteraction. The first press saves the gravity mode, turns
	/// gravity off and teleports the player to SitPos. A second press by the same hand restores
	/// gravity and, if EjectPos is set, moves the rig there. While seated, Update parents the rig,
	/// pins it to SitPos and hides the torso; RemoveHand reverses this.
	/// </summary>
	public class AircraftSeat : FVRInteractiveObject
	{
		public FVRViveHand hand;
		public GameObject SitPos;
		public GameObject EjectPos;
		/// <summary>
		/// Set while seated, so RemoveHand knows to restore the torso and level the rig.
		/// </summary>
		public bool isplayerrotated = false;
		public bool is_inseat = false;
		public Transform _setPos;
		private FVRMovementManager _playerMovement;
		/// <summary>
		/// Gravity mode saved on entry. stored keeps a later entry from overwriting it with None.
		/// </summary>
		private SimulationOptions.GravityMode StoredGravityMode1;
		public bool stored = false;
		public GameObject ejectblock;
		public Transform parent;
		public int prevslottype;
		public bool DeleteSlots = false;
		[NonSerialized]
		private FVRQuickBeltSlot[] slots;
		/// <summary>
		/// True while quickbelt items are visible. With DeleteSlots, it goes false when they are
		/// hidden on sitting and true again when RemoveHand shows them.
		/// </summary>
		public bool spawned = true;
		public bool ShouldP = true;
		public bool QuickEject;
		/// <summary>
		/// Quick-eject hold timer in seconds. Eject input must be held over ground, with the
		/// raycast hitting, for this long. Release or a raycast miss resets it to 0.5.
		/// </summary>
		public float qecd = 0.5f;
		public LayerMask lm;
        public bool ControlSeatCol;
        public FVRObject SeatSignal;
        public string SeatName;
        public Collider col;
		public GameObject TrackedSignalObj;
        public bool Spawned;
        public GameObject SeatSignalObj;

		/// <summary>
		/// Static, so it spans every seat. Each hand maps to at most one seat, and entering a new
		/// seat first evicts the hand from its old one, which keeps Add from meeting a duplicate
		/// key.
		/// </summary>
		public static Dictionary<FVRViveHand, AircraftSeat> currentSeat = new Dictionary<FVRViveHand, AircraftSeat>();

		public override void SimpleInteraction(FVRViveHand hand)
		{
			base.SimpleInteraction(hand);
			// The right hand is folded onto the other hand, so the key stored in currentSeat and
			// in this.hand is always the left hand, whichever hand pressed.
			if (hand.IsThisTheRightHand)
			{
				hand = hand.OtherHand;
			}
			// A null hand means the seat is empty. Otherwise only a press that resolves to the
			// same hand gets the player out.
			if (this.hand == null)
			{
				if (currentSeat.ContainsKey(hand))
				{
					// The old seat lets the player out as a second press would, so it stops
					// counting as occupied and its saved gravity is spent.
					AircraftSeat old = currentSeat[hand];
					old.RemoveHand();
					old.is_inseat = false;
					old.stored = false;
				}
				currentSeat.Add(hand, this);
				if (!stored)
				{
					StoredGravityMode1 = GM.Options.SimulationOptions.PlayerGravityMode;
					stored = true;
				}
				GM.Options.SimulationOptions.PlayerGravityMode = SimulationOptions.GravityMode.None;
				this.hand = hand;
				hand.MovementManager.TeleportToPoint(SitPos.transform.position, false, SitPos.transform.localEulerAngles);
			}
			else if (hand == this.hand)
			{
				RemoveHand();
				if (stored)
				{
					GM.Options.SimulationOptions.PlayerGravityMode = StoredGravityMode1;
					stored = false;
				}
				is_inseat = false;
				if (EjectPos != null)
				{
					hand.MovementManager.transform.position = EjectPos.transform.position;
				}
			}
		}
		/// <summary>
		/// The movement manager is cached once here; PlayerForwardFollowSet and RemoveHand rotate
		/// this cached rig.
		/// </summary>
		public void Awake()
		{
			_playerMovement = FindObjectOfType<FVRMovementManager>();
		}

        /// <summary>
        /// Each physics step scans PlayerHand-tagged objects for one named SeatName.
        /// TrackedSignalObj is replaced only on a match and never cleared here, and SeatSignalObj
        /// copies it when it is not null.
        /// </summary>
        private void FixedUpdate()
        {
            if (ControlSeatCol == true)
            {
                GameObject[] objects = GameObject.FindGameObjectsWithTag("PlayerHand");

                foreach (GameObject obj in objects)
                {

                    if (obj.name == SeatName)
                    {
                        TrackedSignalObj = obj;
                    }
                }

                if (TrackedSignalObj != null)
                {
                    SeatSignalObj = TrackedSignalObj;
                }
            }
        }

        public void Update()
        {

            if (ControlSeatCol == true)
            {
                if (is_inseat == true)
                {

                    // One signal object is spawned at SitPos per stay in the seat; Spawned
                    // prevents a respawn while that object is alive.
                    if (Spawned == false && TrackedSignalObj == null)
                    {
                        TrackedSignalObj = Instantiate(SeatSignal.GetGameObject(), SitPos.gameObject.transform.position, SitPos.gameObject.transform.rotation);
                        Spawned = true;
                    }

                }

                // On leaving, the spawned signal is destroyed and Spawned is reset, so the next
                // stay can spawn one again.
                if (is_inseat == false)
                {
                    if (Spawned == true)
                    {
                        if (TrackedSignalObj != null)
                        {
                            Destroy(TrackedSignalObj);
                            Spawned = false;
                        }
                    }
                }

                // With ControlSeatCol set, the seat collider is on only while a signal object is
                // tracked.
                if (SeatSignalObj != null)
                {
                    col.enabled = true;
                }

                if (SeatSignalObj == null)
                {
                    col.enabled = false;
                }
            }

            // These seated steps run every Update while a hand is recorded.
            if (hand != null)
			{
				if(GM.CurrentMovementManager != null && ShouldP)
				{
					// Parenting the rig and both hands to parent makes the player move with the
					// aircraft; ShouldP switches this off.
					GM.CurrentMovementManager.gameObject.transform.SetParent(parent.transform);
					GM.CurrentMovementManager.Hands[0].gameObject.transform.SetParent(parent.transform);
					GM.CurrentMovementManager.Hands[1].gameObject.transform.SetParent(parent.transform);
				}	

				if(GM.CurrentPlayerBody != null)
				{
					if(GM.CurrentSceneSettings.DoesUseHealthBar && GM.CurrentPlayerBody.HealthBar.activeInHierarchy)
					{
						GM.CurrentPlayerBody.HealthBar.SetActive(false);
					}
				}

				GM.CurrentSceneSettings.AreQuickbeltSlotsEnabled = true;

				if(GM.CurrentPlayerBody != null)
                {
					GM.CurrentPlayerBody.Torso.gameObject.SetActive(false);
				}
				// Quickbelt items are hidden once per stay. Setting spawned to false marks this as
				// done and tells RemoveHand to show them again.
				if(spawned && DeleteSlots)
                {
					slots = GM.CurrentPlayerBody.Torso.GetComponentsInChildren<FVRQuickBeltSlot>();
					if (slots.Length >= 1)
					{
						for (int i = slots.Length - 1; i >= 0; i--)
						{
							if (slots[i].CurObject != null)
							{
								slots[i].CurObject.gameObject.SetActive(false);
							}
						}	
					}
					spawned = false;
				}
				// The rig is pinned to SitPos every frame, so movement input cannot carry the
				// player out of the seat.
				hand.MovementManager.transform.position = SitPos.transform.position;

                var prevang = hand.MovementManager.transform.eulerAngles;

                hand.MovementManager.transform.eulerAngles = Vector3.Lerp(hand.MovementManager.transform.eulerAngles, prevang, 0.2f * Time.deltaTime);
                // PlayerForwardFollowSet also sets is_inseat, so the seated flag is asserted again
                // every frame.
                PlayerForwardFollowSet();
				isplayerrotated = true;

				// Death, or falling below the scene's catch height, forces the player out; on
				// death the ejectblock is also swung to 90 degrees pitch.
				if(GM.IsDead())
                {
					ejectblock.transform.localEulerAngles = new Vector3(90, 0, 0);
					is_inseat = false;
					RemoveHand();
				}
				else if (hand.MovementManager.transform.position.y < GM.CurrentSceneSettings.CatchHeight)
				{
					is_inseat = false;
					RemoveHand();
				}

				// In streamlined mode, any touchpad push past 0.5 on either axis of hand 0 counts
				// as eject input. Otherwise the B/Y button on either hand does.
				if (QuickEject == true)
                {
					if (GM.CurrentMovementManager.Hands[0].IsInStreamlinedMode)
                    {
						if (GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.x > 0.5f || GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.x < -0.5f || GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.y > 0.5f || GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.y < -0.5f)
						{
							RaycastHit hit;
							// The raycast reaches 1.5 units down against lm. At 90 frames per
							// second, a 0.5 second hold takes about 45 frames before the player is
							// let out.
							if (Physics.Raycast(SitPos.transform.position, Vector3.down, out hit, 1.5f,lm))
							{
								if (qecd > 0)
								{
									qecd -= Time.deltaTime;
								}
								if (qecd <= 0)
								{
									qecd = 0.5f;
									is_inseat = false;
									RemoveHand();
								}
							}
							else
							{
								qecd = 0.5f;
							}
						}
						// A touchpad back inside the ±0.5 square resets the timer, so the hold
						// must be continuous.
						if (GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.x <= 0.5f && GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.x >= -0.5f)
						{
							if (GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.y <= 0.5f && GM.CurrentMovementManager.Hands[0].Input.TouchpadAxes.y >= -0.5f)
							{
								qecd = 0.5f;
							}
						}
					}
					if (!GM.CurrentMovementManager.Hands[0].IsInStreamlinedMode)
					{
						if (GM.CurrentMovementManager.Hands[0].Input.BYButtonPressed || GM.CurrentMovementManager.Hands[1].Input.BYButtonPressed)
						{
							RaycastHit hit;
							if (Physics.Raycast(SitPos.transform.position, Vector3.down, out hit, 1.5f, lm))
							{
								if (qecd > 0)
								{
									qecd -= Time.deltaTime;
								}
								if (qecd <= 0)
								{
									qecd = 0.5f;
									is_inseat = false;
									RemoveHand();
								}
							}
							else
							{
								qecd = 0.5f;
							}
						}
						if (!GM.CurrentMovementManager.Hands[0].Input.BYButtonPressed && !GM.CurrentMovementManager.Hands[1].Input.BYButtonPressed)
						{
							qecd = 0.5f;
						}
					}
				}
			}
		}
		/// <summary>
		/// RotateTowards caps each call at 5 degrees, so with one call per frame the rig turns
		/// toward _setPos at up to 300 degrees per second at 60 frames per second.
		/// </summary>
		public void PlayerForwardFollowSet()
		{
			is_inseat = true;
			_playerMovement.transform.rotation = Quaternion.RotateTowards(_playerMovement.transform.rotation, _setPos.transform.rotation, 5f);
		}
		/// <summary>
		/// Undoes the seated state. It is called from the second press, death, falling, quick
		/// eject, and from another seat evicting this hand. It restores the saved gravity mode
		/// whichever path led here.
		/// </summary>
		public void RemoveHand()
		{
			GM.Options.SimulationOptions.PlayerGravityMode = StoredGravityMode1;
			if (currentSeat.ContainsKey(hand))
			{
				currentSeat.Remove(hand);
			}
			// Clearing hand stops the seated steps in Update and frees the seat for the next
			// press.
			hand = null;
			if (GM.CurrentMovementManager != null && ShouldP)
			{
				// The rig is unparented back to the scene root, and both hands go back under the
				// rig.
				GM.CurrentMovementManager.gameObject.transform.SetParent(null);
				GM.CurrentMovementManager.Hands[0].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
				GM.CurrentMovementManager.Hands[1].gameObject.transform.SetParent(GM.CurrentMovementManager.gameObject.transform);
			}
			if (GM.CurrentPlayerBody != null)
			{
				if (GM.CurrentSceneSettings.DoesUseHealthBar && !GM.CurrentPlayerBody.HealthBar.activeInHierarchy)
				{
					GM.CurrentPlayerBody.HealthBar.SetActive(true);
				}
			}
			GM.CurrentSceneSettings.AreQuickbeltSlotsEnabled = true;
			// Shows quickbelt items only if this seat hid them, using spawned as the marker.
			if (!spawned && DeleteSlots)
			{
				slots = GM.CurrentPlayerBody.Torso.GetComponentsInChildren<FVRQuickBeltSlot>();
				if (slots.Length >= 1)
				{
					for (int i = slots.Length - 1; i >= 0; i--)
					{
						if (slots[i].CurObject != null)
						{
							slots[i].CurObject.gameObject.SetActive(true);
						}
					}
				}
				spawned = true;
			}
			if (isplayerrotated == true)
            {
				if(GM.CurrentPlayerBody != null)
                {
					GM.CurrentPlayerBody.Torso.gameObject.SetActive(true);
				}
				// Keeps only yaw, so the player stands upright after any tilt the seat applied.
				_playerMovement.transform.eulerAngles = new Vector3(0, _playerMovement.transform.eulerAngles.y, 0);
				isplayerrotated = false;
			}
		}
		/// <summary>
		/// When the seat object is destroyed, lets a seated player out, then restores the torso,
		/// quickbelt items, the gravity mode it saved and an upright rig.
		/// </summary>
		public void OnDestroy()
        {
			if (hand != null)
			{
				RemoveHand();
			}
			if (!spawned && DeleteSlots)
			{
				slots = GM.CurrentPlayerBody.Torso.GetComponentsInChildren<FVRQuickBeltSlot>();
				if (slots.Length >= 1)
				{
					for (int i = slots.Length - 1; i >= 0; i--)
					{
						if (slots[i].CurObject != null)
						{
							slots[i].CurObject.gameObject.SetActive(true);
						}
					}
				}
				spawned = false;
			}
			if (GM.CurrentPlayerBody != null)
			{
				GM.CurrentPlayerBody.Torso.gameObject.SetActive(true);
			}
			if (stored)
			{
				GM.Options.SimulationOptions.PlayerGravityMode = StoredGravityMode1;
				stored = false;
			}
			is_inseat = false;
			_playerMovement.transform.eulerAngles = new Vector3(0, _playerMovement.transform.eulerAngles.y, 0);
		}
	}
}
