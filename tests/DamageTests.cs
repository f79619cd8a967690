/*
 * Drives the aircraft damage components. Each test builds one with Wire or Add, sets a few values,
 * throws switches by setting local Euler angles with Turn, steps the loop with Frames and then
 * checks the resulting state. Damage arrives through direct calls to Damage with a Hit value, and
 * trigger and joint callbacks arrive through SendMessage. Tail, Blade, Vortex and Destruct build
 * the shared fixtures. Tests that only need a tailbreak's crash flags use Tail with the component
 * disabled.
 */
using System.Reflection;
using FistVR;
using PrineRen;
using Sellelia;
using UnityEngine;
using Xunit;

public class DamageTests : Scene
{
	static Damage Hit(Damage.DamageClass c, float blunt) => new Damage { Class = c, Dam_Blunt = blunt };

	/// <summary>
	/// Passing run=false leaves the tailbreak disabled, so other components can set and read its
	/// crashed and jointbroke flags. The spinVel of 3 is the angular velocity the crash test
	/// expects to see on heli.
	/// </summary>
	static tailbreak Tail(bool run = false) => Wire<tailbreak>(s =>
	{
		s.enabled = run;
		// Wire made this joint on a separate object, so it is replaced with one on the tailbreak's
		// own object.
		s.joint = s.gameObject.AddComponent<ConfigurableJoint>();
		s.heli.isKinematic = true;
		s.timed = 0.01f;
		s.timedes = 1f;
		s.spinVel = 3f;
		// Each prefab is registered under its id, and the crash test finds the spawned debris by
		// that id plus (Clone).
		Prefab<Transform>("Gear FGeo", out s.gearF);
		Prefab<Transform>("G LGeo", out s.gearL);
		Prefab<Transform>("G RGeo", out s.gearR);
		Prefab<Transform>("TailGeo", out s.tailGeo);
		Prefab<Transform>("TBSignal", out s.TBSignal);
	});

	[Fact]
	public void TailbreakCrashesSpinsThenFreesTheJointAndDropsDebris()
	{
		var c = Tail(true);
		// The crash comes from a Player-tagged object whose name equals tbname while the engine
		// switch is at 60 degrees. One frame frees the joint's yaw and spins the body, and the
		// joint breaks within six more.
		c.tbname = "rotorstrike";
		Turn(c.engineswitch, 60f);
		var marker = Obj("rotorstrike");
		marker.tag = "Player";
		Frames();
		Assert.True(c.crashed);
		Assert.True(marker == null);
		Assert.Equal(ConfigurableJointMotion.Free, c.joint.angularYMotion);
		Assert.Equal(3f, c.heli.angularVelocity.y);
		Assert.False(c.jointbroke);
		Frames(6);
		Assert.True(c.jointbroke);
		Assert.Equal(0f, c.joint.breakForce);
		Assert.False(c.tail.activeSelf);
		foreach (string n in new[] { "Gear FGeo", "G LGeo", "G RGeo", "TailGeo" }) Assert.NotNull(GameObject.Find(n + "(Clone)"));
	}

	[Fact]
	public void TailbreakIgnoresOtherPlayerObjects()
	{
		var c = Tail(true);
		c.tbname = "rotorstrike";
		// A Player-tagged object with another name must not cause a crash. With the engine on, a
		// joint force of magnitude 5 against a breakforce of 1 does cause one, and it spawns
		// TBSignal.
		c.breakforce = 1f;
		Obj("someone").tag = "Player";
		Frames();
		Assert.False(c.crashed);
		Turn(c.engineswitch, 60f);
		c.joint.currentForce = new Vector3(0f, 0f, -5f);
		Frames();
		Assert.True(c.crashed);
		Assert.NotNull(GameObject.Find("TBSignal(Clone)"));
	}

	[Fact]
	public void TailjointbreakDropsFourPiecesAndHidesTheTail()
	{
		var c = Wire<tailjointbreak>();
		// The expected clone names are field names, because Wire made each prefab field as a new
		// object named after its field.
		c.SendMessage("OnJointBreak", 1000f);
		foreach (string n in new[] { "tailGeo", "gearF", "gearL", "gearR" }) Assert.NotNull(GameObject.Find(n + "(Clone)"));
		Assert.False(c.tail.activeSelf);
	}

	[Fact]
	public void DeleteCrashesOnProjectileDamageAndWrecksOnJointBreak()
	{
		var tb = Tail();
		// With both limits at 100, the first 60-point projectile hit is not enough. The second
		// brings the total to 120 and crashes the tail, so hits accumulate.
		var c = Wire<delete>(s => { s.tb = tb; s.MinDamageRequired = s.MaxDamageRequired = 100f; });
		Frames();
		c.Damage(Hit(Damage.DamageClass.Projectile, 60f));
		Assert.False(tb.crashed);
		c.Damage(Hit(Damage.DamageClass.Projectile, 60f));
		Assert.True(tb.crashed);
		Turn(c.engineswitch, 60f);
		// jointbroke is set by hand because the tailbreak is disabled. The wreck then hides the
		// tail, gears and wings, starts the crash audio, sets the decal weight to 1 and zeroes the
		// engine switch.
		tb.jointbroke = true;
		Frames();
		Assert.False(c.tail.activeSelf || c.gears.activeSelf || c.wings.activeSelf);
		Assert.True(c.audiocrash.activeSelf);
		Assert.Equal(1f, c.matdam.GetFloat("_DecalWeight"));
		Assert.Equal(0f, c.engineswitch.transform.localEulerAngles.x);
	}

	[Fact]
	public void DamagetailCrashesOnProjectilesOnly()
	{
		var tb = Tail();
		var c = Wire<damagetail>(s => { s.tb = tb; s.MinDamageRequired = s.MaxDamageRequired = 100f; });
		Frames();
		// A 500-point melee hit is ignored, while a single 100-point projectile hit, equal to the
		// limit, crashes the tail.
		c.Damage(Hit(Damage.DamageClass.Melee, 500f));
		Assert.False(tb.crashed);
		c.Damage(Hit(Damage.DamageClass.Projectile, 100f));
		Assert.True(tb.crashed);
	}

	[Fact]
	public void AircraftBreakablePartsSumsMeleeDamageOnly()
	{
		var c = Add<AircraftBreakableParts>();
		c.Damage(Hit(Damage.DamageClass.Melee, 30f));
		c.Damage(Hit(Damage.DamageClass.Melee, 12f));
		c.Damage(Hit(Damage.DamageClass.Projectile, 500f));
		// The total is private, so reflection reads it: 30 + 12 = 42, with the projectile hit left
		// out.
		Assert.Equal(42f, typeof(AircraftBreakableParts).GetField("_damageReceived", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c));
	}

	/// <summary>
	/// Builds a disabled coldstart2 at TargRPM 100, one WaggleJoint, a kinematic plane rising at
	/// 10, a mask for layer 8 only and the given BladeRot pitch.
	/// </summary>
	static Crash Blade(float bladePitch) => Wire<Crash>(s =>
	{
		s.CS = Idle<coldstart2>();
		s.CS.TargRPM = 100f;
		s.W = new[] { Obj().AddComponent<WaggleJoint>() };
		s.plane.isKinematic = true;
		s.plane.velocity = new Vector3(0f, 10f, 0f);
		s.speedLM = 10f;
		s.lm = 1 << 8;
		s.b4Geo.name = "b4Geo";
		s.b3b.transform.position = s.b2b.transform.position = new Vector3(0f, 5f, 0f);
		Turn(s.BladeRot, bladePitch);
	});

	[Fact]
	public void CrashBladePitchLoadsTheRotorAndSlowFlightNarrowsTheFlap()
	{
		var c = Blade(20f);
		Frames();
		// At 20 degrees of pitch, TargRPM drops from 100 to 99.95 in one frame and both flap
		// limits fall below 45. forceTotal is back to 0 on the next frame.
		Assert.Equal(1f, c.ForceMul, 4);
		Assert.Equal(99.95f, c.CS.TargRPM, 3);
		Assert.True(c.W[0].angleLimitLeft < 45f && c.W[0].angleLimitRight < 45f);
		Frames();
		Assert.Equal(0f, c.forceTotal);
	}

	[Fact]
	public void CrashBladeStrikeBreaksABranchOnlyWithTheSafetyOff()
	{
		var c = Blade(40f);
		var tree = Obj("tree");
		// Layer 8 is the only bit in the mask 1 << 8, so the tree is the object the blade can
		// strike.
		tree.layer = 8;
		tree.transform.position = new Vector3(0f, 0f, 1.5f);
		tree.AddComponent<BoxCollider>();
		// Three one-unit steps with the safety flipper as built leave branch b4 in place. After
		// m_isLargeAperture is set false, the next step breaks it: b4Geo(Clone) spawns, the mass
		// becomes 201 and a one-unit step reads as a Vel of 50.
		for (int i = 0; i < 3; i++) { c.VelRef.transform.position += Vector3.forward; Frames(); }
		Assert.True(c.b4.activeSelf);
		c.safety.m_isLargeAperture = false;
		c.VelRef.transform.position += Vector3.forward;
		Frames();
		Assert.False(c.b4.activeSelf || c.b4b.activeSelf);
		Assert.NotNull(GameObject.Find("b4Geo(Clone)"));
		Assert.Equal(201f, c.plane.mass);
		Assert.Equal(50f, c.Vel, 2);
	}

	static VortexEffectSystem Vortex() => Wire<VortexEffectSystem>(s =>
	{
		s.CS = Idle<coldstart2>();
		s.CS.TargRPM = 3000f;
		s.Blades = new[] { Idle<Crash>(), Idle<Crash>() };
		Turn(s.EngineSwitch, 60f);
		Turn(s.FanLeft, 60f);
		s.warnAudio.SetActive(false);
	});

	[Fact]
	public void VortexEffectSystemFailsTheGeneratorOnACollectiveYank()
	{
		var c = Vortex();
		Frames();
		// A 30-degree roll of the collective within one frame drops the generator. A frame later
		// TargRPM has fallen from 3000 to 2990 and the left fan reads 0. After 252 more frames the
		// generator is back and the fan is at 90.
		Turn(c.CollectiveRot, 0f, 0f, 30f);
		Frames();
		Assert.True(c.isGeneratorDown && c.warnAudio.activeSelf);
		Frames();
		Assert.Equal(2990f, c.CS.TargRPM, 2);
		Assert.Equal(0f, c.FanLeft.transform.localEulerAngles.x);
		Assert.InRange(c.realCollectiveRot.transform.localEulerAngles.z, 0.1f, 7.5f);
		Frames(252);
		Assert.False(c.isGeneratorDown || c.warnAudio.activeSelf);
		Assert.Equal(90f, c.FanLeft.transform.localEulerAngles.x);
	}

	[Fact]
	public void VortexEffectSystemMarksEveryBladeInTheNeedleWindow()
	{
		var c = Vortex();
		// A vertical-speed reading of 90 and a speed reading of 330 fall inside the needle window,
		// which marks every blade. Turning the autopilot to 60 clears the marks.
		Turn(c.AltIncInstrument, 0f, 90f);
		Turn(c.SpeedInstrument, 0f, 330f);
		Frames();
		Assert.All(c.Blades, b => Assert.True(b.isVortex));
		Assert.True(c.vertexSF.volume > 0f);
		Turn(c.AutoPilot, 60f);
		Frames();
		Assert.All(c.Blades, b => Assert.False(b.isVortex));
	}

	[Fact]
	public void VortexAndTailRoterShiftsMassAndShakesInTheWindow()
	{
		var c = Wire<VortexAndTailRoter>(s =>
		{
			s.tb = Idle<tailbreak>();
			s.shake = Obj().AddComponent<ObjectShake>();
			s.RB.mass = 1000f;
			s.RB.isKinematic = true;
			Turn(s.engineswitch, 60f);
			Turn(s.verticlemeter, 0f, 60f);
			Turn(s.speedmeter, 0f, 350f);
		});
		// The mass climbs from 1000 toward a cap of 3500 while ssvr runs and the shake object is
		// offset. Setting the speed to 10 restores 1000 and stops both at once.
		Frames(5);
		Assert.InRange(c.RB.mass, 1000.1f, 3500f);
		Assert.True(c.ssvr.enabled);
		Assert.NotEqual(Vector3.zero, c.shake.transform.localPosition);
		Frames(1500);
		Assert.Equal(3500f, c.RB.mass, 0);
		Turn(c.speedmeter, 0f, 10f);
		Frames();
		Assert.Equal(1000f, c.RB.mass);
		Assert.False(c.ssvr.enabled);
		Assert.Equal(Vector3.zero, c.shake.transform.localPosition);
	}

	static SelfDestruction Destruct() => Wire<SelfDestruction>(s =>
	{
		s.tb = Tail();
		Prefab<Transform>("Boom", out s.explosion);
		Prefab<Transform>("Scrap", out s.Scrap);
		s.lm = 1 << 8;
		s.scanpos.position = new Vector3(0f, 20f, 0f);
		s.crashallow.m_isLargeAperture = false;
	});

	[Fact]
	public void SelfDestructionCountsDownToScrap()
	{
		var c = Destruct();
		// The layer-8 ground box is 1 unit high and centred at 0, so its top at 0.5 is where the
		// scrap must land.
		Ground(8);
		var mm = Player();
		Hold(c.stick, mm.Hands[1]);
		Turn(c.button.Flipsight, 60f);
		Frames();
		Assert.True(c.startexplosion);
		Assert.False(c.stick.m_isHeld);
		// From the button press, the stick is released at once and TBSignal appears within 260
		// frames. The explosion comes only after 230 more, when the physics objects are hidden.
		// The plane and stick are destroyed 270 frames later.
		Frames(260);
		Assert.NotNull(GameObject.Find("TBSignal(Clone)"));
		Assert.Null(GameObject.Find("Boom(Clone)"));
		Frames(230);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Assert.False(c.phys.activeSelf || c.physpylon.activeSelf);
		Assert.True(c.scrapped);
		Assert.Equal(0.5f, GameObject.Find("Scrap(Clone)").transform.position.y, 3);
		Frames(270);
		Assert.True(c.plane == null && c.stick == null);
	}

	[Fact]
	public void SelfDestructionDoesNothingWithoutTheTail()
	{
		var c = Destruct();
		// Without a tail reference the button does nothing, and the countdown stays at 15.
		c.tb = null;
		Turn(c.button.Flipsight, 60f);
		Frames();
		Assert.False(c.startexplosion);
		Assert.Equal(15f, c.countdown);
	}

	[Fact]
	public void EjectionBlowsTheCanopyThenSeatsThenParachutes()
	{
		var c = Wire<Ejection>(s =>
		{
			foreach (var k in new[] { s.stick, s.throttle, s.towtrig, s.fuelingprobe, s.killplane, s.killcanopy, s.killseat1, s.killseat2 }) k.enabled = false;
			s.parachut1.SetActive(false);
			Turn(s.speedneedle, 0f, 100f);
		});
		// Within 2 frames the canopy flies at (0, 100, 5) with the kill components on. Seat 1 is
		// rising at 75 after 25 more frames and seat 2 is launched after another 25. Seat 1 is
		// joined to its parachute after 75 more frames, and seat 2 after a further 25.
		Turn(c.ejectionhandle, 60f);
		Frames(2);
		Assert.True(c.wearecrashing);
		Assert.Equal(new Vector3(0f, 100f, 5f), c.canopy.GetComponent<Rigidbody>().velocity);
		Assert.True(c.killcanopy.enabled && c.killplane.enabled && c.canopybreak.activeSelf);
		Assert.Null(c.ejectionseat1.GetComponent<Rigidbody>());
		Frames(25);
		Assert.Equal(75f, c.ejectionseat1.GetComponent<Rigidbody>().velocity.y);
		Assert.Null(c.ejectionseat2.GetComponent<Rigidbody>());
		Frames(25);
		Assert.NotNull(c.ejectionseat2.GetComponent<Rigidbody>());
		Frames(75);
		Assert.True(c.parachut1.activeSelf);
		Assert.Same(c.parachuterb1, c.ejectionseat1.GetComponent<FixedJoint>().connectedBody);
		Assert.Null(c.ejectionseat2.GetComponent<FixedJoint>());
		Frames(25);
		Assert.Same(c.parachuterb2, c.ejectionseat2.GetComponent<FixedJoint>().connectedBody);
	}

	[Fact]
	public void ForceAreaPushesBodiesInsideAndBlastsThePlayer()
	{
		var mm = Player();
		var c = Wire<ForceArea>(s => s.gameObject.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f));
		var body = Obj("crate").AddComponent<Rigidbody>();
		body.isKinematic = false;
		// A free body inside the 10-unit trigger is pushed to a velocity of (0, 0, 10).
		c.SendMessage("OnTriggerStay", body.gameObject.AddComponent<BoxCollider>());
		Assert.Equal(new Vector3(0f, 0f, 10f), body.velocity);
		Frames();
		// The player is pushed only in SingleTwoAxis mode, to 0.02 * 500 / 75, about 0.1333 along
		// z. The player keeps that value after moving out to x = 20.
		Assert.Equal(Vector3.zero, mm.Velocity);
		GM.Options.MovementOptions.CurrentMovementMode = FVRMovementManager.MovementMode.SingleTwoAxis;
		Frames();
		Assert.Equal(0.02f * 500f / 75f, mm.Velocity.z, 4);
		mm.transform.position = new Vector3(20f, 0f, 0f);
		Frames();
		Assert.Equal(0.02f * 500f / 75f, mm.Velocity.z, 4);
	}

	class Target : MonoBehaviour, IFVRDamageable
	{
		public Damage last;
		public void Damage(Damage d) => last = d;
	}

	[Fact]
	public void HeatDamageAreaBurnsDamageablesAndIgnites()
	{
		var c = Add<HeatDamageArea>();
		var body = Obj("body");
		body.transform.position = new Vector3(0f, 0f, 2f);
		body.AddComponent<Rigidbody>();
		var target = body.AddComponent<Target>();
		var fuel = body.AddComponent<FVRIgnitable>();
		var part = Obj("part", body);
		part.transform.localPosition = new Vector3(1f, 0f, 0f);
		// The collider sits on a child at (1, 0, 2), yet the expected normal is forward, which is
		// the direction to the body's own position (0, 0, 2). The hit is Fire with 50 thermal
		// damage and an ignition amount of 0.1. An object without a Rigidbody at z = -3 gets a
		// normal of (0, 0, -1).
		c.SendMessage("OnTriggerStay", part.AddComponent<BoxCollider>());
		Assert.Equal(Damage.DamageClass.Fire, target.last.Class);
		Assert.Equal(50f, target.last.Dam_Thermal);
		Assert.Equal(Vector3.forward, target.last.hitNormal);
		Assert.Equal(0.1f, fuel.IgnitionAmount, 4);
		var loose = Obj("loose");
		loose.transform.position = new Vector3(0f, 0f, -3f);
		var plain = loose.AddComponent<Target>();
		c.SendMessage("OnTriggerStay", loose.AddComponent<BoxCollider>());
		Assert.Equal(new Vector3(0f, 0f, -1f), plain.last.hitNormal);
	}
}
