/*
 * Makes a grabbable jetpack seat that the player enters and leaves by interacting with it, then
 * flies a rigidbody with a linked JoyStickJetSuit. Entering records the player's gravity, movement
 * mode, snap turn and control mode, sets the ones needed for riding and turns player gravity off.
 * Each Update then pins the movement rig to SitPos and turns input into torque and forces. Leaving
 * through interaction, distance, death or falling below the catch height goes through RemoveHand,
 * which restores movement and control options, while gravity is restored beside it through the
 * stored flag.
 */
using FistVR;
using System.Collections.Generic;
using UnityEngine;

namespace PrineRen {
    public class SpaceJetPack : FVRInteractiveObject {
        /// <summary>
        /// Static map from the left hand to the seat it occupies, shared by all seats, so one hand
        /// can be in only one seat at a time.
        /// </summary>
        public static Dictionary<FVRViveHand, SpaceJetPack> currentSeat = new Dictionary<FVRViveHand, SpaceJetPack>();
        public GameObject audioS;
        public GameObject audioS2;
        public GameObject seatTrigger;
        public JoyStickJetSuit jsjs;
        public GameObject moveforL;
        public GameObject moverearL;
        public Rigidbody main;
        public FVRPhysicalObject body;

        private SimulationOptions.GravityMode StoredGravityMode1;

        public FVRViveHand hand;
        public GameObject SitPos;

        public GameObject EjectPos;

        public Transform _setPos;

        private FVRMovementManager _playerMovement;

        public GameObject gripl;

        public GameObject gripr;

        public ControlOptions.CoreControlMode cmm;

        public MovementOptions.AXButtonSnapTurnMode snapt;

        public FVRMovementManager.MovementMode mm;

        /// <summary>
        /// stored is true while the saved fields hold the player's own settings, so a second entry
        /// cannot overwrite them with the riding values.
        /// </summary>
        public bool stored = false;

        public bool is_inseat = false;

        /// <summary>
        /// Set by Update once the rider has been placed; it gates whether RemoveHand restores
        /// options and unparents the rig.
        /// </summary>
        public bool isplayerrotated = false;
        
        public override void SimpleInteraction(FVRViveHand hand)
        {
            base.SimpleInteraction(hand);
            // The parameter shadows the field: after this, hand is always the left hand, so either
            // hand enters or leaves through the same key.
            if (hand.IsThisTheRightHand)
            {
                hand = hand.OtherHand;
            }
            if (this.hand == null)
            {
                // Frees the hand from its previous seat so the Add below does not meet a duplicate
                // key, which Dictionary.Add rejects with an exception.
                if (currentSeat.ContainsKey(hand))
                {
                    // The old seat lets the player out as leaving it would, so it stops holding
                    // the rig and gives back the gravity it saved before this seat saves its own.
                    SpaceJetPack old = currentSeat[hand];
                    old.RemoveHand();
                    old.is_inseat = false;
                    if (old.stored)
                    {
                        GM.Options.SimulationOptions.PlayerGravityMode = old.StoredGravityMode1;
                        old.stored = false;
                    }
                }
                currentSeat.Add(hand, this);
                this.hand = hand;
                // Teleports to SitPos first; Update then keeps the rig there every frame.
                hand.MovementManager.TeleportToPoint(this.SitPos.transform.position, false, this.SitPos.transform.localEulerAngles);
                if (!this.stored)
                {
                    this.StoredGravityMode1 = GM.Options.SimulationOptions.PlayerGravityMode;
                    this.mm = GM.Options.MovementOptions.CurrentMovementMode;
                    GM.Options.MovementOptions.CurrentMovementMode = FVRMovementManager.MovementMode.SingleTwoAxis;
                    this.snapt = GM.Options.MovementOptions.AXButtonSnapTurnState;
                    GM.Options.MovementOptions.AXButtonSnapTurnState = MovementOptions.AXButtonSnapTurnMode.Off;
                    this.cmm = GM.Options.ControlOptions.CCM;
                    GM.Options.ControlOptions.CCM = ControlOptions.CoreControlMode.Standard;
                    Debug.Log("Gravity settings saved");
                    this.stored = true;
                }
                GM.Options.SimulationOptions.PlayerGravityMode = SimulationOptions.GravityMode.None;
            }
            else if (hand == this.hand)
            {
                this.RemoveHand();
                this.is_inseat = false;
                if (this.stored)
                {
                    GM.Options.SimulationOptions.PlayerGravityMode = this.StoredGravityMode1;
                    Debug.Log("Gravity settings restored1");
                    this.stored = false;
                }
                if (this.EjectPos != null)
                {
                    // Only leaving by interaction moves the rig to EjectPos when it is set; the
                    // other exits leave it where it is.
                    hand.MovementManager.transform.position = this.EjectPos.transform.position;
                }
            }
        }

        private void Awake()
        {
            this._playerMovement = FindObjectOfType<FVRMovementManager>();
        }

        public void Update()
        {
            // Rigidbody and FVR gravity are off only while seated, so the seat floats under thrust
            // and falls when empty.
            if (!this.is_inseat) {
                body.UsesGravity = true;
                main.useGravity = true;
            }
            else if (this.is_inseat) {
                body.UsesGravity = false;
                main.useGravity = false;

                GM.CurrentMovementManager.gameObject.transform.SetParent(this.SitPos.transform);
                // Stick values scale a 30 unit torque: num3 about local x, num1 negated about y,
                // num2 about z; for example num1 = 0.5 gives -15 about y.
                this.main.AddRelativeTorque(new Vector3(30f * jsjs.num3, -30 * jsjs.num1, 30 * jsjs.num2));
                if (jsjs.m_hand != null) { 
                    if (this.jsjs.m_hand.Input.TriggerPressed)
                    {
                        // Trigger thrust of 500 along local z is twice the 250 of a touchpad push
                        // and has its own sound object, audioS2.
                        this.main.AddRelativeForce(new Vector3(0, 0f, 500f));
                        audioS2.SetActive(true);
                    }
                    else if (!this.jsjs.m_hand.Input.TriggerPressed)
                    {
                        audioS2.SetActive(false);
                    }
                }
                

                if (this.jsjs.m_isHeld == true)
                {
                    // Touchpad axes use a 0.5 dead zone: x beyond ±0.5 pushes sideways, y beyond
                    // ±0.5 pushes along z, and BY or AX push up or down, all at 250.
                    if (this.jsjs.m_hand.Input.TouchpadAxes.x > 0.5)
                    {
                        this.main.AddRelativeForce(new Vector3(250f, 0f, 0));
                        this.audioS.SetActive(true);
                    }
                    else if (this.jsjs.m_hand.Input.TouchpadAxes.x < -0.5)
                    {
                        this.main.AddRelativeForce(new Vector3(-250f, 0f, 0f));
                        this.audioS.SetActive(true);
                    }
                    if (this.jsjs.m_hand.Input.TouchpadAxes.y > 0.5)
                    {
                        this.main.AddRelativeForce(new Vector3(0, 0f, 250f));
                        this.audioS.SetActive(true);
                    }
                    else if (this.jsjs.m_hand.Input.TouchpadAxes.y < -0.5)
                    {
                        this.main.AddRelativeForce(new Vector3(0f, 0f, -250f));
                        this.audioS.SetActive(true);
                    }
                    if (this.jsjs.m_hand.Input.BYButtonPressed)
                    {
                        this.main.AddRelativeForce(new Vector3(0f, 250f, 0f));
                        this.audioS.SetActive(true);
                    }
                    if (this.jsjs.m_hand.Input.AXButtonPressed)
                    {
                        this.main.AddRelativeForce(new Vector3(0f, -250f, 0f));
                        this.audioS.SetActive(true);
                    }
                    // audioS turns off only when no button is pressed and both axes are inside the
                    // dead zone.
                    if (!this.jsjs.m_hand.Input.BYButtonPressed && !this.jsjs.m_hand.Input.AXButtonPressed && this.jsjs.m_hand.Input.TouchpadAxes.y < 0.5 && this.jsjs.m_hand.Input.TouchpadAxes.y > -0.5 && this.jsjs.m_hand.Input.TouchpadAxes.x > -0.5 && this.jsjs.m_hand.Input.TouchpadAxes.x < 0.5)
                    {
                        this.audioS.SetActive(false);
                    }
                }
                else if (jsjs.m_isHeld == false)
                {
                    this.audioS.SetActive(false);
                }
            }
            if (this.hand != null)
            {
                // Beyond 25 units from the seat the ride ends and the rig is released without
                // being moved.
                if (Vector3.Distance(this.hand.MovementManager.transform.position, gameObject.transform.position) > 25f)
                {
                    this.is_inseat = false;
                    if (this.stored)
                    {
                        GM.Options.SimulationOptions.PlayerGravityMode = this.StoredGravityMode1;
                        Debug.Log("Gravity settings restored2");
                        this.stored = false;
                    }
                    this.RemoveHand();
                    return;
                }
                // Pinning the rig to SitPos every frame keeps the rider in place as the seat
                // moves; is_inseat becomes true through PlayerForwardFollowSet.
                this.hand.MovementManager.transform.position = this.SitPos.transform.position;
                Vector3 eulerAngles = this.hand.MovementManager.transform.eulerAngles;
                this.hand.MovementManager.transform.eulerAngles = Vector3.Lerp(this.hand.MovementManager.transform.eulerAngles, eulerAngles, 0.2f * Time.deltaTime);
                this.PlayerForwardFollowSet();
                isplayerrotated = true;
                
                // Health at or below zero ends the ride before the catch-height check.
                if (GM.CurrentPlayerBody.GetPlayerHealth() <= 0f)
                {
                    this.RemoveHand();
                    this.is_inseat = false;
                    if (this.stored)
                    {
                        GM.Options.SimulationOptions.PlayerGravityMode = this.StoredGravityMode1;
                        Debug.Log("Gravity settings restored3");
                        this.stored = false;
                    }
                    return;
                }
                
                // Falling below the scene's catch height or GM.IsDead also ends the ride, with the
                // same restore steps as above.
                if (this.hand.MovementManager.transform.position.y < GM.CurrentSceneSettings.CatchHeight || GM.IsDead())
                {
                    this.RemoveHand();
                    this.is_inseat = false;
                    if (this.stored)
                    {
                        GM.Options.SimulationOptions.PlayerGravityMode = this.StoredGravityMode1;
                        Debug.Log("Gravity settings restored4");
                        this.stored = false;
                    }
                }
            }
        }

        private void PlayerForwardFollowSet()
        {
            // RotateTowards turns the rig at most 5 degrees per call toward _setPos, so a 90
            // degree offset takes 18 frames.
            this._playerMovement.transform.rotation = Quaternion.RotateTowards(this._playerMovement.transform.rotation, this._setPos.transform.rotation, 5);
            this.is_inseat = true;
        }

        /// <summary>
        /// Clears this seat's map entry and hand, then, only if the rider was placed, restores the
        /// saved movement mode, snap turn and control mode, unparents the rig and levels it.
        /// </summary>
        public void RemoveHand()
        {
            if (hand != null && currentSeat.ContainsKey(hand))
            {
                currentSeat.Remove(hand);
            }
            this.hand = null;

            if (isplayerrotated) {
                GM.Options.MovementOptions.CurrentMovementMode = this.mm;
                GM.Options.MovementOptions.AXButtonSnapTurnState = this.snapt;
                GM.Options.ControlOptions.CCM = this.cmm;
                GM.CurrentMovementManager.gameObject.transform.SetParent(null);
                // Zeroing pitch and roll keeps the yaw the seat gave the player while standing
                // them upright.
                this._playerMovement.transform.eulerAngles = new Vector3(0, this._playerMovement.transform.eulerAngles.y, 0);
                GM.CurrentPlayerBody.gameObject.transform.eulerAngles = new Vector3(0, GM.CurrentPlayerBody.gameObject.transform.eulerAngles.y, 0);
                isplayerrotated = false;
            }
        }

        /// <summary>
        /// Destroying the seat runs the same release, restores the gravity mode it saved and also
        /// destroys the two grip objects.
        /// </summary>
        private void OnDestroy()
        {
            this.RemoveHand();
            this._playerMovement.transform.eulerAngles = new Vector3(0, this._playerMovement.transform.eulerAngles.y, 0);
            this.is_inseat = false;
            if (this.stored)
            {
                GM.Options.SimulationOptions.PlayerGravityMode = this.StoredGravityMode1;
                Debug.Log("Gravity settings restored5");
                this.stored = false;
            }
            Destroy(this.gripl);
            Destroy(this.gripr);
        }
    }
}
