/*
 * Acts as the headset controller for a camera drone. While its flip is above 45 degrees, it claims
 * the first unstowed "FPV(Clone)" drone that enters its trigger, links itself as that drone's HMD,
 * mirrors the drone's camera pose and shows the screen. The left trigger sets the drone throttle
 * and a positional sound. Holding the right trigger turns the right hand's offset from a home
 * point into stick angles and yaw torque, and releasing it re-homes. Separately, the headset locks
 * onto the player's head when brought close with the lever down, and is freed when held with the
 * lever up.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class FPVDroneHMD : MonoBehaviour
    {
		public FVRObject sound;
		public GameObject soundobj;
        public GameObject flip;
        public FPVDrone Drone;
		public GameObject cam;
		public GameObject screen;
		public float throttleval;
		public GameObject levelHome;
		public GameObject levelblub;
		public GameObject levelRot;
		public FVRPhysicalObject Main;
		public GameObject levertohold;
		public Rigidbody rigid;
		public bool locked = false;
		/// <summary>
		/// Distance from the head within which an unheld headset snaps into the locked, kinematic
		/// state.
		/// </summary>
		public float objToHeadDistance = .1f;
		void OnTriggerStay( Collider other)
		{
			// Only one drone is bound at a time; the reference stays until that drone destroys
			// itself, after which Unity's null check treats it as gone.
			if(Drone == null)
			{
                if (flip.transform.localEulerAngles.x > 45)
                {
                    if (other.gameObject.name == "FPV(Clone)")
                    {
                        if (other.gameObject.GetComponentInChildren<FPVDrone>() != null)
                        {
                            // A drone still sitting in a quickbelt slot can't be claimed.
                            if (other.gameObject.GetComponentInChildren<FPVDrone>().Main.m_quickbeltSlot == null)
                            {
                                Drone = other.gameObject.GetComponentInChildren<FPVDrone>();
                            }
                        }
                    }
            }
			}
        }
		
		
		void Update () {
			// Holding the headset with the lever past 45 releases the lock and hands it back to
			// physics.
			if(Main.m_hand != null)
			{
						if(levertohold.transform.localEulerAngles.x > 45)
						{
							locked = false;
							rigid.useGravity = true;
							rigid.isKinematic = false;
						}
			}
			if(Main.m_hand == null)
			{
				if(levertohold.transform.localEulerAngles.x < 45)
				{
				// Locking needs all three conditions: not held, lever under 45, and within
				// objToHeadDistance of the head, which at the default of 0.1 means almost at the
				// eyes.
				if(Vector3.Distance(Main.gameObject.transform.position, GM.CurrentPlayerBody.Head.position) < objToHeadDistance)
				{
					locked = true;
				rigid.useGravity = false;
				rigid.isKinematic = true;
				}
				}
			}
				// While locked, the headset is copied onto the head pose every frame; being
				// kinematic keeps physics from fighting that.
				if(locked)
				{
					
				Main.gameObject.transform.position = GM.CurrentPlayerBody.Head.position;
				Main.gameObject.transform.eulerAngles = GM.CurrentPlayerBody.Head.eulerAngles;
				}
				
			
            if (Drone != null)
            {
                if (flip.transform.localEulerAngles.x > 45)
                {
                    // Setting HMD on the drone is what lets FPVDrone read the flip and arm itself.
                    Drone.HMD = this;
                    cam.transform.position = Drone.campos.position;
                    cam.transform.eulerAngles = Drone.campos.eulerAngles;
                    screen.SetActive(true);
                    if (GM.CurrentMovementManager != null)
                    {
                        // A trigger value of at least half sets the throttle lever to trigger
                        // times 40 degrees, e.g. 0.75 gives 30. Below half, the lever goes to zero
                        // and the sound is removed.
                        if (GM.CurrentMovementManager.Hands[0].Input.TriggerFloat >= 0.5f)
                        {
                            Drone.GA.ThrottleLever.transform.localEulerAngles = new Vector3(0, 0, GM.CurrentMovementManager.Hands[0].Input.TriggerFloat * 40);

                            // The sound is spawned only while the headset sits within 0.1 of the
                            // head; after that it follows the drone every frame.
                            if (soundobj == null && Vector3.Distance(GM.CurrentMovementManager.Head.transform.position, Main.gameObject.transform.position) < .1f)
                            {
                                soundobj = Instantiate(sound.GetGameObject(), Drone.gameObject.transform.position, Drone.gameObject.transform.rotation);
                            }
                            if (soundobj != null)
                            {
                                soundobj.transform.position = Drone.gameObject.transform.position;
                            }
                        }
                        else if (GM.CurrentMovementManager.Hands[0].Input.TriggerFloat < 0.5f)
                        {
                            Drone.GA.ThrottleLever.transform.localEulerAngles = new Vector3(0, 0, 0);
                            if (soundobj != null)
                            {
                                Destroy(soundobj);
                            }
                        }
                        if (GM.CurrentMovementManager.Hands[1].Input.TriggerPressed)
                        {
                            // levelblub follows the right hand while its local x and z are clamped
                            // to 0..30, around the rest value of 15 that is restored when the
                            // trigger is released.
                            levelblub.transform.position = GM.CurrentMovementManager.Hands[1].gameObject.transform.position;
                            levelRot.transform.eulerAngles = GM.CurrentMovementManager.Hands[1].gameObject.transform.eulerAngles;
                            if (levelblub.transform.localPosition.x < 0)
                            {
                                levelblub.transform.localPosition = new Vector3(0, levelblub.transform.localPosition.y, levelblub.transform.localPosition.z);
                            }
                            else if (levelblub.transform.localPosition.x > 30)
                            {
                                levelblub.transform.localPosition = new Vector3(30, levelblub.transform.localPosition.y, levelblub.transform.localPosition.z);
                            }
                            if (levelblub.transform.localPosition.z < 0)
                            {
                                levelblub.transform.localPosition = new Vector3(levelblub.transform.localPosition.x, levelblub.transform.localPosition.y, 0);
                            }
                            else if (levelblub.transform.localPosition.z > 30)
                            {
                                levelblub.transform.localPosition = new Vector3(levelblub.transform.localPosition.x, levelblub.transform.localPosition.y, 30);
                            }
                            // The stick angles are 30 minus the clamped offset, so the rest point
                            // of 15 matches the released 15 degrees; e.g. local z 5 gives 25 on x.
                            Drone.GA.StickLeverX.transform.localEulerAngles = new Vector3(30 - levelblub.transform.localPosition.z, 0, 0);
                            Drone.GA.StickLeverY.transform.localEulerAngles = new Vector3(0, 30 - levelblub.transform.localPosition.x, 0);
                            // Yaw torque is levelRot's local y angle minus 45, so 45 means no turn
                            // and 60 gives 15.
                            Drone.force.relativeTorque = new Vector3(0, levelRot.transform.localEulerAngles.y - 45, 0);
                        }
                        else if (!GM.CurrentMovementManager.Hands[1].Input.TriggerPressed)
                        {
                            // While the trigger is up, levelHome is re-taken at the hand pose
                            // every frame, so the next press measures from wherever the hand is
                            // then.
                            levelblub.transform.localPosition = new Vector3(15, 0, 15);
                            levelHome.transform.position = GM.CurrentMovementManager.Hands[1].gameObject.transform.position;
                            levelHome.transform.eulerAngles = GM.CurrentMovementManager.Hands[1].gameObject.transform.eulerAngles;

                            Drone.GA.StickLeverX.transform.localEulerAngles = new Vector3(15, 0, 0);
                            Drone.GA.StickLeverY.transform.localEulerAngles = new Vector3(0, 15, 0);
                            Drone.force.relativeTorque = new Vector3(0, 0, 0);
                        }

                    }
                }
            }
			if(Drone != null)
			{
				// With the flip below 45, the drone stays linked and its camera is still mirrored,
				// but the sound, stick, throttle home and torque are reset to rest.
				if(flip.transform.localEulerAngles.x < 45)
				{
					if(soundobj != null)
					{
						Destroy(soundobj);
					}
					Drone.HMD = this;
					cam.transform.position = Drone.campos.position;
                    cam.transform.eulerAngles = Drone.campos.eulerAngles;
					levelblub.transform.localPosition = new Vector3 (15,0,15);
							levelHome.transform.position = GM.CurrentMovementManager.Hands[1].gameObject.transform.position;
							levelHome.transform.eulerAngles = GM.CurrentMovementManager.Hands[1].gameObject.transform.eulerAngles;

							Drone.GA.StickLeverX.transform.localEulerAngles = new Vector3 ( 15,0,0);
							Drone.GA.StickLeverY.transform.localEulerAngles = new Vector3 (0,15,0);
					Drone.force.relativeTorque = new Vector3 (0,0,0);
				}
			}
			// With no drone bound, the camera sits at the headset itself and the screen is hidden.
			if(Drone == null)
			{
				if(soundobj != null)
						{
							Destroy(soundobj);
						}
				
				cam.transform.position = gameObject.transform.position;
                    cam.transform.eulerAngles = gameObject.transform.eulerAngles;
				screen.SetActive(false);
			}
		}
	}
}
