/*
 * Control input tests: hand and proxy positions are turned into stick, throttle and rudder angles,
 * and several helpers for brakes, gear, wings and autopilot are driven through their switches.
 * Grip puts a held interactive object in a chosen hand pose, Proxy instantiates a tagged proxy
 * prefab, Rotor supplies a coldstart2 with a given rotor speed, and Stab builds the AutoStab rig.
 * E reads an object's angles, which most assertions compare to exact degree values tied to the
 * hand offsets set up in each test. Releasing a grip is expected to return each hand under the
 * player rig and the controls to their rest angles.
 */
using FistVR;
using H3VRUtils.MonoScripts.VisualModifiers;
using PrineRen;
using UnityEngine;
using Xunit;

public class ControlTests : Scene
{
	/// <summary>
	/// Creates a grip; when a hand is given, the hand is first placed at the offset and yaw, then
	/// made to hold the grip, so components see a held grip from their first frame.
	/// </summary>
	static FVRInteractiveObject Grip(FVRViveHand hand = null, Vector3 at = default, float yaw = 0f)
	{
		var g = Obj("grip").AddComponent<FVRInteractiveObject>();
		if (hand != null)
		{
			hand.transform.position = at;
			hand.transform.eulerAngles = new Vector3(0f, yaw, 0f);
			Hold(g, hand);
		}
		return g;
	}

	static FVRObject Proxy(string id)
	{
		// The instantiated proxy is tagged "Player"; the FVRObject registered for it is what the
		// components spawn from.
		Prefab<Transform>(id, out FVRObject item).gameObject.tag = "Player";
		return item;
	}

	[Fact]
	public void RealStickPosesTheStickFromTheProxyAndRestsWithout()
	{
		var mm = Player();
		// The live proxy fields are cleared so the component has to spawn and find the proxy by
		// its clone name.
		var c = Wire<RealStick>(s => { s.objStick = Proxy("Stick"); s.StickName = "Stick(Clone)"; s.stickobj = Grip(); s.CstickObj = s.PstickObj = s.TrackedStick = null; });
		Frames();
		// With no hand on the stick, both axes rest at 15 degrees.
		Assert.Equal(new Vector3(15f, 0f, 0f), E(c.joystickX));
		Assert.Equal(new Vector3(0f, 15f, 0f), E(c.joystickY));
		// A right hand at (0.1,0,0.5) is expected to push X to 30 and Y to 10.
		mm.RightHand.transform.position = new Vector3(0.1f, 0f, 0.5f);
		Hold(c.stickobj, mm.Hands[1]);
		Frames(2);
		Assert.NotNull(c.PstickObj);
		Assert.Equal(new Vector3(30f, 0f, 0f), E(c.joystickX));
		Assert.Equal(10f, E(c.joystickY).y, 3);
		c.stickobj.ForceBreakInteraction();
		Frames(2);
		// Releasing the stick must return the right hand under the player rig and the stick to
		// rest.
		Assert.Same(mm.transform, mm.RightHand.transform.parent);
		Assert.Equal(new Vector3(15f, 0f, 0f), E(c.joystickX));
	}

	[Fact]
	public void RealStickAndThrottleTurnsHandOffsetsIntoAngles()
	{
		var mm = Player();
		var c = Wire<RealStickAndThrottle>(s =>
		{
			// Throttle hand sits 0.1 forward and stick hand at (0.05,0,0.5); these give the
			// expected 22.5 throttle, 30 pitch and 16.65 roll.
			s.throttleobj = Grip(mm.Hands[0], new Vector3(0f, 0f, 0.1f));
			s.stickobj = Grip(mm.Hands[1], new Vector3(0.05f, 0f, 0.5f));
		});
		Frames();
		Assert.Equal(22.5f, E(c.throttle).z, 3);
		Assert.Equal(30f, E(c.joystickX).x, 3);
		Assert.Equal(16.65f, E(c.joystickY).y, 2);
		c.stickobj.ForceBreakInteraction();
		c.throttleobj.ForceBreakInteraction();
		Frames();
		Assert.Equal(new Vector3(15f, 0f, 0f), E(c.joystickX));
		Assert.Equal(new Vector3(0f, 15f, 0f), E(c.joystickY));
		Assert.Same(mm.transform, mm.RightHand.transform.parent);
		Assert.Same(mm.transform, mm.LeftHand.transform.parent);
		// Passing the throttle from the left hand to the right moves the right hand under
		// throttlespace and returns the left to the rig.
		Hold(c.throttleobj, mm.Hands[0]);
		Frames();
		Hold(c.throttleobj, mm.Hands[1]);
		Frames();
		Assert.Same(mm.transform, mm.LeftHand.transform.parent);
		Assert.Same(c.throttlespace.transform, mm.RightHand.transform.parent);
	}

	[Fact]
	public void RealStickWithZAddsYawAndRestsMidRange()
	{
		var mm = Player();
		// The right hand is yawed 30 degrees, which maps directly onto joystickZ, while the 0.1
		// and 0.2 offsets give 20 and 10 on X and Y.
		var c = Wire<RealStickWithZ>(s => s.stickobj = Grip(mm.Hands[1], new Vector3(0.1f, 0f, 0.2f), 30f));
		Frames();
		Assert.Equal(new Vector3(0f, 30f, 0f), E(c.joystickZ));
		Assert.Equal(new Vector3(20f, 0f, 0f), E(c.joystickX));
		Assert.Equal(new Vector3(0f, 10f, 0f), E(c.joystickY));
		// Yawing the hand to 80 still yields 30, the largest Z this setup produces.
		mm.RightHand.transform.localEulerAngles = new Vector3(0f, 80f, 0f);
		Frames();
		Assert.Equal(30f, E(c.joystickZ).y, 3);
		// Grabbing with the other hand does not parent the right hand; after release Z rests at 25
		// rather than 0.
		Hold(c.stickobj, mm.Hands[0]);
		Frames();
		Assert.Same(mm.transform, mm.RightHand.transform.parent);
		c.stickobj.ForceBreakInteraction();
		Frames();
		Assert.Equal(new Vector3(0f, 25f, 0f), E(c.joystickZ));
	}

	[Fact]
	public void RealthrottleFollowsTheHandAndTouchpadPicksWeapons()
	{
		var mm = Player();
		var c = Wire<realthrottle>(s =>
		{
			s.objThrottle = Proxy("Throttle");
			s.ThrottleName = "Throttle(Clone)";
			s.CthrottleObj = s.PthrottleObj = s.TrackedThrottle = null;
			s.throttleobj = Grip(mm.Hands[0], new Vector3(0f, 0f, 0.1f));
			Turn(s.engineswitch, 60f);
		});
		// Touchpad (1,1) selects only Cannon; (0,-1) later clears Cannon and sets Rocket and
		// Flare.
		mm.Hands[0].Input.TouchpadAxes = new Vector2(1f, 1f);
		Frames(2);
		// The same 0.1 forward hand offset gives 20 here but 22.5 in RealStickAndThrottle, so the
		// two components scale throttle differently.
		Assert.Equal(20f, E(c.throttle).z, 3);
		Assert.False(c.Rocket.m_isLargeAperture);
		Assert.True(c.Cannon.m_isLargeAperture);
		Assert.False(c.Flare.m_isLargeAperture);
		mm.Hands[0].Input.TouchpadAxes = new Vector2(0f, -1f);
		Frames();
		Assert.True(c.Rocket.m_isLargeAperture);
		Assert.False(c.Cannon.m_isLargeAperture);
		Assert.True(c.Flare.m_isLargeAperture);
		Turn(c.engineswitch, 10f);
		Frames();
		c.throttleobj.ForceBreakInteraction();
		Frames();
		Assert.Same(mm.transform, mm.LeftHand.transform.parent);
	}

	[Fact]
	public void RealthrottleReadsTheCoPilotProxyAndZeroesWhenOff()
	{
		// With no player proxy, the co-pilot proxy's z angle (30) is used as the throttle angle,
		// even under a parent cockpit.
		var c = Wire<realthrottle>(s => { s.throttleobj = Grip(); s.PthrottleObj = null; Turn(s.engineswitch, 60f); s.CthrottleObj.transform.SetParent(Obj("cockpit", y: 10f).transform, false); Turn(s.CthrottleObj, 25f, 35f, 30f); });
		Frames();
		Assert.Equal(30f, E(c.throttle).z, 3);
		Assert.False(c.Rocket.m_isLargeAperture || c.Flare.m_isLargeAperture);
		Turn(c.engineswitch, 10f);
		Frames();
		// Engine switch low forces the throttle to 0.
		Assert.Equal(0f, E(c.throttle).z);
	}

	[Fact]
	public void CoPilotGrabHandsItsProxiesToStickAndThrottle()
	{
		var mm = Player();
		var c = Wire<CoPilotGrab>(s =>
		{
			s.objStick = Proxy("CStick");
			s.objThrottle = Proxy("CThrottle");
			s.StickName = "CStick(Clone)";
			s.ThrottleName = "CThrottle(Clone)";
			// Tracked fields start null so the component must find the spawned proxies by these
			// names.
			s.TrackedStick = s.TrackedThrottle = null;
			s.stickobj = Grip(mm.Hands[1], new Vector3(0.1f, 0f, 0.2f));
			s.throttleobj = Grip(mm.Hands[0], new Vector3(0f, 0f, 0.1f));
			s.RS = Idle<RealStick>();
			s.RT = Idle<realthrottle>();
			Turn(s.engineswitch, 60f);
		});
		Frames(2);
		Assert.Equal("CStick(Clone)", c.TrackedStick.name);
		// The found proxies are handed to RealStick and realthrottle as their co-pilot objects.
		Assert.Same(c.TrackedStick, c.RS.CstickObj);
		Assert.Same(c.TrackedThrottle, c.RT.CthrottleObj);
		// A hand at (0.1,0,0.2) gives 20 on x and 10 on z, the same values RealStickWithZ gives
		// for that offset.
		Assert.Equal(20f, c.TrackedStick.transform.eulerAngles.x, 3);
		Assert.Equal(10f, c.TrackedStick.transform.eulerAngles.z, 3);
		Assert.Equal(20f, c.TrackedThrottle.transform.eulerAngles.z, 3);
		Assert.Equal(mm.RightHand.transform.position, c.TrackedStick.transform.position);
		Turn(c.engineswitch, 10f);
		Frames();
		c.throttleobj.ForceBreakInteraction();
		Frames();
		Assert.Same(mm.transform, mm.LeftHand.transform.parent);
	}

	/// <summary>
	/// Builds an idle coldstart2 whose ROT and ROTt both spin at y.
	/// </summary>
	static coldstart2 Rotor(float y)
	{
		var cs = Idle<coldstart2>();
		cs.ROT = Obj().AddComponent<RotateOverTime>();
		cs.ROTt = Obj().AddComponent<RotateOverTime>();
		cs.ROT.angularVelocity.y = cs.ROTt.angularVelocity.y = y;
		return cs;
	}

	[Fact]
	public void TailRotorControlTurnsThrottleIntoForce()
	{
		// Throttle at 12 degrees with rotor at 1000 gives CF a forward relative force of 0.5;
		// rudder reference at 90 is copied to the rudder geometry.
		var c = Wire<TailRotorControl>(s => { s.RS = Idle<RealStick>(); s.CS = Rotor(1000f); Turn(s.thrRot, 0f, 0f, 12f); Turn(s.rudref, 0f, 90f); });
		Frames();
		Assert.Equal(new Vector3(0f, 90f, 0f), E(c.RudderGeoL));
		Assert.Equal(new Vector3(90f, 0f, 0f), E(c.RudderGeoR2));
		Assert.Equal(new Vector3(0f, 0f, 0.5f), c.CF.relativeForce);
		// A reference at 150 is expected to give 120 on the left rudder, so yaw beyond 120 is not
		// followed.
		Turn(c.rudref, 0f, 150f);
		Frames();
		Assert.Equal(120f, E(c.RudderGeoL).y, 3);
	}

	[Fact]
	public void ManipulateTorquesThePlaneFromStickOffsets()
	{
		// Offsets of 5 on X and 25 on Y end up as (5,0,5) in V3, which spins the plane on both x
		// and z.
		var c = Wire<Manipulate>(s => { s.CS = Rotor(100f); Turn(s.X, 5f); Turn(s.Y, 0f, 25f); });
		Frames();
		Assert.Equal(new Vector3(5f, 0f, 5f), c.V3);
		Assert.True(c.plane.angularVelocity.x > 0f && c.plane.angularVelocity.z > 0f);
	}

	static AutoStab Stab() => Wire<AutoStab>(s =>
	{
		s.ThrottleGrab = Obj().AddComponent<FVRPhysicalObject>();
		// Layer mask with only bit 8 set, matching the ground layer used in the dust test.
		s.lm = 1 << 8;
		s.heli.isKinematic = true;
	});

	[Fact]
	public void AutoStabReleasesBrakesOnTheTrigger()
	{
		var mm = Player();
		var c = Stab();
		Frames();
		// Before any input GF holds a residual brake of 1.
		Assert.Equal(1f, c.GF.brakeResidualForce);
		Hold(c.ThrottleGrab, mm.Hands[0]);
		// Holding the throttle grab and pulling the trigger releases both GL and GR brakes to 0.
		mm.Hands[0].Input.TriggerPressed = true;
		Frames();
		Assert.Equal(0f, c.GL.brakeResidualForce);
		Assert.Equal(0f, c.GR.brakeResidualForce);
	}

	[Fact]
	public void AutoStabHoldsALevelHoverAndReleasesIt()
	{
		var c = Stab();
		// Starting tilted by 10 pitch and 350 roll lets the test see the autopilot level both back
		// toward 0 while keeping the 30 degree heading.
		c.heli.transform.eulerAngles = new Vector3(10f, 30f, 350f);
		Turn(c.apswitch, 60f);
		Turn(c.engswitch, 60f);
		Frames(150);
		Assert.False(c.TRC.enabled);
		// In hover the tail rotor control is disabled, drag is 3 and the throttle is set to 18.5.
		Assert.Equal(3f, c.heli.drag, 2);
		Vector3 e = c.heli.transform.eulerAngles;
		Assert.True(e.x < 1f && e.z > 359f);
		Assert.Equal(30f, e.y, 2);
		Assert.Equal(18.5f, E(c.throttle).z);
		// Turning the autopilot off restores the tail rotor and zero drag.
		Turn(c.apswitch, 10f);
		Frames();
		Assert.True(c.TRC.enabled);
		Assert.Equal(0f, c.heli.drag);
		Assert.False(c.isLaserRanged);
	}

	[Fact]
	public void AutoStabPutsDustUnderARunningRotor()
	{
		var c = Stab();
		// Ground on layer 8 at height -5; with the rotor running, dust is placed half a unit above
		// it at -4.5.
		var ground = Ground(8, -5f);
		Turn(c.engineswitch, 60f);
		Frames();
		Assert.True(c.PS.isPlaying);
		Assert.Equal(-4.5f, c.PS.transform.position.y, 3);
		// Moving the ground off the masked layer stops the dust.
		ground.layer = 0;
		Frames();
		Assert.False(c.PS.isPlaying);
	}

	[Fact]
	public void DeepSeeksAutoLevelLocksAltitudeAndDisablesManualInputs()
	{
		var c = Wire<DeepSeeksAutoLevel>(s =>
		{
			s.Stick = Obj().AddComponent<BoxCollider>();
			s.Throttle = Obj().AddComponent<BoxCollider>();
			// A kinematic body at height 42 and pitched 10 degrees; the lock takes this height as
			// its target.
			s.transform.position = new Vector3(0f, 42f, 0f);
			s.transform.eulerAngles = new Vector3(10f, 0f, 0f);
			s.GetComponent<Rigidbody>().isKinematic = true;
			Turn(s.lever, 60f);
			Turn(s.engine, 60f);
		});
		Frames();
		Assert.True(c.isHeightLocked);
		Assert.Equal(42f, c.targetAltitude);
		// While locked, all six manual inputs are disabled and the cyclic and collective are
		// pushed by small positive amounts.
		Assert.False(c.X.enabled || c.Y.enabled || c.Z.enabled || c.Stick.enabled || c.Throttle.enabled || c.TRC.enabled);
		Assert.InRange(c.cyclicX.localEulerAngles.x, 0.01f, 15f);
		Assert.InRange(c.collectiveZ.localEulerAngles.z, 0.01f, 4f);
		Turn(c.lever, 10f);
		Frames();
		Assert.False(c.isHeightLocked);
		Assert.True(c.X.enabled && c.Stick.enabled && c.TRC.enabled);
	}

	[Fact]
	public void RudderControlSetsHingeLimitsFromTheSwitch()
	{
		var c = Wire<RudderControlAndVortex>(s => Turn(s.Switch, 60f));
		Frames();
		// Switch above 45 opens the hinge limits to 0..44; below it they narrow to -6..-2.
		Assert.Equal((0f, 44f), (c.thr.limits.min, c.thr.limits.max));
		Turn(c.Switch, 10f);
		Frames();
		Assert.Equal((-6f, -2f), (c.thr.limits.min, c.thr.limits.max));
	}

	[Fact]
	public void AirBrakeSetsBrakesDragHookAndGear()
	{
		var mm = Player();
		var c = Wire<AirBrake>(s =>
		{
			s.throttle = Grip();
			s.HookTrig = Obj().AddComponent<BoxCollider>();
			// Each wheel gets a suspension child so the gear check has something to move; only
			// WM's starts away from zero.
			foreach (var w in new[] { s.WL, s.WR, s.WM }) w.visibleWheelSuspension = Obj("suspension", w.gameObject).transform;
			s.WM.visibleWheelSuspension.localPosition = Vector3.one;
			Turn(s.handbrake, 30f);
			Turn(s.airbrake, 60f);
			Turn(s.hook, 30f);
			Turn(s.gearpost, 0f, 50f);
		});
		Frames();
		// Handbrake at 30 gives 5000 on both wheels, air brake at 60 gives drag 0.045, hook at 30
		// enables its trigger and gearpost yaw 50 disables WL and WM.
		Assert.Equal(5000f, c.WL.brakeResidualForce);
		Assert.Equal(5000f, c.WR.brakeResidualForce);
		Assert.Equal(0.045f, c.rb.drag, 4);
		Assert.True(c.HookTrig.enabled);
		Assert.False(c.WL.enabled || c.WM.enabled);
		Assert.Equal(Vector3.zero, c.WM.visibleWheelSuspension.localPosition);
		// Handbrake at 60 with the throttle held releases WL; touchpad down then brakes WR with
		// 5000.
		Turn(c.handbrake, 60f);
		Hold(c.throttle, mm.Hands[0]);
		Frames();
		Assert.Equal(0f, c.WL.brakeResidualForce);
		mm.Hands[0].Input.TouchpadAxes = new Vector2(0f, -1f);
		Frames();
		Assert.Equal(5000f, c.WR.brakeResidualForce);
	}

	[Fact]
	public void FlapsAndWingSweepSwapsWingControlWithSpeed()
	{
		// At speed 150 with 84 degrees of sweep the first wing pair is used; at speed 100 and
		// sweep 2 the second pair takes over and wingsweepangle reads 5.
		var c = Wire<FlapsAndWingSweep>(s => { Turn(s.speed, 0f, 150f); Turn(s.wingSweep, 84f); });
		Frames();
		Assert.True(c.gearpostswitch.m_isLargeAperture);
		Assert.True(c.wingL.enabled && c.wingR.enabled);
		Assert.False(c.wingL2.enabled || c.wingR2.enabled);
		Turn(c.speed, 0f, 100f);
		Turn(c.wingSweep, 2f);
		Frames();
		Assert.False(c.wingL.enabled || c.wingR.enabled);
		Assert.True(c.wingL2.enabled && c.wingR2.enabled);
		Assert.Equal(5f, c.wingsweepangle);
	}

	[Fact]
	public void AutoGearFoldsHighAndLowersNearTheGround()
	{
		// Ground on layer 9, matched by the gear's mask below.
		var ground = Ground(9);
		var c = Wire<AutoGear>(s => { s.lm = 1 << 9; s.raypos.transform.position = new Vector3(0f, 30f, 0f); Turn(s.GearLever, 45f); });
		Frames();
		// At height 30 the gear folds to 90 and plays the loop sound; at height 10 with airspeed
		// 50 it lowers to 0.
		Assert.Equal(new Vector3(90f, 0f, 0f), E(c.gear));
		Assert.True(c.GearLoopAud.activeSelf);
		Assert.False(c.GearEndAud.activeSelf);
		c.raypos.transform.position = new Vector3(0f, 10f, 0f);
		Turn(c.airspeed, 0f, 50f);
		Frames();
		Assert.Equal(Vector3.zero, E(c.gear));
		Turn(c.airspeed, 0f, 130f);
		// Airspeed 130 with no ground hit still leaves the gear down.
		ground.layer = 0;
		Frames();
		Assert.Equal(Vector3.zero, E(c.gear));
	}

	[Fact]
	public void WheelSteerRampsClampsAndDrivesTheWheels()
	{
		var mm = Player();
		var c = Wire<WheelSteerAndLaunch>(s => { s.throttle = Grip(mm.Hands[0]); Turn(s.thrstick, 0f, 0f, 30f); });
		mm.Hands[0].Input.TouchpadAxes = new Vector2(-1f, 0f);
		// Touchpad left ramps steering: -5 after ten frames, capped at -60 after 150 more;
		// throttle at 30 gives 300 motor torque.
		Frames(10);
		Assert.Equal(-5f, c.wM.steerAngle, 3);
		Assert.Equal(300f, c.wl.motorTorque, 3);
		Frames(150);
		Assert.Equal(-60f, c.wM.steerAngle);
		c.throttle.ForceBreakInteraction();
		Frames(10);
		Assert.True(c.wM.steerAngle > -60f);
	}

	[Fact]
	public void Mig29UtilsWarnsByPriorityShowsVapourAndSteers()
	{
		var mm = Player();
		var gear = Idle<AutoGear>();
		// airspeed y of 130 and gear x of 10 are the values MIG29Utils reads through
		// AltWarnSystem.
		gear.airspeed = Obj("airspeed", y: 130f);
		gear.gear = Obj("gear", x: 10f);
		var c = Wire<MIG29Utils>(s =>
		{
			s.AltWarnSystem = gear;
			s.throttle = Grip(mm.Hands[0]);
			// Only Y[2] is non-zero, and cloud's texture y offset is expected to take that 0.25.
			s.Y = new float[16];
			s.Y[2] = 0.25f;
			s.maxAOAvalue = 40f;
			Turn(s.gearlever, 30f);
			Turn(s.StickX, 30f);
		});
		mm.Hands[0].Input.TouchpadAxes = new Vector2(1f, 0f);
		Frames();
		Assert.True(c.CheckGear.activeSelf);
		Assert.Equal(0.25f, c.cloud.mainTextureOffset.y);
		Frames();
		Assert.False(c.AltWarn.activeSelf);
		Assert.True(c.cl > 0f);
		Assert.True(c.cloud.GetColor("_Color").a > 0f);
		Assert.Equal(1f, c.wM.steerAngle, 3);
		// AOA priority: 45 shows MaxAOA, 25 shows OverG instead, 5 drops back to CheckGear; each
		// level hides the others.
		Turn(c.AOA, 45f);
		Frames(2);
		Assert.True(c.MaxAOA.activeSelf);
		Assert.False(c.CheckGear.activeSelf);
		Turn(c.AOA, 25f);
		Frames(2);
		Assert.False(c.MaxAOA.activeSelf);
		Assert.True(c.OverG.activeSelf);
		Turn(c.AOA, 5f);
		Frames(2);
		Assert.False(c.OverG.activeSelf);
		Assert.True(c.CheckGear.activeSelf);
	}

	[Fact]
	public void GSAreaHeightRisesWithTheViewer()
	{
		var c = Wire<GSAreaHeight>(s => { s.transform.position = new Vector3(0f, 10f, 0f); s.viewer = Obj("viewer"); });
		// From a base of 10, a viewer at 110 raises the area to 11; a viewer at 5 leaves it at the
		// base of 10.
		c.viewer.transform.position = new Vector3(0f, 110f, 0f);
		Frames();
		Assert.Equal(11f, c.transform.position.y, 3);
		c.viewer.transform.position = new Vector3(0f, 5f, 0f);
		Frames();
		Assert.Equal(10f, c.transform.position.y, 3);
	}

	[Fact]
	public void SmallAidsSetMassKinematicScaleAndLayers()
	{
		var mm = Player();
		// With cd of 0.1 the mass stays at 1 for the first three frames and reaches 50 by frame
		// eight.
		var mass = Wire<ChangeMass>(s => { s.cd = 0.1f; s.masstarg = 50f; });
		var unfreeze = Wire<Unfreeze>(s => s.thisobj.isKinematic = true);
		Add<ControllerScaleLock>();
		Add<wheelcollide>();
		mm.RightHand.transform.localScale = new Vector3(2f, 2f, 2f);
		Frames(3);
		Assert.Equal(1f, mass.rb.mass);
		Frames(5);
		Assert.Equal(50f, mass.rb.mass);
		Assert.False(unfreeze.thisobj.isKinematic);
		Assert.Equal(Vector3.one, mm.RightHand.transform.localScale);
		// wheelcollide is expected to make layers 18 and 0, and 20 and 31, ignore each other.
		Assert.True(Physics.GetIgnoreLayerCollision(18, 0) && Physics.GetIgnoreLayerCollision(20, 31));
	}
}
