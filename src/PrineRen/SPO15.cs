/*
 * Drives a threat-warning display from trigger contacts, lighting bearing sectors for up to two
 * radars or missiles and distance bars for the first missile. OnTriggerStay fills two radar slots
 * and two missile slots by object name and sets the shared locked and shot flags. FixedUpdate
 * reads those flags and slots each physics step: it sets sector lights from the current yaw of two
 * pivots, sets distance bars, blinks the Tracking light while shot is set, and then turns each
 * pivot toward its target with AxisLookAtY. Because the pivots turn only after the lights are set,
 * the lights show the yaw reached on the previous step.
 */
using System;
using System.Reflection.Emit;
using UnityEngine;
using BepInEx;
using Sodalite;
using PrineRen;
using Sodalite.Api;

namespace PrineRen
{
	/// <summary>
	/// Every indicator is a GameObject that is switched on or off with SetActive. The state lives
	/// in the fields below and is shared between the trigger callback and the physics update.
	/// </summary>
	public class SPO15 : MonoBehaviour
	{
		public GameObject MainRadarType;
		public GameObject RadarType;
		public GameObject Ready;
		/// <summary>
		/// R1 to R16 are distance bars for MissileMain in steps of 100 units. R1 lights for a
		/// distance above 1500 and up to 1600, and R16 lights for a distance above 0 and up to 100.
		/// A distance over 1600 lights no bar.
		/// </summary>
		public GameObject R1;
		public GameObject R2;
		public GameObject R3;
		public GameObject R4;
		public GameObject R5;
		public GameObject R6;
		public GameObject R7;
		public GameObject R8;
		public GameObject R9;
		public GameObject R10;
		public GameObject R11;
		public GameObject R12;
		public GameObject R13;
		public GameObject R14;
		public GameObject R15;
		public GameObject R16;
		/// <summary>
		/// These sectors are driven by the yaw of Y. The R names cover yaw above 0 up to 110, in
		/// bands ending at 20, 40, 70 and 110. The L names cover 250 up to just below 360, in bands
		/// starting at 340, 320, 290 and 250.
		/// </summary>
		public GameObject R10D;
		public GameObject R30D;
		public GameObject R50D;
		public GameObject R90D;
		public GameObject L10D;
		public GameObject L30D;
		public GameObject L50D;
		public GameObject L90D;
		/// <summary>
		/// These are the same sector bands with the M suffix, driven by the yaw of MainY instead of
		/// Y.
		/// </summary>
		public GameObject R10DM;
		public GameObject R30DM;
		public GameObject R50DM;
		public GameObject R90DM;
		public GameObject L10DM;
		public GameObject L30DM;
		public GameObject L50DM;
		public GameObject L90DM;
		/// <summary>
		/// This light is switched on in both the locked branch and the shot branch of FixedUpdate.
		/// </summary>
		public GameObject UPnLOW;
		public GameObject Tracking;
		/// <summary>
		/// The rear lights follow the same bands for MainY and Y. The right one lights for yaw
		/// above 110 and below 180, and the left one for yaw above 180 and below 250.
		/// </summary>
		public GameObject MainRearRight;
		public GameObject MainRearLeft;
		public GameObject RearRight;
		public GameObject RearLeft;
		/// <summary>
		/// These slots are filled only at run time by OnTriggerStay. SAMRADARMain and MissileMain
		/// take the first matching contact, and SAMRADAR and Missile take a later, different one.
		/// </summary>
		[NonSerialized] public GameObject SAMRADARMain;
		[NonSerialized] public GameObject SAMRADAR;
		[NonSerialized] public GameObject MissileMain;
		[NonSerialized] public GameObject Missile;
		/// <summary>
		/// MainY and Y are the pivots that AxisLookAtY yaws toward targets. Their
		/// localEulerAngles.y, which Unity reports in the range 0 to 360, selects the sector
		/// lights.
		/// </summary>
		public GameObject MainY;
		public GameObject Y;

		/// <summary>
		/// cd is the blink countdown in seconds used while shot is set, and it resets to 0.15 each
		/// time it runs out.
		/// </summary>
		public bool tracking; public bool locked = false; public bool shot = false; public float cd = 0.15f;

		/// <summary>
		/// Contacts are matched by exact GameObject name. A slot stays filled until the object it
		/// holds is destroyed, because Unity's == null test is true for destroyed objects. A radar
		/// contact sets locked. A missile contact clears locked and sets shot, so a missile seen
		/// after a radar stops the locked branch, and a later radar cannot set locked again while
		/// SAMRADARMain is filled.
		/// </summary>
		void OnTriggerStay(Collider other)
		{
			// The second radar slot takes only an object that differs from the first one, so the
			// same trigger staying in contact on later steps is not counted twice.
			if (SAMRADARMain == null) { if (other.gameObject.name == "RadarTrigger") { SAMRADARMain = other.gameObject; locked = true; } }
			else if (SAMRADARMain != null) { if (other.gameObject.name == "RadarTrigger") { if (SAMRADAR == null && other.gameObject != SAMRADARMain) { SAMRADAR = other.gameObject; locked = true; } } }
			// Missile slots work the same way as radar slots. The missile replaces the radar as
			// the reason the sector lights stay on, by switching locked off and shot on.
			if (MissileMain == null) { if (other.gameObject.name == "MissileCore") { MissileMain = other.gameObject; locked = false; shot = true; } }
			else if (MissileMain != null) { if (other.gameObject.name == "MissileCore") { if (Missile == null && other.gameObject != MissileMain) { Missile = other.gameObject; locked = false; shot = true; } } }
		}

		/// <summary>
		/// Each step runs in this order: sector lights while locked, clearing when neither shot nor
		/// tracking, distance bars and blinking while shot, the Tracking light, pivot aiming, and
		/// finally resetting state for targets that have gone.
		/// </summary>
		void FixedUpdate()
		{
			// Setting tracking here keeps the clearing block below from running in the same step
			// while a radar is locked.
			if (locked == true)
			{
				tracking = true;
				UPnLOW.SetActive(true);
				// Each pair of lines turns one light on inside its band and off outside it, so
				// each light matches the current yaw. For example, a yaw of 200 lights RearLeft
				// and no other light for Y, and a yaw of 30 lights only R30D. A yaw of exactly 0
				// or 180 lights no light in this group.
				if (Y.transform.localEulerAngles.y > 180) if (Y.transform.localEulerAngles.y < 250) { RearLeft.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 180 || Y.transform.localEulerAngles.y >= 250) { RearLeft.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 180) if (Y.transform.localEulerAngles.y > 110) { RearRight.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 180 || Y.transform.localEulerAngles.y <= 110) { RearRight.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 360) if (Y.transform.localEulerAngles.y >= 340) { L10D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 360 || Y.transform.localEulerAngles.y < 340) { L10D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 340) if (Y.transform.localEulerAngles.y >= 320) { L30D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 340 || Y.transform.localEulerAngles.y < 320) { L30D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 320) if (Y.transform.localEulerAngles.y >= 290) { L50D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 320 || Y.transform.localEulerAngles.y < 290) { L50D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 290) if (Y.transform.localEulerAngles.y >= 250) { L90D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 290 || Y.transform.localEulerAngles.y < 250) { L90D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 0) if (Y.transform.localEulerAngles.y <= 20) { R10D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 0 || Y.transform.localEulerAngles.y > 20) { R10D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 20) if (Y.transform.localEulerAngles.y <= 40) { R30D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 20 || Y.transform.localEulerAngles.y > 40) { R30D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 40) if (Y.transform.localEulerAngles.y <= 70) { R50D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 40 || Y.transform.localEulerAngles.y > 70) { R50D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 70) if (Y.transform.localEulerAngles.y <= 110) { R90D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 70 || Y.transform.localEulerAngles.y > 110) { R90D.SetActive(false); }
				// These are the same bands applied to MainY and its M-suffixed lights, which track
				// the first radar or missile.
				if (MainY.transform.localEulerAngles.y > 180) if (MainY.transform.localEulerAngles.y < 250) { MainRearLeft.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 180 || MainY.transform.localEulerAngles.y >= 250) { MainRearLeft.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 180) if (MainY.transform.localEulerAngles.y > 110) { MainRearRight.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 180 || MainY.transform.localEulerAngles.y <= 110) { MainRearRight.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 360) if (MainY.transform.localEulerAngles.y >= 340) { L10DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 360 || MainY.transform.localEulerAngles.y < 340) { L10DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 340) if (MainY.transform.localEulerAngles.y >= 320) { L30DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 340 || MainY.transform.localEulerAngles.y < 320) { L30DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 320) if (MainY.transform.localEulerAngles.y >= 290) { L50DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 320 || MainY.transform.localEulerAngles.y < 290) { L50DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 290) if (MainY.transform.localEulerAngles.y >= 250) { L90DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 290 || MainY.transform.localEulerAngles.y < 250) { L90DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 0) if (MainY.transform.localEulerAngles.y <= 20) { R10DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 0 || MainY.transform.localEulerAngles.y > 20) { R10DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 20) if (MainY.transform.localEulerAngles.y <= 40) { R30DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 20 || MainY.transform.localEulerAngles.y > 40) { R30DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 40) if (MainY.transform.localEulerAngles.y <= 70) { R50DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 40 || MainY.transform.localEulerAngles.y > 70) { R50DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 70) if (MainY.transform.localEulerAngles.y <= 110) { R90DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 70 || MainY.transform.localEulerAngles.y > 110) { R90DM.SetActive(false); }
			}
			// With no lock and no missile, every sector and rear light is switched off. This block
			// is skipped while shot is set, even during the blink phases where tracking is false.
			if (shot == false && tracking == false)
			{
				R10D.SetActive(false);
				L10D.SetActive(false);
				R10DM.SetActive(false);
				L10DM.SetActive(false);
				R30D.SetActive(false);
				L30D.SetActive(false);
				R30DM.SetActive(false);
				L30DM.SetActive(false);
				R50D.SetActive(false);
				L50D.SetActive(false);
				R50DM.SetActive(false);
				L50DM.SetActive(false);
				R90D.SetActive(false);
				L90D.SetActive(false);
				R90DM.SetActive(false);
				L90DM.SetActive(false);
				RearLeft.SetActive(false);
				RearRight.SetActive(false);
				MainRearLeft.SetActive(false);
				MainRearRight.SetActive(false);
			}
			// Time.deltaTime inside FixedUpdate gives the fixed step. With a 0.02 s step, cd falls
			// 0.15, 0.13, down to 0.01 after seven steps and reaches -0.01 on the eighth step. At
			// that point tracking flips, so the Tracking light changes state about every eight
			// steps.
			if (shot == true)
			{
				UPnLOW.SetActive(true);
				cd -= Time.deltaTime;
				if (cd <= 0)
				{
					cd = 0.15f;
					tracking = !tracking;
				}
				if (MissileMain != null)
				{
					// Distance is measured from this component's object to MissileMain. The bands
					// are open at the bottom and closed at the top. For example, a distance of
					// 1450 lights only R2, and exactly 1500 also lights R2, because R1 needs a
					// distance above 1500.
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1500 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1600) { R1.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1500 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1600) { R1.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1400 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1500) { R2.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1400 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1500) { R2.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1300 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1400) { R3.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1300 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1400) { R3.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1200 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1300) { R4.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1200 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1300) { R4.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1100 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1200) { R5.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1100 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1200) { R5.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1000 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1100) { R6.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1000 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1100) { R6.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 900 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 1000) { R7.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 900 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 1000) { R7.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 800 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 900) { R8.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 800 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 900) { R8.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 700 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 800) { R9.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 700 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 800) { R9.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 600 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 700) { R10.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 600 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 700) { R10.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 500 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 600) { R11.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 500 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 600) { R11.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 400 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 500) { R12.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 400 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 500) { R12.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 300 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 400) { R13.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 300 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 400) { R13.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 200 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 300) { R14.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 200 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 300) { R14.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 100 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 200) { R15.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 100 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 200) { R15.SetActive(false); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 0 && Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 100) { R16.SetActive(true); }
					if (Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) <= 0 || Vector3.Distance(gameObject.transform.position, MissileMain.transform.position) > 100) { R16.SetActive(false); }
				}
				// The sector logic is repeated here because a missile contact clears locked.
				// Without this, the sector lights would freeze once a missile was seen.
				if (Y.transform.localEulerAngles.y > 180) if (Y.transform.localEulerAngles.y < 250) { RearLeft.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 180 || Y.transform.localEulerAngles.y >= 250) { RearLeft.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 180) if (Y.transform.localEulerAngles.y > 110) { RearRight.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 180 || Y.transform.localEulerAngles.y <= 110) { RearRight.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 360) if (Y.transform.localEulerAngles.y >= 340) { L10D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 360 || Y.transform.localEulerAngles.y < 340) { L10D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 340) if (Y.transform.localEulerAngles.y >= 320) { L30D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 340 || Y.transform.localEulerAngles.y < 320) { L30D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 320) if (Y.transform.localEulerAngles.y >= 290) { L50D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 320 || Y.transform.localEulerAngles.y < 290) { L50D.SetActive(false); }
				if (Y.transform.localEulerAngles.y < 290) if (Y.transform.localEulerAngles.y >= 250) { L90D.SetActive(true); }
				if (Y.transform.localEulerAngles.y >= 290 || Y.transform.localEulerAngles.y < 250) { L90D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 0) if (Y.transform.localEulerAngles.y <= 20) { R10D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 0 || Y.transform.localEulerAngles.y > 20) { R10D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 20) if (Y.transform.localEulerAngles.y <= 40) { R30D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 20 || Y.transform.localEulerAngles.y > 40) { R30D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 40) if (Y.transform.localEulerAngles.y <= 70) { R50D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 40 || Y.transform.localEulerAngles.y > 70) { R50D.SetActive(false); }
				if (Y.transform.localEulerAngles.y > 70) if (Y.transform.localEulerAngles.y <= 110) { R90D.SetActive(true); }
				if (Y.transform.localEulerAngles.y <= 70 || Y.transform.localEulerAngles.y > 110) { R90D.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 180) if (MainY.transform.localEulerAngles.y < 250) { MainRearLeft.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 180 || MainY.transform.localEulerAngles.y >= 250) { MainRearLeft.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 180) if (MainY.transform.localEulerAngles.y > 110) { MainRearRight.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 180 || MainY.transform.localEulerAngles.y <= 110) { MainRearRight.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 360) if (MainY.transform.localEulerAngles.y >= 340) { L10DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 360 || MainY.transform.localEulerAngles.y < 340) { L10DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 340) if (MainY.transform.localEulerAngles.y >= 320) { L30DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 340 || MainY.transform.localEulerAngles.y < 320) { L30DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 320) if (MainY.transform.localEulerAngles.y >= 290) { L50DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 320 || MainY.transform.localEulerAngles.y < 290) { L50DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y < 290) if (MainY.transform.localEulerAngles.y >= 250) { L90DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y >= 290 || MainY.transform.localEulerAngles.y < 250) { L90DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 0) if (MainY.transform.localEulerAngles.y <= 20) { R10DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 0 || MainY.transform.localEulerAngles.y > 20) { R10DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 20) if (MainY.transform.localEulerAngles.y <= 40) { R30DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 20 || MainY.transform.localEulerAngles.y > 40) { R30DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 40) if (MainY.transform.localEulerAngles.y <= 70) { R50DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 40 || MainY.transform.localEulerAngles.y > 70) { R50DM.SetActive(false); }
				if (MainY.transform.localEulerAngles.y > 70) if (MainY.transform.localEulerAngles.y <= 110) { R90DM.SetActive(true); }
				if (MainY.transform.localEulerAngles.y <= 70 || MainY.transform.localEulerAngles.y > 110) { R90DM.SetActive(false); }

			}
			else if (shot != true || MissileMain == null)
			{
				// This branch is reached whenever shot is false, and it switches every distance
				// bar off.
				R1.SetActive(false);
				R2.SetActive(false);
				R3.SetActive(false);
				R4.SetActive(false);
				R5.SetActive(false);
				R6.SetActive(false);
				R7.SetActive(false);
				R8.SetActive(false);
				R9.SetActive(false);
				R10.SetActive(false);
				R11.SetActive(false);
				R12.SetActive(false);
				R13.SetActive(false);
				R14.SetActive(false);
				R15.SetActive(false);
				R16.SetActive(false);
			}
			if (tracking == true)
			{
				// The Tracking light mirrors the tracking flag every step, including the blinking
				// driven by cd.
				Tracking.SetActive(true);
			}
			else if (tracking == false)
			{
				Tracking.SetActive(false);
			}
			// A missile in a slot takes priority over a radar for aiming that pivot. MainY follows
			// SAMRADARMain only while MissileMain is empty.
			if (MissileMain == null)
			{
				if (SAMRADARMain != null)
				{
					AxisLookAtY(MainY.transform, SAMRADARMain.transform.position, Vector3.forward);
				}
			}
			// Y follows the second radar only while the second missile slot is empty.
			if (Missile == null)
			{
				if (SAMRADAR != null)
				{
					AxisLookAtY(Y.transform, SAMRADAR.transform.position, Vector3.forward);
				}
			}
			if (MissileMain != null)
			{
				AxisLookAtY(MainY.transform, MissileMain.transform.position, Vector3.forward);
			}
			if (Missile != null)
			{
				AxisLookAtY(Y.transform, Missile.transform.position, Vector3.forward);
			}
			// When the first radar is destroyed or never appeared, the second radar slot and both
			// lock flags are cleared. The missile slots are not touched here.
			if (SAMRADARMain == null)
			{
				SAMRADAR = null;
				tracking = false;
				locked = false;
			}
			// With no missile, this runs every step and clears tracking after the Tracking light
			// was already set above. So in the next step tracking starts false and is set again
			// only by the locked branch, which means the sector clearing at the top of FixedUpdate
			// depends on locked alone.
			if (MissileMain == null)
			{
				Missile = null;
				shot = false;
				tracking = false;
			}
		}
		/// <summary>
		/// Turns tr_self by the shortest rotation that points its local directionAxis at lookPos,
		/// using the cross product as the axis and the angle between the two directions. It then
		/// keeps only the local x angle, so the result is a pure pitch.
		/// </summary>
		void AxisLookAtX(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
		{
			var preRotation = tr_self.rotation;
			var lookDir = lookPos - tr_self.position;
			var dir = tr_self.rotation * directionAxis;
			var axis = Vector3.Cross(dir, lookDir).normalized;
			var angle = Vector3.Angle(dir, lookDir);
			tr_self.rotation = Quaternion.AngleAxis(angle, axis) * preRotation;
			tr_self.localEulerAngles = new Vector3(tr_self.localEulerAngles.x, 0, 0);
		}
		/// <summary>
		/// This is the same shortest-arc turn as AxisLookAtX, but it keeps only the local y angle.
		/// For example, with Vector3.forward as the axis and a target level and directly to the
		/// right of the pivot, the yaw becomes 90. That yaw lights R90D or R90DM on the next step.
		/// </summary>
		void AxisLookAtY(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
		{
			var preRotation = tr_self.rotation;
			var lookDir = lookPos - tr_self.position;
			var dir = tr_self.rotation * directionAxis;
			var axis = Vector3.Cross(dir, lookDir).normalized;
			var angle = Vector3.Angle(dir, lookDir);
			tr_self.rotation = Quaternion.AngleAxis(angle, axis) * preRotation;
			tr_self.localEulerAngles = new Vector3(0, tr_self.localEulerAngles.y, 0);
		}
	}
}
