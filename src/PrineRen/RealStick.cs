/*
 * Turns a held grab object into joystick input for two gimbal parts. While stickobj is held,
 * Update keeps a spawned copy of objStick at the hand. FixedUpdate moves that hand under
 * stickspace, turns its local position into two tilt angles on a Player-tagged object named
 * StickName, and copies those tilts onto joystickX and joystickY. On release the copy is destroyed
 * and the hand returns under the player's rig.
 */
using BepInEx;
using FistVR;
using UnityEngine;
using Valve.VR;

namespace PrineRen
{	
	public class RealStick : MonoBehaviour
	{
		public FVRObject objStick;

		public string StickName;

		public GameObject joystickX;

		public GameObject joystickY;

		private GameObject rightHand = null;

		public FVRInteractiveObject stickobj;

		private FVRViveHand right;

		private float stickXmove;

		private float stickYmove;

		private GameObject player;

		public GameObject stickspace;

		public GameObject CstickObj;

		public GameObject TrackedStick;

		public bool SpawnedStick;

		public GameObject PstickObj;

		public Vector3 velx = Vector3.zero;

		public Vector3 vely = Vector3.zero;

		private void Update()
		{
			if (this.stickobj.m_isHeld)
			{
				if (!this.SpawnedStick && this.TrackedStick == null)
				{
					// SpawnedStick and the null check together keep one copy per grab; both reset
					// only when the copy is destroyed on release.
					this.TrackedStick = GameObject.Instantiate(this.objStick.GetGameObject(), stickobj.m_hand.gameObject.transform.position, Quaternion.identity);
					SpawnedStick = true;
				}
				if (this.TrackedStick != null)
				{
					this.TrackedStick.transform.position = stickobj.m_hand.gameObject.transform.position;
				}
			}
			if (!this.stickobj.m_isHeld)
			{
				if (SpawnedStick)
				{
					if (this.TrackedStick != null)
					{
						GameObject.Destroy(this.TrackedStick);
						this.SpawnedStick = false;
					}
				}
			}
		}

		private void FixedUpdate()
		{
			// Searched on every physics step; PstickObj keeps its last match if no tagged object
			// has that name on this step.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject obj in objects)
			{
				if (obj.name == this.StickName)
				{
					this.PstickObj = obj;
				}
			}
			if (this.stickobj.m_isHeld)
			{
				// A hand that takes the stick from the other one sends that one back to the rig.
				if (this.rightHand != null && this.right != this.stickobj.m_hand)
				{
					this.rightHand.transform.parent = this.player.transform;
				}
				this.right = this.stickobj.m_hand;
				this.rightHand = this.right.gameObject;
				if (this.right != null || this.rightHand != null)
				{
					// The hand goes back under the player's rig on release.
					this.player = this.right.MovementManager.gameObject;
					this.rightHand.transform.parent = stickspace.transform;
				}
				// Local z and x under stickspace become the two tilts, each clamped to 0..0.3 and
				// scaled by 100 to 0..30 degrees: a hand at z 0.12 gives 12 degrees, and one at z
				// 0.5 gives 30.
				this.stickXmove = this.rightHand.transform.localPosition.z;
				if (this.stickXmove > 0.3f)
				{
					this.stickXmove = 0.3f;
				}
				if (this.stickXmove < 0f)
				{
					this.stickXmove = 0f;
				}
				this.stickYmove = this.rightHand.transform.localPosition.x;
				if (this.stickYmove > 0.3f)
				{
					this.stickYmove = 0.3f;
				}
				if (this.stickYmove < 0f)
				{
					this.stickYmove = 0f;
				}
				float y = stickobj.m_hand.gameObject.transform.eulerAngles.y;
				if (this.PstickObj != null)
				{
					this.PstickObj.transform.eulerAngles = new Vector3(this.stickXmove * 100f, y, this.stickYmove * 100f);
				}
			}
			if (this.PstickObj != null)
			{
				// The gimbals take only the x and z tilts; the hand's yaw set above does not reach
				// them.
				joystickX.transform.localEulerAngles = new Vector3(PstickObj.transform.eulerAngles.x, 0f, 0f);
				joystickY.transform.localEulerAngles = new Vector3(0f, PstickObj.transform.eulerAngles.z, 0f);
			}
			if (PstickObj == null)
			{
				if (CstickObj == null)
				{
					// With no source object, both gimbals rest at 15 degrees, the middle of the
					// 0..30 range the hand can produce.
					joystickX.transform.localEulerAngles = new Vector3(15f, 0f, 0f);
					joystickY.transform.localEulerAngles = new Vector3(0f, 15f, 0f);
				}
				if (CstickObj != null)
				{
					joystickX.transform.localEulerAngles = new Vector3(CstickObj.transform.eulerAngles.x, 0f, 0f);
					joystickY.transform.localEulerAngles = new Vector3(0f, CstickObj.transform.eulerAngles.z, 0f);
				}
			}
			if (!this.stickobj.m_isHeld)
			{
				if (this.right != null || this.rightHand != null)
				{
					// Runs once per release, since the references are cleared right after.
					this.rightHand.transform.parent = this.player.transform;
					this.right = null;
					this.rightHand = null;
					this.player = null;
				}
			}
		}
	}
}
