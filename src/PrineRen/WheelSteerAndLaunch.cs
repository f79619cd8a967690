/*
 * Steers the nose wheel from the touchpad of the hand holding the throttle, and drives the side
 * wheels from the throttle stick's angle. Touchpad x beyond ±0.5 sets a direction flag, and the
 * steer angle then ramps at 25 degrees per second. When the touchpad is centred or nothing is
 * held, the angle eases back to zero with SmoothDamp. It is always clamped to ±maxangle.
 */
using UnityEngine;
using FistVR;

namespace PrineRen
{
    public class WheelSteerAndLaunch : MonoBehaviour
    {
		public FVRInteractiveObject throttle;
		public GameObject frontgear;
		public GameObject rudL;
		public GameObject rudR;
		public WheelCollider wM;
		public WheelCollider wl;
		public WheelCollider wr;
		public GameObject thrstick;
		public float maxangle = 60;
		float currentvel = 0;
		public bool Left = false;
		public bool Right = false;

		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(throttle.m_hand != null)
			{
				if(throttle.m_hand.Input.TouchpadAxes.x > 0.5f)
				{
					Left = false;
					Right = true;
				}
				if(throttle.m_hand.Input.TouchpadAxes.x < -0.5f)
				{
					Left = true;
					Right = false;
				}
				if(throttle.m_hand.Input.TouchpadAxes.x >= -0.5f && throttle.m_hand.Input.TouchpadAxes.x <= 0.5f)
				{
					Left = false;
					Right = false;
				}
			}
			else if(throttle.m_hand == null)
			{
					Left = false;
					Right = false;
			}
				// The gear model shows the angle from before this frame's change, because it is
				// set ahead of the steering update.
				frontgear.transform.localEulerAngles = new Vector3 ( 0,0,wM.steerAngle);
				if(Left && !Right)
				{
					wM.steerAngle -= 25f * Time.deltaTime;
				}
				if(!Left && Right)
				{
					wM.steerAngle += 25f * Time.deltaTime;
				}
				if(!Left && !Right)
				{
					wM.steerAngle = Mathf.SmoothDamp(wM.steerAngle, 0,ref currentvel, 1);
				}
				if(wM.steerAngle > maxangle)
				{
					wM.steerAngle = maxangle;
				}
				if(wM.steerAngle < -maxangle)
				{
					wM.steerAngle = -maxangle;
				}
				// Torque is ten times the stick's z euler angle; e.g. 30 degrees gives 300 on each
				// wheel.
				wl.motorTorque = 10 * thrstick.transform.localEulerAngles.z;
				wr.motorTorque = 10 * thrstick.transform.localEulerAngles.z;
		}
    }
}
