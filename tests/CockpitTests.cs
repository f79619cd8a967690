/*
 * Cockpit start-up and instrument behaviour tests for several aircraft and helicopter scripts.
 * Each test builds one component with the base class helpers (Wire, Idle, Obj, Prefab), moves its
 * inputs by turning objects, flipping m_isLargeAperture or setting fields, then advances frames
 * and asserts on lights, sounds, rotor speeds and active objects. Several tests chain states in
 * one method, so each later assertion depends on the state the earlier steps left behind. Rotor
 * speed is read and written through ROT.angularVelocity.y, which both drives the scripts and is
 * what they set.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using UnityEngine.Windows.Speech;
using Xunit;

public class CockpitTests : Scene
{
	/// <summary>
	/// Emission colour the panel materials are expected to show once lit; compared exactly against
	/// M7's _EmissionColor.
	/// </summary>
	static readonly Vector4 Lit = new Vector4(0.8f, 0.6f, 0.6f, 1f);

	[Fact]
	public void ColdstartLightsThePanelEveryOtherStepAndIgnores45()
	{
		// Reflection turns every field ending in "_rot" to 60 degrees before the first frame, so
		// all switches start past the 45 degree boundary and only battery_rot changes afterwards.
		var c = Wire<coldstart>(s => { foreach (var f in typeof(coldstart).GetFields()) if (f.Name.EndsWith("_rot")) Turn((GameObject)f.GetValue(s), 60f); });
		Frames(2);
		Turn(c.battery_rot, 10f);
		Frames(2);
		Assert.True(c.rectifier.activeSelf);
		Assert.False(c.batterygeo.activeSelf);
		Assert.Equal(Lit, c.M7.GetVector("_EmissionColor"));
		// Exactly 45 must count as no change: rectifier stays active through four frames, so the
		// boundary is not treated as a crossing in either direction.
		Turn(c.battery_rot, 45f);
		Frames(4);
		Assert.True(c.rectifier.activeSelf);
		// Going back past 45 to 60 shuts the panel off, and M1 is expected to lose its emission
		// entirely, all four channels zero.
		Turn(c.battery_rot, 60f);
		Frames(2);
		Assert.False(c.rectifier.activeSelf);
		Assert.Equal(new Vector4(0f, 0f, 0f, 0f), c.M1.GetVector("_EmissionColor"));
	}

	[Fact]
	public void Coldstart2BatteriesLightThePanelAndRotorSetsTheSound()
	{
		var c = Wire<coldstart2>(s => s.tb = Idle<tailbreak>());
		// Both batteries cleared (false) together are what light the panel; clearing just one is
		// not enough, as the later step with Batt2 shows.
		c.Batt1.m_isLargeAperture = c.Batt2.m_isLargeAperture = false;
		// At 750 the expected HI volume and LO pitch are both 0.5, so this rotor speed is the
		// point where the two sounds cross over.
		c.ROT.angularVelocity.y = 750f;
		Frames();
		Assert.Equal(1f, c.M3.GetFloat("_EmissionWeight"));
		Assert.True(c.warnaudiobase.activeSelf);
		Assert.Equal(0.5f, c.HI.volume, 3);
		Assert.Equal(0.5f, c.LO.pitch, 3);
		// Setting Batt2 back to true with Batt1 still clear turns M3 dark and the warning audio
		// off.
		c.Batt2.m_isLargeAperture = true;
		Frames();
		Assert.Equal(0f, c.M3.GetFloat("_EmissionWeight"));
		Assert.False(c.warnaudiobase.activeSelf);
	}

	[Fact]
	public void Coldstart2ClampsTargetRpm()
	{
		var c = Wire<coldstart2>(s => s.tb = Idle<tailbreak>());
		c.EngineSwitch.m_isLargeAperture = false;
		// Any target above 2000 is expected to come back as exactly 2000 after one frame.
		c.TargRPM = 5000f;
		Frames();
		Assert.Equal(2000f, c.TargRPM);
		// A failed start with a nearly expired cd and an almost stopped rotor (0.5) is expected to
		// clear within two frames.
		c.StartFailed = true;
		c.cd = 0.01f;
		c.ROT.angularVelocity.y = 0.5f;
		Frames(2);
		Assert.False(c.StartFailed);
	}

	[Fact]
	public void Coldstart2SimplifiedStartsOnThreeSwitchesAndLocksOutWithoutBattery()
	{
		// IsSimplified must be set in the Wire callback so the component sees it before its first
		// frame.
		var c = Wire<coldstart2>(s => { s.IsSimplified = true; s.tb = Idle<tailbreak>(); });
		// Only these five switches are cleared; the test expects them alone to be enough for the
		// simplified start.
		foreach (var f in new[] { c.Batt1, c.Rect1, c.Gen1, c.Engine, c.EngineLever }) f.m_isLargeAperture = false;
		Frames(10);
		Assert.True(c.APUStart.isPlaying && c.isOn);
		Assert.True(c.ROT.angularVelocity.y > 0f);
		// The second rotor-driven object is expected to mirror ROT's speed exactly.
		Assert.Equal(c.ROT.angularVelocity.y, c.RotLeanPlate2.angularVelocity.y);
		// Setting Batt1 back to true while running locks the APU out and also forces the Engine
		// switch back to true.
		c.Batt1.m_isLargeAperture = true;
		Frames();
		Assert.True(c.APULock && c.Engine.m_isLargeAperture);
	}

	[Fact]
	public void Coldstart3StartsTheApuOnceAndSpoolsTheRotor()
	{
		var c = Wire<coldstart3>();
		foreach (var f in new[] { c.Batt1, c.Rect1, c.Gen1, c.Engine, c.EngineLever }) f.m_isLargeAperture = false;
		Frames(10);
		// APUStarted is the flag that keeps the start from repeating; the later frames only check
		// that the rotor keeps spooling.
		Assert.True(c.APUStart.isPlaying && c.APUStarted);
		float y = c.ROT.angularVelocity.y;
		Frames(10);
		// y is sampled after ten frames, so the second check proves the speed is still rising, not
		// merely non-zero.
		Assert.True(y > 0f && c.ROT.angularVelocity.y > y);
	}

	/// <summary>
	/// The throttle collider is put on the throttle object itself and the stick collider on a fresh
	/// object, since the tests read both colliders' enabled state.
	/// </summary>
	static MIG29ACS Mig() => Wire<MIG29ACS>(s => { s.throttlecol = s.throttle.AddComponent<BoxCollider>(); s.stickcol = Obj().AddComponent<BoxCollider>(); });

	[Fact]
	public void Mig29StartsWithAllSwitchesAndShutsDownOnBattery()
	{
		var c = Mig();
		// Battery plus all six buttons and the start button are cleared together; the test expects
		// that set to bring up HUD and lights.
		foreach (var f in new[] { c.battery, c.butt1, c.butt2, c.butt3, c.butt4, c.butt5, c.butt6, c.StartBut }) f.m_isLargeAperture = false;
		// Loop volumes start at 1 so the later shutdown can be seen as a fall below 1.
		c.engineloopL.volume = c.engineloopR.volume = 1f;
		Frames();
		Assert.True(c.HUD.activeSelf && c.lightL.activeSelf && !c.csEnd);
		Assert.True(c.throttlecol.enabled && c.stickcol.enabled);
		// Setting the battery back to true alone ends the sequence: csEnd becomes true and both
		// engine loops fade within twenty frames.
		c.battery.m_isLargeAperture = true;
		Frames(20);
		Assert.True(c.csEnd);
		Assert.True(c.engineloopL.volume < 1f && c.engineloopR.volume < 1f);
	}

	[Fact]
	public void Mig29MasterLeverFlipsAllSevenSwitches()
	{
		var c = Mig();
		c.lever.m_isLargeAperture = false;
		// Flipsight at 50 degrees is expected to push the master lever and all seven switches it
		// drives to false in one frame.
		Turn(c.lever.Flipsight, 50f);
		Frames();
		Assert.All(new[] { c.battery, c.butt1, c.butt2, c.butt3, c.butt4, c.butt5, c.butt6 }, f => Assert.False(f.m_isLargeAperture));
		Assert.False(c.lever.m_isLargeAperture);
		// At 90 the lever flips back to true; the test only checks the lever, not the seven
		// switches.
		Turn(c.lever.Flipsight, 90f);
		Frames();
		Assert.True(c.lever.m_isLargeAperture);
	}

	/// <summary>
	/// Builds an F-14 cockpit with idle radar, pod and radar rotator so their enabled state can be
	/// checked, colliders for both engine starters and the throttle, and the air supply trigger
	/// prefab registered under a known name.
	/// </summary>
	static F14BCS Tomcat() => Wire<F14BCS>(s =>
	{
		s.radar = Idle<AIM54guide>();
		s.pod = Idle<LanternPod>();
		s.RR = Idle<RadarRot>();
		s.escolL = Obj().AddComponent<BoxCollider>();
		s.escolR = Obj().AddComponent<BoxCollider>();
		s.throttlecol = s.throttle.AddComponent<BoxCollider>();
		Prefab<Transform>("F14BConnectAirTrig", out s.airsupplyTrig);
		// Left air connection and both engine loops start off, so every later change is caused by
		// the test.
		s.airconL.SetActive(false);
		s.engineloopL.volume = s.engineloopR.volume = 0f;
	});

	[Fact]
	public void F14ChiefConnectsAirAndTheLeftEngineStarts()
	{
		var c = Tomcat();
		Frames();
		c.enginestartL.m_isLargeAperture = false;
		// The spoken phrase must match exactly, punctuation included, for the recognizer to fire.
		KeywordRecognizer.Say("Chief, Connect Air Supply.");
		Frames(5);
		// The "(Clone)" suffix shows the air supply trigger was instantiated from the registered
		// prefab.
		Assert.NotNull(GameObject.Find("F14BConnectAirTrig(Clone)"));
		Assert.True(c.airconL.activeSelf && c.escolL.enabled && c.isLeftOn);
		Assert.True(c.esL.activeSelf && c.engineloopL.volume > 0f);
	}

	[Fact]
	public void F14AirIsNotConnectedWhileMoving()
	{
		var c = Tomcat();
		// Forward speed of 5 on the plane body is expected to block the air connection; kinematic
		// keeps physics from changing that velocity.
		c.PlaneRig.velocity = new Vector3(0f, 0f, 5f);
		c.PlaneRig.isKinematic = true;
		Frames();
		KeywordRecognizer.Say("Chief, Connect Air Supply.");
		Frames(2);
		Assert.False(c.airconL.activeSelf || c.isLeftOn);
	}

	[Fact]
	public void F14BothEnginesEnableRadarAndStopShutsDown()
	{
		var c = Tomcat();
		// Both loops at full volume are what enable radar, pod, radar rotator and throttle
		// collider in one frame.
		c.engineloopL.volume = c.engineloopR.volume = 1f;
		Frames();
		Assert.True(c.radar.enabled && c.pod.enabled && c.RR.enabled && c.throttlecol.enabled);
		// L's z spin is pinned at -5000 while running; after shutdown it must lie between -5000
		// and 0, so it winds down rather than jumping.
		Assert.Equal(-5000f, c.L.angularVelocity.z);
		Turn(c.enginestop.Flipsight, 60f);
		// 150 frames gives the shutdown time to finish; the right loop is expected below 0.9 and
		// the left air connection off.
		Frames(150);
		Assert.True(c.csEnd && c.engineloopR.volume < 0.9f);
		Assert.False(c.radar.enabled || c.throttlecol.enabled || c.airconL.activeSelf);
		Assert.InRange(c.L.angularVelocity.z, -5000f, 0f);
	}

	[Fact]
	public void ControlComponentSwapsOnCrossing45()
	{
		// Rot starts at 60, above 45, so the first frame shows Comp2 and hides Comp; turning to 30
		// swaps them back.
		var c = Wire<control_component>(s => Turn(s.Rot, 60f));
		Frames();
		Assert.False(c.Comp.activeSelf);
		Assert.True(c.Comp2.activeSelf);
		Turn(c.Rot, 30f);
		Frames();
		Assert.True(c.Comp.activeSelf);
		Assert.False(c.Comp2.activeSelf);
	}

	[Fact]
	public void EngineStartActivateEnablesTheDamagePartsOnlyWhileRunning()
	{
		var c = Wire<EngineStartActivate>(s =>
		{
			s.delete = Idle<ScreenShakeVR>();
			s.damagetail = Idle<ScreenShakeVR>();
			s.tailbreak = Idle<ScreenShakeVR>();
			// Engine switch on (60) with lever low (10) is the only combination the test expects
			// to enable all three parts.
			Turn(s.engineswitch, 60f);
			Turn(s.lever, 10f);
		});
		Frames();
		Assert.True(c.delete.enabled && c.damagetail.enabled && c.tailbreak.enabled);
		Turn(c.lever, 60f);
		Frames();
		Assert.False(c.delete.enabled || c.damagetail.enabled || c.tailbreak.enabled);
		// With tailbreak null, lowering the lever again must not re-enable delete, so a missing
		// tailbreak keeps the parts off.
		c.tailbreak = null;
		Turn(c.lever, 10f);
		Frames();
		Assert.False(c.delete.enabled);
	}

	[Fact]
	public void LilFansSpinUpAndStopOnTouch()
	{
		var c = Wire<lilFans>(s => Turn(s.switchfan, 60f));
		// Sixty frames lets the fan spin past 750 and switch from the low to the high sound.
		Frames(60);
		Assert.True(c.fan.angularVelocity.y > 750f);
		Assert.True(c.onsound.activeSelf && c.fanhi.activeSelf && !c.fanlo.activeSelf);
		// Any collider staying in the trigger stops the fan at once and swaps back to the low
		// sound.
		c.SendMessage("OnTriggerStay", Obj().AddComponent<BoxCollider>());
		Frames();
		Assert.Equal(0f, c.fan.angularVelocity.y);
		Assert.True(c.fanlo.activeSelf);
	}

	[Fact]
	public void RandomSpeechSpawnsOncePerCrossing()
	{
		// The template speech object is tagged so its copies can be counted by tag.
		var c = Wire<RandomSpeech>(s => s.speech.tag = "speech");
		// Subtracts one for the template itself, so the count is copies spawned by the component.
		int Copies() => GameObject.FindGameObjectsWithTag("speech").Length - 1;
		Frames();
		Assert.Equal(0, Copies());
		Turn(c.rot, 60f);
		Frames(3);
		Assert.Equal(1, Copies());
		// Going below 45 and back above is a fresh crossing and spawns exactly one more copy.
		Turn(c.rot, 10f);
		Frames();
		Turn(c.rot, 60f);
		Frames();
		Assert.Equal(2, Copies());
		// With reverse set, crossing downward is expected to spawn nothing, leaving the count at
		// 2.
		c.reverse = true;
		Turn(c.rot, 10f);
		Frames();
		Assert.Equal(2, Copies());
	}

	[Fact]
	public void VoiceDisengageWaitsForTheClip()
	{
		// cdtarg of 0.1 is short, so ten frames are enough for the wait to elapse while the clip
		// still plays; obj must stay active until the clip stops.
		var c = Wire<VoiceDisengage>(s => s.cdtarg = 0.1f);
		c.au.Play();
		Frames(10);
		Assert.True(c.obj.activeSelf);
		c.au.Stop();
		Frames();
		Assert.False(c.obj.activeSelf);
	}

	[Fact]
	public void LiveryTogglePicksLiveryByHeightAndDimsOnCrash()
	{
		var c = Wire<LiveryToggle>(s => s.tb = Idle<tailbreak>());
		// piece's local height selects the livery: 1.5 is expected to pick lv2, 3.2 to pick lv4.
		c.piece.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		Frames();
		Assert.True(c.lv2 && !c.lv1);
		Assert.Same(c.tx2_1, c.mt1.GetTexture("_MainTex"));
		Assert.Same(c.tx2_6, c.mt6.GetTexture("_MainTex"));
		Assert.True(c.NewDoor1.activeSelf && c.NewNose.activeSelf);
		Assert.False(c.OldDoor1.activeSelf || c.CheekArmor.activeSelf);
		c.piece.transform.localPosition = new Vector3(0f, 3.2f, 0f);
		Frames();
		Assert.True(c.lv4 && c.FuturisticKit.activeSelf);
		// Only lv4 lights mt6 (weight 1); a crash reported through tb drops it back to 0.
		Assert.Equal(1f, c.mt6.GetFloat("_EmissionWeight"));
		c.tb.crashed = true;
		Frames();
		Assert.Equal(0f, c.mt6.GetFloat("_EmissionWeight"));
	}

	[Fact]
	public void AngleWarningSoundsPastTheAngleWithGearDown()
	{
		// Gear at 90 means down here; obj at 45 is past the warning angle, and the expected pitch
		// at that angle is 2.
		var c = Wire<AngleWarning>(s => { Turn(s.gear, 90f); Turn(s.obj, 45f); });
		Frames();
		Assert.True(c.warning.activeSelf);
		Assert.Equal(2f, c.audioS.pitch, 3);
		Turn(c.obj, 10f);
		Frames();
		Assert.False(c.warning.activeSelf);
		// Below the angle the pitch resets to exactly 1.
		Assert.Equal(1f, c.audioS.pitch);
	}

	[Fact]
	public void LeanPlate2HidesWithItsReference()
	{
		var c = Wire<LeanPlate2>();
		Frames();
		Assert.True(c.thisobj.activeSelf);
		c.refobj.SetActive(false);
		Frames();
		Assert.False(c.thisobj.activeSelf);
	}

	[Fact]
	public void RotorSizeChangerEasesTowardTheSpinningSize()
	{
		// coldstart2 is left idle and only its ROT is supplied, so RotorSizeChanger reads a speed
		// the test sets directly.
		var cs = Idle<coldstart2>();
		cs.ROT = Obj().AddComponent<RotateOverTime>();
		var c = Wire<RotorSizeChanger>(s => { s.CS = cs; s.size1 = Vector3.one; s.size2 = new Vector3(2f, 2f, 2f); });
		cs.ROT.angularVelocity.y = 600f;
		Frames(10);
		float grown = c.transform.localScale.x;
		// After ten frames at 600 the scale must lie strictly between size1 and size2, showing an
		// eased approach rather than a jump.
		Assert.InRange(grown, 1.01f, 1.99f);
		cs.ROT.angularVelocity.y = 100f;
		Frames(10);
		Assert.True(c.transform.localScale.x < grown);
	}

	[Fact]
	public void RotorLeanPlateAimsTheLeverWithinItsLimits()
	{
		// From the origin, a target at (0,-1,1) lies 45 degrees below the forward axis, which is
		// the expected lever pitch with no limit applied.
		var c = Wire<RotorLeanPlate>(s => { s.haveX = true; s.Targ.transform.position = new Vector3(0f, -1f, 1f); });
		Frames();
		Assert.Equal(45f, c.Lever.transform.localEulerAngles.x, 2);
		// Uplimit 30 caps the 45 degree pitch to 30 and leaves yaw at 0.
		c.Uplimit = 30f;
		Frames(2);
		Assert.Equal(30f, c.Lever.transform.localEulerAngles.x, 2);
		Assert.Equal(0f, c.Lever.transform.localEulerAngles.y, 2);
		c.Downlimit = -20f;
		// A target tan(10°) above forward asks for -10 degrees; with Downlimit at -20 it passes
		// unclamped and Unity reports it as 350.
		c.Targ.transform.position = new Vector3(0f, Mathf.Tan(10f * Mathf.Deg2Rad), 1f);
		Frames(2);
		Assert.Equal(350f, c.Lever.transform.localEulerAngles.x, 2);
		// With only haveY, a target at (1,0,0.5) lies about 63 degrees to the side, so Uplimit 30
		// clamps the yaw to 30.
		var yaw = Wire<RotorLeanPlate>(s => { s.haveY = true; s.Uplimit = 30f; s.Downlimit = -30f; s.Targ.transform.position = new Vector3(1f, 0f, 0.5f); });
		Frames(2);
		Assert.Equal(30f, yaw.Lever.transform.localEulerAngles.y, 2);
	}

	[Fact]
	public void RadarRotSweepsAndStepsEachReturn()
	{
		// Starting Y at 4 lets one full sweep finish quickly: after twenty frames X reaches 4.2,
		// and by 120 frames Y has stepped back to 0 with X kept between 1 and 5.
		var c = Wire<RadarRot>(s => s.Y = 4f);
		Frames(20);
		Assert.Equal(4.2f, c.X, 3);
		Frames(100);
		Assert.Equal(0f, c.Y);
		Assert.InRange(c.X, 1f, 5f);
		// X and Y are mirrored into the local z of Xref and Yref every frame.
		Assert.Equal(c.X, c.Xref.transform.localPosition.z);
		Assert.Equal(c.Y, c.Yref.transform.localPosition.z);
	}

	[Fact]
	public void MpdCarriesThePlayerWhileTheDetectorIsInside()
	{
		var mm = Player();
		// SlotF and both colliders are supplied because the crash path disables col.
		var c = Wire<MPD>(s => { s.SlotF = true; s.col = Obj().AddComponent<BoxCollider>(); s.colsub = Obj().AddComponent<BoxCollider>(); });
		var torso = GM.CurrentPlayerBody.Torso;
		var detector = c.detector.AddComponent<BoxCollider>();
		// The detector staying in the trigger parents the player rig under the MPD and swaps the
		// body's torso for TempTorso; exiting restores both.
		c.SendMessage("OnTriggerStay", detector);
		Assert.Same(c.transform, mm.transform.parent);
		Assert.Same(c.TempTorso.transform, GM.CurrentPlayerBody.Torso);
		c.SendMessage("OnTriggerExit", detector);
		Assert.Null(mm.transform.parent);
		Assert.Same(torso, GM.CurrentPlayerBody.Torso);
		c.SendMessage("OnTriggerStay", detector);
		// Hiding GS is treated as a crash: the player is released, crashed set and col disabled.
		c.GS.SetActive(false);
		Frames();
		Assert.Null(mm.transform.parent);
		Assert.True(c.crashed && !c.col.enabled);
		var other = Obj("other vehicle");
		mm.transform.SetParent(other.transform);
		// Disabling the component must not touch a parent the player already took from another
		// vehicle.
		c.enabled = false;
		Assert.Same(other.transform, mm.transform.parent);
	}
}
