/*
 * Builds proxy copies of the throttle and stick at the hands holding them and turns each hand's
 * position into the copy's rotation. Update spawns a copy of objThrottle or objStick at the
 * holding hand, keeps it on the hand and destroys it on release. FixedUpdate looks the copies up
 * by name among Player-tagged objects and passes them to RT and RS. It then reparents each hand
 * under throttlespace or stickspace so the hand's local position can be read as travel, and clamps
 * that travel into Euler angles. The throttle only moves while engineswitch is past 45 degrees,
 * and both grips share the player field that restores a hand's parent on release.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class CoPilotGrab : MonoBehaviour
	{



		/// <summary>
		/// Prefab sources for the copies that Update spawns at the hand; TrackedThrottle and
		/// TrackedStick hold the live instances.
		/// </summary>
		public FVRObject objThrottle;
		public FVRObject objStick;

		public GameObject TrackedThrottle;
		public GameObject TrackedStick;

		private GameObject leftHand = null;
		/// <summary>
		/// Set when Update spawns a copy and cleared only after that copy is destroyed, so a grip
		/// held across many frames spawns one instance.
		/// </summary>
		public bool SpawnedThrottle = false;
		public bool SpawnedStick = false;
		/// <summary>
		/// Marks that the engine-on throttle reset has already run; it is cleared whenever the
		/// switch drops below 45 degrees, so the next switch-on resets the throttle again.
		/// </summary>
		public bool startup = false;

		private GameObject rightHand = null;

		public Vector3 velx = Vector3.zero;
		public Vector3 vely = Vector3.zero;

		

		public FVRInteractiveObject throttleobj;
		public FVRInteractiveObject stickobj;
		public GameObject engineswitch;

		private FistVR.FVRViveHand left;
		private float throttlemove; 
		/// <summary>
		/// Movement manager object of whichever grip was grabbed last, shared by both grips; each
		/// release reparents its hand to it and then sets it to null.
		/// </summary>
		private GameObject player;
		public GameObject throttlespace;

		private FistVR.FVRViveHand right;
		private float stickXmove;
		private float stickYmove;
		public GameObject stickspace;
		public string StickName;
		public string ThrottleName;
		public realthrottle RT;
		public RealStick RS;
		private void Update()
		{

			if (throttleobj.m_isHeld)
			{
				if (!SpawnedThrottle)
				{
					// Spawns only when no copy exists, including one that FixedUpdate found by
					// name.
					if (TrackedThrottle == null)
					{
						TrackedThrottle = GameObject.Instantiate(objThrottle.GetGameObject(), throttleobj.m_hand.gameObject.transform.position, Quaternion.identity);
						SpawnedThrottle = true;
					}
				}
				if (TrackedThrottle != null)
				{
					TrackedThrottle.transform.position = throttleobj.m_hand.gameObject.transform.position;
				}
			}
			if (!throttleobj.m_isHeld) {
				if (SpawnedThrottle) { 
                    if (TrackedThrottle != null)
                    {
						// Clearing SpawnedThrottle together with the destroy lets the next grab
						// spawn a fresh copy.
						GameObject.Destroy(TrackedThrottle);
						SpawnedThrottle = false;
					}
				}
			}


			if (stickobj.m_isHeld)
			{
				if (!SpawnedStick)
				{
					if (TrackedStick == null)
					{
						TrackedStick = GameObject.Instantiate(objStick.GetGameObject(), stickobj.m_hand.gameObject.transform.position, Quaternion.identity);
						SpawnedStick = true;
					}
				}

                if (TrackedStick != null)
                {
					TrackedStick.transform.position = stickobj.m_hand.gameObject.transform.position;
				}
			}
            if (!stickobj.m_isHeld)
            {
                if (SpawnedStick)
                {
                    if (TrackedStick != null)
                    {
						GameObject.Destroy(TrackedStick);
						SpawnedStick = false;
					}
				}
			}


			
		}



        private void FixedUpdate()
        {
            // Rescans every physics step: the last Player-tagged object named StickName becomes
            // TrackedStick, replacing whatever Update spawned, and is then passed on to RS.
            GameObject[] s = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject g in s)
            {
                if (g.name == StickName)
                {
                    TrackedStick = g;
                }
            }
			if (TrackedStick != null)
			{
				RS.CstickObj = TrackedStick;
			}
			GameObject[] h = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject g in h)
			{
				if (g.name == ThrottleName)
				{
					TrackedThrottle = g;
				}
			}
			if (TrackedThrottle != null)
			{
				RT.CthrottleObj = TrackedThrottle;
			}



			if (stickobj.m_isHeld)//this is the grabbing information for the right hand (TFS)
			{
				right = stickobj.m_hand;
				rightHand = right.gameObject;
				if (right != null && rightHand != null)
				{
					player = right.MovementManager.gameObject;
					// Parenting under stickspace makes the hand's localPosition measure stick
					// travel in that space, which the clamps below read.
					rightHand.transform.parent = stickspace.transform;
				}
				//this is calculating the rotation of the stick, limited to a small range on two axes
				if (rightHand.transform.localPosition.z >.3f)
				{
					stickXmove = .3f;
				}else if(rightHand.transform.localPosition.z < 0f)
				{
					stickXmove = 0f;
				}else
				{
					stickXmove = rightHand.transform.localPosition.z;
				}
				if (rightHand.transform.localPosition.x > .3f)
				{
					stickYmove = .3f;
				}
				else if (rightHand.transform.localPosition.x < 0f)
				{
					stickYmove = 0f;
				}
				else
				{
					stickYmove = rightHand.transform.localPosition.x;
				}
				float stickrot = stickobj.m_hand.gameObject.transform.eulerAngles.y;

				if (TrackedStick != null)
				{
					// Each axis is scaled by 100, so the 0 to 0.3 clamp gives 0 to 30 degrees; a
					// hand at local z 0.2 and x 0.35 yields (20, hand yaw, 30), with the hand's
					// world yaw passed through unchanged.
					TrackedStick.transform.eulerAngles = new Vector3(stickXmove * 100f, stickrot, stickYmove * 100f);
				}


			}
            if (!stickobj.m_isHeld)
            {
                if (right != null || rightHand != null)//this is resetting the hand if no longer grabbing
                {
                    // Hands the hand back to the movement manager stored at grab time, then clears
                    // the references so this runs once per release.
                    rightHand.transform.parent = player.transform;
					right = null;
                    rightHand = null;
					player = null;
				}
			}








			// Below 45 degrees the engine counts as off: throttle travel is zeroed and the copy is
			// flattened. At exactly 45 neither this branch nor the next one runs.
			if(engineswitch.transform.localEulerAngles.x < 45f)
            {
				startup = false;
				throttlemove = 0;
				if (TrackedThrottle != null)
				{
					TrackedThrottle.transform.eulerAngles = new Vector3(0, 0, 0);
				}
			}
			if (engineswitch.transform.localEulerAngles.x > 45f)
			{
				// Runs once per switch-on; 0.03 is the lowest throttle travel, and 0.03 × 200
				// gives the 6 degrees set here.
				if (!startup) { 
					throttlemove = 0.03f;
					if (TrackedThrottle != null)
					{
						TrackedThrottle.transform.eulerAngles = new Vector3(0, 0, 6);
					}
					startup = true;
				}
				if (throttleobj.m_isHeld)//this is the grabbing information for the left hand (throttle)
				{
					left = throttleobj.m_hand;
					leftHand = left.gameObject;
					if (left != null && leftHand != null)
					{
						player = left.MovementManager.gameObject;
						leftHand.transform.parent = throttlespace.transform;
					}
					//this is calculating the rotation of the throttle, limited to one axis
					if (leftHand.transform.localPosition.z > .25f)
					{
						throttlemove = .25f;
					}
					else if (leftHand.transform.localPosition.z < 0.03f)
					{
						// Travel is clamped to 0.03–0.25 on local z, so the copy's z rotation
						// spans 6 to 50 degrees; a hand at z 0.1 gives 20.
						throttlemove = 0.03f;
					}
					else
					{
						throttlemove = leftHand.transform.localPosition.z;
					}

					if (TrackedThrottle != null)
					{
						TrackedThrottle.transform.eulerAngles = new Vector3(0, 0, throttlemove * 200f);
						// Touchpad y picks the copy's x angle: above 0.75 gives 25, below -0.75
						// gives 50, and anything else gives 0. The two x checks after it cover
						// every value, so y ends as 45 when touchpad x exceeds 0.75 and 0
						// otherwise.
						if (throttleobj.m_hand.Input.TouchpadAxes.y > 0.75f)
						{
							TrackedThrottle.transform.eulerAngles = new Vector3(25f, TrackedThrottle.transform.eulerAngles.y, throttlemove * 200f);
						}
						if (throttleobj.m_hand.Input.TouchpadAxes.y <= 0.75f && throttleobj.m_hand.Input.TouchpadAxes.y >= -0.75f)
						{
							TrackedThrottle.transform.eulerAngles = new Vector3(0f, TrackedThrottle.transform.eulerAngles.y, throttlemove * 200f);
						}
						if (throttleobj.m_hand.Input.TouchpadAxes.y < -0.75f)
						{
							TrackedThrottle.transform.eulerAngles = new Vector3(50f, TrackedThrottle.transform.eulerAngles.y, throttlemove * 200f);
						}
						if (throttleobj.m_hand.Input.TouchpadAxes.x > 0.75f)
						{
							TrackedThrottle.transform.eulerAngles = new Vector3(TrackedThrottle.transform.eulerAngles.x, 45f, throttlemove * 200f);
						}
						if (throttleobj.m_hand.Input.TouchpadAxes.x <= 0.75f)
						{
							TrackedThrottle.transform.eulerAngles = new Vector3(TrackedThrottle.transform.eulerAngles.x, 0f, throttlemove * 200f);
						}
					}


				}
			}
			// The release runs with the engine on or off, so a throttle let go after shutdown
			// still hands the hand back.
			if (!throttleobj.m_isHeld)//this is resetting the hand if no longer grabbing, if the hand isnt no longer grabbing you forever get locked into the throttle rotation
			{

				if (leftHand != null || left != null)
				{
					// Restores the parent stored in player at grab time; the references are
					// cleared afterwards so this runs once per release.
					leftHand.transform.parent = player.transform;
					leftHand = null;
					left = null;
					player = null;
				}
			}

		}
	}
}
