/*
 * Each frame, this reads the rotations of indicator and control objects as numbers: airspeed from
 * the y angle of AltWarnSystem.airspeed, gear from the x angle of AltWarnSystem.gear, and angle of
 * attack from AOA. From these it fades and scrolls the cloud material and switches five warning
 * objects in a priority order. It also steers the front wheel from the touchpad of the hand
 * holding the throttle, and drives the two side wheels from thrstick. Start hides every warning
 * and clears cl before the first Update.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class MIG29Utils : MonoBehaviour
	{
		public GameObject StickX;

		public GameObject targ;

		public FVRInteractiveObject throttle;

		public GameObject frontgear;

		public GameObject rudL;

		public GameObject rudR;

		public WheelCollider wM;

		public WheelCollider wl;

		public WheelCollider wr;

		public GameObject thrstick;

		public Material cloud;

		public AutoGear AltWarnSystem;

		public GameObject gearlever;

		public GameObject AOA;

		public MIG29ACS cs;

		public float cl;

		public float[] Y;

		public float num;

		public GameObject AltWarn;

		public GameObject OverG;

		public GameObject MaxAOA;

		public GameObject MinSpeed;

		public GameObject CheckGear;

		public float maxAOAvalue;

		public float maxangle = 20f;

		private float currentvel = 0f;

		public bool Left = false;

		public bool Right = false;

		public int maxnum = 15;

		private void Start()
		{
			AltWarn.SetActive(false);
			OverG.SetActive(false);
			MaxAOA.SetActive(false);
			MinSpeed.SetActive(false);
			CheckGear.SetActive(false);
			cl = 0f;
		}

		private void Update()
		{
			// Moves targ by half the airspeed angle, so 120 puts it at z 60.
			targ.transform.localPosition = new Vector3(0f, 0f, AltWarnSystem.airspeed.transform.localEulerAngles.y * 0.5f);
			cloud.SetColor("_Color", new Color(1f, 1f, 1f, cl));
			// num advances 100 per second and wraps once it passes maxnum, so Y needs at least
			// maxnum + 1 entries: with 15, index 15 is reachable.
			num += 100f * Time.deltaTime;
			if (num > maxnum)
			{
				num = 0f;
			}
			cloud.mainTextureOffset = new Vector2(0f, Y[(int)num]);
			// Euler angles read 0 to 360, so a slightly negative stick tilt reads near 360 and
			// also passes the 25 test. Lerping 5% per frame makes the fade speed depend on frame
			// rate.
			if (AltWarnSystem.airspeed.transform.localEulerAngles.y >= 100f && StickX.transform.localEulerAngles.x >= 25f)
			{
				cl = Mathf.Lerp(cl, 1f, 0.05f);
			}
			else if (AltWarnSystem.airspeed.transform.localEulerAngles.y < 100f || StickX.transform.localEulerAngles.x < 25f)
			{
				cl = Mathf.Lerp(cl, 0f, 0.05f);
			}
			// AltWarn is tested before the other four, so it sees their state from the previous
			// frame.
			if (AltWarnSystem.gear.transform.localEulerAngles.x <= 45f)
			{
				if (!CheckGear.activeInHierarchy && !OverG.activeInHierarchy && !MinSpeed.activeInHierarchy && !MaxAOA.activeInHierarchy)
				{
					AltWarn.SetActive(true);
				}
				else if (CheckGear.activeInHierarchy || OverG.activeInHierarchy || MinSpeed.activeInHierarchy || MaxAOA.activeInHierarchy)
				{
					AltWarn.SetActive(false);
				}
			}
			else if (AltWarnSystem.gear.transform.localEulerAngles.x > 45f)
			{
				AltWarn.SetActive(false);
			}
			// A lever angle of exactly 20 matches neither branch, so CheckGear keeps its last
			// state.
			if (gearlever.transform.localEulerAngles.x > 20f && AltWarnSystem.airspeed.transform.localEulerAngles.y >= 120f && AltWarnSystem.gear.transform.localEulerAngles.x <= 45f)
			{
				if (!OverG.activeInHierarchy && !MinSpeed.activeInHierarchy && !MaxAOA.activeInHierarchy)
				{
					CheckGear.SetActive(true);
				}
				else if (OverG.activeInHierarchy || MinSpeed.activeInHierarchy || MaxAOA.activeInHierarchy)
				{
					CheckGear.SetActive(false);
				}
			}
			else if (gearlever.transform.localEulerAngles.x < 20f || AltWarnSystem.airspeed.transform.localEulerAngles.y < 120f || AltWarnSystem.gear.transform.localEulerAngles.x > 45f)
			{
				CheckGear.SetActive(false);
			}
			// MinSpeed is hidden whenever OverG or MaxAOA is showing.
			if (AltWarnSystem.airspeed.transform.localEulerAngles.y < 120f && AltWarnSystem.gear.transform.localEulerAngles.x > 45f)
			{
				if (!OverG.activeInHierarchy && !MaxAOA.activeInHierarchy)
				{
					MinSpeed.SetActive(true);
				}
				else if (OverG.activeInHierarchy || MaxAOA.activeInHierarchy)
				{
					MinSpeed.SetActive(false);
				}
			}
			else if (AltWarnSystem.airspeed.transform.localEulerAngles.y >= 120f || AltWarnSystem.gear.transform.localEulerAngles.x <= 45f)
			{
				MinSpeed.SetActive(false);
			}
			// OverG fires at half the limit: with maxAOAvalue 30, at 15 degrees, unless MaxAOA is
			// already showing.
			if (AOA.transform.localEulerAngles.x >= 0.5f * maxAOAvalue && AltWarnSystem.airspeed.transform.localEulerAngles.y >= 120f)
			{
				if (!MaxAOA.activeInHierarchy)
				{
					OverG.SetActive(true);
				}
				else if (MaxAOA.activeInHierarchy)
				{
					OverG.SetActive(false);
				}
			}
			else if (AOA.transform.localEulerAngles.x < 0.5f * maxAOAvalue || AltWarnSystem.airspeed.transform.localEulerAngles.y < 120f)
			{
				OverG.SetActive(false);
			}
			if (AOA.transform.localEulerAngles.x >= maxAOAvalue)
			{
				MaxAOA.SetActive(true);
			}
			else if (AOA.transform.localEulerAngles.x < maxAOAvalue)
			{
				MaxAOA.SetActive(false);
			}
			// Touchpad x beyond plus or minus 0.5 picks a direction, and anything in between, or
			// no hand, centres the steering.
			if (throttle.m_hand != null)
			{
				if (throttle.m_hand.Input.TouchpadAxes.x > 0.5f)
				{
					Left = false;
					Right = true;
				}
				if (throttle.m_hand.Input.TouchpadAxes.x < -0.5f)
				{
					Left = true;
					Right = false;
				}
				if (throttle.m_hand.Input.TouchpadAxes.x >= -0.5f && throttle.m_hand.Input.TouchpadAxes.x <= 0.5f)
				{
					Left = false;
					Right = false;
				}
			}
			else if (throttle.m_hand == null)
			{
				Left = false;
				Right = false;
			}
			// Uses the steer angle from before this frame's change, shifted by maxangle: with 20,
			// steering from -20 to 20 maps to 0 to 40.
			frontgear.transform.localEulerAngles = new Vector3(0f, 0f, wM.steerAngle + maxangle);
			if (Left && !Right)
			{
				wM.steerAngle -= 25f * Time.deltaTime;
			}
			if (!Left && Right)
			{
				wM.steerAngle += 25f * Time.deltaTime;
			}
			if (!Left && !Right)
			{
				// currentvel carries the damping velocity between frames, and the wheel eases back
				// to centre over about one second.
				wM.steerAngle = Mathf.SmoothDamp(wM.steerAngle, 0f, ref currentvel, 1f);
			}
			// At 25 degrees per second, the 20 degree limit is reached after 0.8 seconds of held
			// input.
			if (wM.steerAngle > maxangle)
			{
				wM.steerAngle = maxangle;
			}
			if (wM.steerAngle < -maxangle)
			{
				wM.steerAngle = -maxangle;
			}
			// Torque is ten times the thrstick z angle, so 30 degrees gives 300 on each wheel.
			wl.motorTorque = 10f * thrstick.transform.localEulerAngles.z;
			wr.motorTorque = 10f * thrstick.transform.localEulerAngles.z;
		}
	}
}
