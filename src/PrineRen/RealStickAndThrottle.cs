/*
 * Turns grabbed hand positions into cockpit control angles. While the throttle or stick
 * interactive is held, the holding hand is reparented into throttlespace or stickspace. Its local
 * offset is then clamped and scaled into a rotation of the throttle or of the two stick axes. On
 * release, the hand goes back under the rig recorded at grab time, and the stick returns
 * to a 15-degree rest.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class RealStickAndThrottle : MonoBehaviour
    {
		public GameObject speed;
		public GameObject speedmove;
		public GameObject throttle;
		public GameObject joystickX;
		public GameObject joystickY;
		public GameObject objecttofollowRightHand;
		public GameObject objecttofollowLeftHand;
		public FVRInteractiveObject throttleobj;
		public FVRInteractiveObject stickobj;
		private FVRViveHand left;
		private FVRViveHand right;
		private float throttlemove;
		private float stickXmove;
		private float stickYmove;
		private GameObject player;
		private GameObject anotherplayer;
		public GameObject throttlespace;
		public GameObject stickspace;
		// Use this for initialization
		void Start () {
		
		}
		
		void FixedUpdate () {
				if(throttleobj.m_isHeld)
				{
					// A hand that takes the throttle from the other one sends that one back to the rig.
					if(left != null && player != null && left != throttleobj.m_hand)
					{
					left.gameObject.transform.parent = player.transform;
					}
					left = throttleobj.m_hand;
					player = left.MovementManager.gameObject;
					left.gameObject.transform.parent = throttlespace.transform;
					// Throttle travel is local z clamped to 0..0.2; times 225 this gives 0..45
					// degrees, e.g. 0.1 gives 22.5.
					throttlemove = left.gameObject.transform.localPosition.z;
					if(throttlemove > 0.2f)
					{
						throttlemove = 0.2f;
					}
					if(throttlemove < 0)
					{
						throttlemove = 0;
					}
					throttle.transform.localEulerAngles = new Vector3 (0,0,throttlemove * 225);
				}
				if(!throttleobj.m_isHeld)
				{
					// player holds the rig captured while the throttle is held; clearing it makes
					// the restore run only once per release.
					if(left != null && player != null)
					{
					left.gameObject.transform.parent = player.transform;
					player = null;
					}
				}
				if(stickobj.m_isHeld)
				{
					if(right != null && anotherplayer != null && right != stickobj.m_hand)
					{
					right.gameObject.transform.parent = anotherplayer.transform;
					}
					right = stickobj.m_hand;
					right.gameObject.transform.parent = stickspace.transform;
					anotherplayer = right.MovementManager.gameObject;
					// Forward travel 0..0.3 times 100 gives up to 30 degrees on x. Sideways travel
					// 0..0.09 times 333 gives about 30 degrees on y.
					stickXmove = right.gameObject.transform.localPosition.z;
					if(stickXmove > 0.3f)
					{
						stickXmove = 0.3f;
					}
					if(stickXmove < 0)
					{
						stickXmove = 0;
					}
					joystickX.transform.localEulerAngles = new Vector3 (stickXmove * 100, 0,0);
					stickYmove = right.gameObject.transform.localPosition.x;
					if(stickYmove > 0.09f)
					{
						stickYmove = 0.09f;
					}
					if(stickYmove < 0)
					{
						stickYmove = 0;
					}
					joystickY.transform.localEulerAngles = new Vector3 (0,stickYmove * 333,0);
				}
				if(!stickobj.m_isHeld)
				{
					if(right != null && anotherplayer != null)
					{
					right.gameObject.transform.parent = anotherplayer.transform;
					anotherplayer = null;
					joystickX.transform.localEulerAngles = new Vector3 ( 15, 0,0);
					joystickY.transform.localEulerAngles = new Vector3 (0, 15,0);
					}
				}
		}
	}
}
