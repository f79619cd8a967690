/*
 * Exercises the weapon, sensor and cockpit-tool components. Wire builds each component with its
 * public fields filled, and Soldier and Obj place targets that are found by name, layer or
 * collider. KeywordRecognizer.Say feeds voice commands, SendMessage delivers trigger and collision
 * callbacks, and Frames steps the loop before the state is checked. Flipper switches are set
 * through m_isLargeAperture and other switches through Turn. EngineLoop.Reset clears the scene
 * between the two halves of the missile tests.
 */
using System.Collections.Generic;
using FistVR;
using PrineRen;
using UnityEngine;
using UnityEngine.Windows.Speech;
using Xunit;

public class WeaponTests : Scene
{
	/// <summary>
	/// A LatchingMask of 1 &lt;&lt; 12 matches the layer-12 Sosigs that the tests place 10 units
	/// ahead, and autogear is turned to 60 degrees.
	/// </summary>
	static AIM54guide Guide() => Wire<AIM54guide>(s => { s.LatchingMask = 1 << 12; Turn(s.autogear, 60f); });

	[Fact]
	public void Aim54GuideLocksAndFiresOneBarrelByVoiceAlternating()
	{
		var c = Guide();
		var sosig = Soldier(new Vector3(0f, 0f, 10f), 12);
		Frames();
		// After one frame the mark sits on the Sosig's first link. Lock then Fire fires barrel 0
		// of the right rack and sets L. The next pair of commands, 150 frames later and in other
		// wording, then fires the left rack once.
		Assert.True(c.mark.activeSelf && c.reticle.activeSelf);
		Assert.Equal(sosig.Links[0].transform.position, c.mark.transform.position);
		KeywordRecognizer.Say("Jester,Lock him.");
		KeywordRecognizer.Say("Jester,Fire.");
		Frames();
		Assert.Equal(new[] { 0 }, c.drR.BarrelsFired);
		Assert.Empty(c.drL.BarrelsFired);
		Assert.True(c.L && !c.R);
		Frames(150);
		KeywordRecognizer.Say("Jester,Lock target.");
		KeywordRecognizer.Say("Jester,Shoot him.");
		Frames();
		Assert.Single(c.drL.BarrelsFired);
		Assert.Single(c.drR.BarrelsFired);
	}

	[Fact]
	public void Aim54GuideRefusesToFireWithoutALockOrALiveTarget()
	{
		var c = Guide();
		var sosig = Soldier(new Vector3(0f, 0f, 10f), 12);
		Frames();
		KeywordRecognizer.Say("Jester,Fire.");
		Frames();
		// Fire without a lock fires nothing and turns nocandovoice to 90 degrees on x. Once the
		// Sosig is dead, the mark is hidden.
		Assert.Equal(90f, E(c.nocandovoice).x);
		Assert.Empty(c.drR.BarrelsFired);
		sosig.BodyState = Sosig.SosigBodyState.Dead;
		Frames();
		Assert.False(c.mark.activeSelf);
	}

	/// <summary>
	/// Setting m_isLargeAperture true on jester selects Sosig voice mode. enemy1 is cleared so the
	/// radar starts with no contact.
	/// </summary>
	static AIM54guide2 Guide2(bool sosigMode) => Wire<AIM54guide2>(s =>
	{
		s.LatchingMask = 1 << 12;
		s.jester.m_isLargeAperture = sosigMode;
		s.enemy1 = null;
		Turn(s.autogear, 60f);
	});

	[Fact]
	public void Aim54Guide2RadarSpawnsPlotsLocksAndLaunchesOneAtATime()
	{
		var c = Guide2(false);
		// The radar sits at height 300 with the fire arm pitched 90 degrees and an EngageRange of
		// 150. Within two frames enemy1 is a Bandit clone at height 200, plotted on Mark1 at a
		// local y of 0.025.
		var bandit = EngineLoop.Prefab("Bandit");
		bandit.layer = 12;
		bandit.AddComponent<Rigidbody>().isKinematic = true;
		bandit.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
		c.enemyAirCraftPrefab = bandit;
		c.enemyAirCraft1 = c.enemyname = "Bandit(Clone)";
		c.cd = 0f;
		c.transform.position = c.FireArm.transform.position = new Vector3(0f, 300f, 0f);
		Turn(c.FireArm, 90f);
		c.EngageRange = 150f;
		c.radarM1.transform.SetParent(c.FireArm.transform);
		Frames(2);
		Assert.Equal("Bandit(Clone)", c.enemy1.name);
		Assert.Equal(200f, c.enemy1.transform.position.y);
		Assert.True(c.Mark1.activeSelf);
		Assert.Equal(0.025f, c.Mark1.transform.localPosition.y, 4);
		// Throwing Mtrigger1 locks the contact. The reticle and line come on, the line's second
		// point equals Mark1's local position, and the mark sits on enemy1.
		c.Mtrigger1.m_isLargeAperture = false;
		Frames();
		Assert.True(c.reticle.activeSelf && c.LR.enabled);
		Assert.Equal(c.Mark1.transform.localPosition, c.LR.GetPosition(1));
		Assert.Equal(c.enemy1.transform.position, c.mark.transform.position);
		// Each throw of MissileTrig fires one rack, starting with the right. The counts go (0, 1),
		// then (1, 1) after 150 frames, then (1, 2).
		c.MissileTrig.m_isLargeAperture = false;
		Frames();
		Assert.True(c.button.isPlaying);
		Assert.Equal((0, 1), (c.drL.ShotsFired, c.drR.ShotsFired));
		Frames(150);
		c.MissileTrig.m_isLargeAperture = false;
		Frames();
		Assert.Equal((1, 1), (c.drL.ShotsFired, c.drR.ShotsFired));
		Frames(150);
		c.MissileTrig.m_isLargeAperture = false;
		Frames();
		Assert.Equal((1, 2), (c.drL.ShotsFired, c.drR.ShotsFired));
	}

	[Fact]
	public void Aim54Guide2SosigModeAlternatesBarrels()
	{
		var c = Guide2(true);
		Soldier(new Vector3(0f, 0f, 10f), 12);
		Frames();
		for (int i = 1; i <= 3; i++)
		{
			// Each pass locks and launches by voice and then waits 151 frames. The total shot
			// count rises by one per pass and ends at (1, 2), right rack first, with Mark1 off.
			KeywordRecognizer.Say("Jester,Lock him.");
			KeywordRecognizer.Say("Jester,Launch Missile.");
			Frames(151);
			Assert.Equal(i, c.drL.ShotsFired + c.drR.ShotsFired);
		}
		Assert.Equal((1, 2), (c.drL.ShotsFired, c.drR.ShotsFired));
		Assert.False(c.Mark1.activeSelf);
	}

	[Fact]
	public void Aim54SensorPassesTargetsToTheMissile()
	{
		var missile = Idle<AIM54Missile>();
		var c = Add<AIM54sensor>(s => { s.missile = missile; s.enemyname = "Bandit"; });
		var bandit = Obj("Bandit").AddComponent<BoxCollider>();
		var link = Soldier(Vector3.zero).Links[1];
		// Only the Bandit-named collider and the Sosig_Torso link are passed on: the missile gets
		// the bandit object as enemy and the link itself as link. The Cloud collider is ignored.
		c.SendMessage("OnTriggerEnter", bandit);
		c.SendMessage("OnTriggerEnter", link.GetComponent<Collider>());
		c.SendMessage("OnTriggerEnter", Obj("Cloud").AddComponent<BoxCollider>());
		Frames();
		Assert.Same(bandit.gameObject, missile.enemy);
		Assert.Same(link, missile.link);
	}

	static AIM54Missile Missile(float countdown, GameObject target)
	{
		// The missile is expected to take its target from this disabled radar, named F14DRadar,
		// whose enemy1 holds the target. An AIM54Mark object is also created.
		var radar = Obj("F14DRadar").AddComponent<AIM54guide2>();
		radar.enabled = false;
		radar.enemy1 = target;
		Obj("AIM54Mark");
		return Wire<AIM54Missile>(s => { s.countdown = countdown; s.enemy = null; s.link = null; });
	}

	[Fact]
	public void Aim54MissileBoostsThenHomesAndDetonatesAtTheTarget()
	{
		// A countdown of 27 is the boost phase: after one frame the rocket moves at 100 along z
		// with only subrocket lit.
		var boost = Missile(27f, null);
		Frames();
		Assert.Equal(100f, boost.rocket.velocity.z, 3);
		Assert.True(boost.subrocket.activeSelf && !boost.mainrocket.activeSelf);
		EngineLoop.Reset();
		var target = Obj("target");
		target.transform.position = new Vector3(5f, 0f, 20f);
		// With a countdown of 23 the missile homes, taking the radar's target and moving toward
		// (5, 0, 20) within 5 frames. Destroying the radar does not stop it: within 100 frames the
		// missile is gone and both explosion clones exist.
		var c = Missile(23f, target);
		Frames(5);
		Assert.Same(target, c.enemy);
		Assert.True(c.transform.position.z > 0f && c.transform.position.x > 0f);
		Object.Destroy(GameObject.Find("F14DRadar"));
		Frames(100);
		Assert.True(c == null);
		Assert.NotNull(GameObject.Find("explode(Clone)"));
		Assert.NotNull(GameObject.Find("explosion(Clone)"));
	}

	[Fact]
	public void Aim54MissileDetonatesOnTimeoutAndOnCollision()
	{
		var far = Obj("far");
		far.transform.position = new Vector3(0f, 0f, 5000f);
		// A countdown of 4.9 against a target 5000 away detonates in the first frame. A collision
		// at a countdown of 20 detonates on the next frame.
		var c = Missile(4.9f, far);
		Frames();
		Assert.True(c == null);
		Assert.True(c.mainrocket.activeSelf || c.mainrocket == null);
		EngineLoop.Reset();
		var hit = Missile(20f, null);
		hit.SendMessage("OnCollisionEnter", new Collision());
		Frames();
		Assert.True(hit == null);
		Assert.NotNull(GameObject.Find("explosion(Clone)"));
	}

	[Fact]
	public void LanternPodShowsScreenAndBombAndAimsTheCamera()
	{
		// The target at (10, 0, 10) lies 45 degrees to the right, which both podcam and podneck
		// take as their y angle. A full chamber shows the bomb and turns screenswitch to 90. An
		// empty chamber with the mark off puts both back.
		var c = Wire<LanternPod>(s => s.targ.transform.position = new Vector3(10f, 0f, 10f));
		c.chamber.IsFull = true;
		Frames();
		Assert.Equal(90f, E(c.screenswitch).x);
		Assert.True(c.gbuGEO.activeSelf);
		Assert.Equal(45f, E(c.podcam).y, 2);
		Assert.Equal(new Vector3(0f, 45f, 0f), E(c.podneck));
		c.mark.SetActive(false);
		c.chamber.IsFull = false;
		Frames();
		Assert.Equal(0f, E(c.screenswitch).x);
		Assert.False(c.gbuGEO.activeSelf);
	}

	[Fact]
	public void Spo15LightsTheBearingOfARadarAndFillsRangeForAMissile()
	{
		var c = Wire<SPO15>();
		var radar = Obj("RadarTrigger");
		// The point (10, 0, 17.32) is 20 units out at a bearing of atan2(10, 17.32) = 30 degrees.
		// So MainY turns to 30 and R30DM lights, but R10DM and L30DM do not. Destroying the radar
		// clears locked, Tracking and the light within 3 frames.
		radar.transform.position = new Vector3(10f, 0f, 17.32f);
		c.SendMessage("OnTriggerStay", radar.AddComponent<BoxCollider>());
		c.SendMessage("OnTriggerStay", radar.GetComponent<BoxCollider>());
		Frames(2);
		Assert.Null(c.SAMRADAR);
		Assert.Equal(30f, E(c.MainY).y, 1);
		Assert.True(c.R30DM.activeSelf && c.UPnLOW.activeSelf && c.Tracking.activeSelf);
		Assert.False(c.R10DM.activeSelf || c.L30DM.activeSelf);
		Object.Destroy(radar);
		Frames(3);
		Assert.False(c.locked || c.Tracking.activeSelf || c.R30DM.activeSelf);
		var missile = Obj("MissileCore");
		// A MissileCore 1050 ahead sets shot and lights range bar R6 alone, and Tracking goes off
		// once the missile is destroyed.
		missile.transform.position = new Vector3(0f, 0f, 1050f);
		c.SendMessage("OnTriggerStay", missile.AddComponent<BoxCollider>());
		c.SendMessage("OnTriggerStay", missile.GetComponent<BoxCollider>());
		Frames(8);
		Assert.True(c.shot && c.Tracking.activeSelf);
		Assert.Null(c.Missile);
		Assert.True(c.R6.activeSelf);
		Assert.False(c.R5.activeSelf || c.R7.activeSelf);
		Object.Destroy(missile);
		Frames(3);
		Assert.False(c.Tracking.activeSelf);
	}

	[Fact]
	public void Spo15PDropsFarContactsAndSetsBeepFromTheKnob()
	{
		// With volknob at 90 degrees, the beep volume is expected to be 0.5.
		var c = Wire<SPO15P>(s => Turn(s.volknob, 90f));
		GameObject Contact(string name, Vector3 at)
		{
			var g = Obj(name);
			g.transform.position = at;
			g.AddComponent<Rigidbody>().isKinematic = true;
			c.SendMessage("OnTriggerStay", g.AddComponent<BoxCollider>());
			return g;
		}
		// The two radar contacts at 2000 are dropped, leaving the one at a bearing of -30, which
		// reads as 330. The missiles at 1600 and 1700 are dropped as well. The ones at 1050 and at
		// (-600, 0, 1039.23), which is 1200 away at -30 degrees, remain. Between them they light
		// R5, R6 and L30D, and L30D goes off when the second is destroyed.
		Contact("RadarTrigger", new Vector3(-10f, 0f, 17.32f));
		Contact("RadarTrigger", new Vector3(0f, 0f, 2000f));
		Contact("RadarTrigger", new Vector3(0f, 0f, 2000f));
		Contact("MissileCore", new Vector3(0f, 0f, 1050f));
		Contact("MissileCore", new Vector3(0f, 0f, 1600f));
		Contact("MissileCore", new Vector3(0f, 0f, 1700f));
		var second = Contact("MissileCore", new Vector3(-600f, 0f, 1039.23f));
		Frames(2);
		Assert.Equal(0.5f, c.beep.volume, 3);
		Assert.Single(c.currentAI);
		Assert.Null(c.SAMRADAR);
		Assert.Equal(330f, E(c.MainY).y, 1);
		Assert.True(c.shot);
		Assert.True(c.R5.activeSelf && c.R6.activeSelf);
		Assert.False(c.R7.activeSelf);
		Assert.Equal(2, c.currentAI2.Count);
		Assert.True(c.L30D.activeSelf);
		Object.Destroy(second);
		Frames(2);
		Assert.False(c.L30D.activeSelf);
	}

	[Fact]
	public void Lookat2FollowsTheNearestTorsoAndResetsWithoutOne()
	{
		// The torso at 10 wins over the one at 30, and the unattached Sosig_Head collider is
		// ignored. Looking along +z gives a yaw of 0, and the pitch reads above 300, a small
		// negative angle wrapped. Destroying both Sosigs empties the list and turns the laser and
		// mark off.
		var c = Wire<Lookat2>(s => { s.currentAI = new List<SosigLink>(); s.nearestAI = null; });
		var near = Soldier(new Vector3(0f, 0f, 10f)).Links[1];
		var far = Soldier(new Vector3(0f, 0f, 30f)).Links[1];
		c.SendMessage("OnTriggerEnter", far.GetComponent<Collider>());
		c.SendMessage("OnTriggerEnter", near.GetComponent<Collider>());
		c.SendMessage("OnTriggerEnter", Obj("Sosig_Head").AddComponent<BoxCollider>());
		Frames(30);
		Assert.Same(near.transform, c.nearestAI);
		Assert.True(c.laser.IsOn && c.mark.activeSelf);
		Assert.True(Vector3.Distance(c.mark.transform.position, near.transform.position) < 0.1f);
		Assert.Equal(0f, E(c.lookAtObj).y, 2);
		Assert.True(E(c.lookAtObj).x > 300f);
		Object.Destroy(near.S.gameObject);
		Object.Destroy(far.S.gameObject);
		Frames(3);
		Assert.False(c.laser.IsOn || c.mark.activeSelf);
		Assert.Empty(c.currentAI);
		// The Sosig at 3000 becomes nearest once the closer two die. One frame later the laser and
		// mark are still off, so a target that far is not tracked.
		var beyond = Soldier(new Vector3(0f, 0f, 3000f)).Links[1];
		var dead = new[] { Soldier(new Vector3(0f, 0f, 20f)).Links[1], Soldier(new Vector3(0f, 0f, 40f)).Links[1] };
		foreach (var l in new[] { beyond, dead[0], dead[1] }) c.SendMessage("OnTriggerEnter", l.GetComponent<Collider>());
		Frames();
		foreach (var l in dead) Object.Destroy(l.S.gameObject);
		Frames(2);
		Assert.Same(beyond.transform, c.nearestAI);
		Frames();
		Assert.False(c.laser.IsOn || c.mark.activeSelf);
	}

	[Fact]
	public void LookatsinglelockFollowsTheLastTorso()
	{
		// The laser stays off until a torso's OnTriggerStay arrives. distanceNearest is then the
		// player-to-torso distance.
		var c = Wire<Lookatsinglelock>(s => s.currentAI = null);
		var torso = Soldier(new Vector3(10f, 0f, 0f)).Links[1];
		Frames();
		Assert.False(c.laser.activeSelf);
		c.SendMessage("OnTriggerStay", torso.GetComponent<Collider>());
		Frames(30);
		Assert.True(c.laser.activeSelf && c.mark.activeSelf);
		Assert.True(Vector3.Distance(c.mark.transform.position, torso.transform.position) < 0.1f);
		Assert.Equal(c.distanceNearest, Vector3.Distance(c.player.position, torso.transform.position), 3);
	}

	[Fact]
	public void HeadRotateCopiesPitchAndYawOrForward()
	{
		// While activate is true, headGEO copies rotGEO's pitch and yaw and drops its roll of 30.
		// When activate is false, headGEO copies forward exactly.
		var c = Wire<HeadRotate>(s => { Turn(s.rotGEO, 10f, 20f, 30f); Turn(s.forward, 1f, 2f, 3f); });
		Frames();
		Assert.Equal(new Vector3(10f, 20f, 0f), E(c.headGEO));
		c.activate = false;
		Frames();
		Assert.Equal(new Vector3(1f, 2f, 3f), E(c.headGEO));
	}

	[Fact]
	public void HeadTrackingSystemFollowsTheTrackerWhileInside()
	{
		var c = Wire<HeadTrackingsystem>();
		// Only the collider named GameObject (1) drives laserorcannon, which copies its angles
		// (10, 20, 0). OnTriggerExit resets the angles to zero.
		var tracker = Obj("GameObject (1)", x: 10f, y: 20f).AddComponent<BoxCollider>();
		c.SendMessage("OnTriggerStay", Obj("other", y: 50f).AddComponent<BoxCollider>());
		Assert.Equal(Vector3.zero, E(c.laserorcannon));
		c.SendMessage("OnTriggerStay", tracker);
		Assert.Equal(new Vector3(10f, 20f, 0f), E(c.laserorcannon));
		c.SendMessage("OnTriggerExit", tracker);
		Assert.Equal(Vector3.zero, E(c.laserorcannon));
	}

	[Fact]
	public void MgMountAimsFromTheHandAndFiresOnTheTrigger()
	{
		var mm = Player();
		var c = Wire<MGMount>(s =>
		{
			s.grab = Obj("grip").AddComponent<FVRInteractiveObject>();
			// trackedObj and mgObj start null, so the hold creates the proxy from the MGProxy
			// item. With the hand at (0.25, 0.5, 0), the hand moves under handspace, mgX turns to
			// a yaw of 30 and mgY to a pitch of 20. Releasing the grip returns the hand to the rig
			// and destroys the proxy.
			Prefab<Transform>("MGProxy", out s.grabObj);
			s.trackedObj = s.mgObj = null;
			s.refPos.transform.SetParent(s.mgSpace.transform);
		});
		mm.RightHand.transform.position = new Vector3(0.25f, 0.5f, 0f);
		Hold(c.grab, mm.Hands[1]);
		Frames(3);
		Assert.Same(c.handspace.transform, mm.RightHand.transform.parent);
		Assert.Equal(mm.RightHand.transform.position, c.trackedObj.transform.position);
		Assert.Equal(new Vector3(0f, 30f, 0f), E(c.mgX));
		Assert.Equal(new Vector3(20f, 0f, 0f), E(c.mgY));
		Assert.Equal(0, c.gun.ShotsFired);
		mm.Hands[1].Input.TriggerFloat = 1f;
		Frames(2);
		Assert.True(c.gun.ShotsFired > 0);
		var proxy = c.trackedObj;
		c.grab.ForceBreakInteraction();
		Frames();
		Assert.Same(mm.transform, mm.RightHand.transform.parent);
		Assert.True(proxy == null);
	}

	[Fact]
	public void CannonrotateTurnsTheMountWithTheWheels()
	{
		var c = Wire<Cannonrotate>(s =>
		{
			// The wheels are kinematic, so they keep the angular velocities set here. After 10
			// frames the mounts read 0.1 pitch and 0.2 yaw. At 89 degrees of pitch, the horizontal
			// spring and RotLock engage. Pitch stays within 0 to 90: driving down from 0.1 or up
			// from 89.9 ends at exactly 0 or 90.
			s.vWheel.isKinematic = s.hWheel.isKinematic = true;
			s.vWheel.angularVelocity = new Vector3(5f, 0f, 0f);
			s.hWheel.angularVelocity = new Vector3(0f, 0f, 10f);
		});
		Frames(10);
		Assert.Equal(0.1f, E(c.vMount).x, 3);
		Assert.Equal(0.2f, E(c.hMount).y, 3);
		Assert.True(c.jointV.useSpring);
		Assert.False(c.jointH.useSpring || c.RotLock.activeSelf);
		Turn(c.vMount, 89f);
		Frames();
		Assert.True(c.jointH.useSpring && c.RotLock.activeSelf);
		c.vWheel.angularVelocity = new Vector3(-50f, 0f, 0f);
		Turn(c.vMount, 0.1f);
		Frames(4);
		Assert.Equal(0f, E(c.vMount).x, 3);
		c.vWheel.angularVelocity = new Vector3(50f, 0f, 0f);
		Turn(c.vMount, 89.9f);
		Frames(4);
		Assert.Equal(90f, E(c.vMount).x, 3);
		Assert.Equal(0f, E(c.vMount).y + E(c.vMount).z, 3);
	}

	[Fact]
	public void FireRopesFireTheirGuns()
	{
		var rope = Wire<FireRope>();
		var ob = Wire<FireRopeOB>();
		var seer = Wire<FireRopeOB2>(s => Turn(s.rot, 50f));
		var launchers = Wire<FireRopeDerringer>(s => s.gun = new[] { Obj().AddComponent<SimpleLauncher>(), Obj().AddComponent<SimpleLauncher>(), Obj().AddComponent<SimpleLauncher>() });
		Frames();
		Assert.Equal(0, rope.gun.ShotsFired + ob.gun.ShotsFired);
		Assert.False(seer.OB.IsSeerEngaged);
		Assert.Equal(0, launchers.gun[2].ShotsFired);
		// The rope and OB triggers fire when pulled to a local z of 0.1. OB2 engages its seer at
		// 80 degrees. A derringer trigger at 2 degrees fires only the third launcher. Two frames
		// give two shots each.
		rope.trigger.transform.localPosition = ob.trigger.transform.localPosition = new Vector3(0f, 0f, 0.1f);
		Turn(seer.rot, 80f);
		Turn(launchers.trigger, 2f);
		Frames(2);
		Assert.Equal(2, rope.gun.ShotsFired);
		Assert.Equal(2, ob.gun.ShotsFired);
		Assert.True(seer.OB.IsSeerEngaged);
		Assert.Equal(2, launchers.gun[2].ShotsFired);
		Assert.Equal(0, launchers.gun[1].ShotsFired);
	}

	[Fact]
	public void GunGripCannonPodAndMissilePodSnapToTheirMounts()
	{
		var muzzle = Obj("AH64CannonMuzzle", x: 5f);
		muzzle.transform.position = new Vector3(1f, 2f, 3f);
		Obj("AH64GunGripBase");
		var eject = Obj("AH64CannonEject");
		var heli = Obj("AH-64D_BLKII(Clone)").AddComponent<RealStick>();
		heli.enabled = false;
		// The grip and pods find their mounts by these object names. The grip copies the muzzle's
		// position and pitch, takes the eject point, and is handed to RealStick as stickobj. The
		// pod snaps to the base's position and 40-degree yaw, and moving the base later leaves the
		// pod in place.
		var grip = Wire<GunGrip>(s => s.OBR.gameObject.name = "AH64 Gun Grip(Clone)");
		var cannonBase = Obj("AH64CannonBase", y: 40f);
		cannonBase.transform.position = new Vector3(0f, -1f, 0f);
		var cannonY = Obj("AH64CannonY").AddComponent<Rigidbody>();
		var irst = Obj("AH64IRSTLowerY").AddComponent<Rigidbody>();
		irst.transform.position = new Vector3(0f, 0f, 4f);
		var pod = Wire<CannonPod>();
		var missiles = Wire<MissilePod>();
		Frames();
		Assert.Equal(muzzle.transform.position, grip.realmuzzle.transform.position);
		Assert.Equal(5f, grip.realmuzzle.transform.eulerAngles.x, 3);
		Assert.Same(eject.transform, grip.OBR.RoundPos_Ejecting);
		Assert.Same(grip.OBR, heli.stickobj);
		Assert.Equal(new Vector3(0f, -1f, 0f), pod.transform.position);
		Assert.Equal(40f, pod.transform.eulerAngles.y, 3);
		Assert.Same(cannonY, pod.HJ.connectedBody);
		Assert.Same(pod.muzzle, grip.OBR.MuzzlePos);
		Assert.Equal(irst.transform.position, missiles.transform.position);
		Assert.Same(irst, missiles.HJ.connectedBody);
		cannonBase.transform.position = Vector3.zero;
		Frames();
		Assert.Equal(new Vector3(0f, -1f, 0f), pod.transform.position);
	}

	[Fact]
	public void BombReleaseDetachesOnceThenExplodesOnAHardHitWithSafetyOff()
	{
		var trigger = Obj("BomberTrigger");
		var c = Wire<BombRelease>(s => s.bomb.Mount = s.bomb.transform.parent = Obj("pylon").transform);
		// A hard hit (relative speed 10) does nothing before release. Turning BomberTrigger to 50
		// detaches the bomb. With safety turned to 60, a hit of 1 is ignored and a hit of 10
		// destroys the bomb, parenting explosion(Clone) to bombobj.
		c.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 0f, 10f) });
		Frames();
		Assert.True(c != null);
		Turn(trigger, 50f);
		Frames(2);
		Assert.Null(c.bomb.Mount);
		Assert.Null(c.bomb.transform.parent);
		c.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 0f, 10f) });
		Frames();
		Assert.True(c != null);
		Turn(c.safety, 60f);
		c.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 0f, 1f) });
		Frames();
		Assert.True(c != null);
		c.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 0f, 10f) });
		Frames();
		Assert.True(c == null && c.phys == null);
		Assert.Same(c.bombobj.transform, GameObject.Find("explosion(Clone)").transform.parent);
		Assert.NotNull(GameObject.Find("explode(Clone)"));
		var timed = Wire<BombRelease>(s => s.bomb.Mount = s.bomb.transform.parent = Obj("pylon").transform);
		// A bomb left alone releases itself within 495 frames and is destroyed within 10 more.
		Frames(495);
		Assert.True(timed != null && timed.bomb.Mount == null);
		Frames(10);
		Assert.True(timed == null);
	}

	[Fact]
	public void Mi8PodStunsLiveSosigsOnLiveryOne()
	{
		var c = Wire<MI8PP>(s => { s.LT = Idle<LiveryToggle>(); s.col = s.gameObject.AddComponent<SphereCollider>(); s.PPKit.SetActive(false); });
		c.pylon.m_isLargeAperture = c.power.m_isLargeAperture = false;
		var live = Soldier(Vector3.zero);
		var dead = Soldier(Vector3.zero);
		dead.BodyState = Sosig.SosigBodyState.Dead;
		Frames(10);
		// With the pylon and power flippers thrown, the kit, tail door and a trigger radius over
		// 10 appear within 10 frames. A live Sosig gets stun and blind times of 10 and wakes when
		// it exits, while a dead one is untouched. Turning lv1 off hides the kit.
		Assert.True(c.PPKit.activeSelf && c.taildoor.m_isLargeAperture);
		Assert.True(c.col.radius > 10f);
		c.SendMessage("OnTriggerStay", live.Links[1].GetComponent<Collider>());
		c.SendMessage("OnTriggerStay", dead.Links[1].GetComponent<Collider>());
		Assert.True(live.m_isUnconscious && live.m_stunTime == 10f && live.m_blindTime == 10f);
		Assert.False(dead.m_isUnconscious);
		c.SendMessage("OnTriggerExit", live.Links[1].GetComponent<Collider>());
		Assert.False(live.m_isUnconscious);
		c.LT.lv1 = false;
		Frames();
		Assert.False(c.PPKit.activeSelf);
		Assert.True(c.power.m_isLargeAperture);
	}

	[Fact]
	public void GunshipStationPinsTheRigSlewsTheCameraFiresAndShutsDown()
	{
		var mm = Player();
		var c = Wire<GunShipScript>(s =>
		{
			s.jsjs = Obj("stick").AddComponent<JoyStickJetSuit>();
			foreach (var k in new[] { s.k1, s.k2, s.k3, s.k4, s.k5, s.k6 }) k.enabled = false;
			s.sitpos.position = s.jsjs.transform.position = new Vector3(3f, 2f, 1f);
			s.transform.position = new Vector3(9f, 0f, 9f);
		});
		mm.RightHand.transform.position = new Vector3(0.5f, 0f, 0.2f);
		Hold(c.jsjs, mm.Hands[1]);
		mm.Hands[1].Input.TriggerPressed = true;
		// Holding the stick with the trigger down pins the rig at sitpos under parent and selects
		// the 105 mm gun. X is 30 - 5 * 0.5 * 0.02 = 29.95, where 0.5 is the hand's x offset, and
		// the camera pitch copies X. Shutdown returns the rig to (9, 0, 9) and re-enables k1 to
		// k6.
		Frames();
		Assert.Same(c.parent, mm.transform.parent);
		Assert.Equal(new Vector3(3f, 2f, 1f), mm.transform.position);
		Assert.False(c.g_40mmCannon.IsSeerEngaged);
		Assert.True(c.g_105mmCannon.IsSeerEngaged);
		Assert.Equal(30f - 5f * 0.5f * 0.02f, c.X, 4);
		Assert.True(c.Y < 30f);
		Assert.Equal(c.X, E(c.c_CameraRot).x, 3);
		Turn(c.gunSwitch, 60f);
		Frames();
		Assert.True(c.g_40mmCannon.IsSeerEngaged);
		Assert.False(c.g_105mmCannon.IsSeerEngaged);
		Turn(c.fovSwitch, 60f);
		Frames();
		Assert.Equal(15f, c.cam.fieldOfView);
		Turn(c.shutdown, 60f);
		Frames();
		Assert.Null(mm.transform.parent);
		Assert.Equal(new Vector3(9f, 0f, 9f), mm.transform.position);
		Assert.True(c.k1.enabled && c.k6.enabled && c.backtoplyer);
	}

	[Fact]
	public void JoyStickJetSuitIsCentredWhenNotHeldAndClampsDeflection()
	{
		var mm = Player();
		var stick = Obj("stick").AddComponent<JoyStickJetSuit>();
		mm.RightHand.transform.position = new Vector3(3f, -0.5f, 0.25f);
		Assert.Equal(0f, stick.num1);
		Hold(stick, mm.Hands[1]);
		// A hand at (3, -0.5, 0.25) gives num1 = 1, clamped from x = 3, num2 = 0.25 from z and
		// num3 = -0.5 from y.
		Assert.Equal((1f, 0.25f, -0.5f), (stick.num1, stick.num2, stick.num3));
	}

	[Fact]
	public void GunshipActivateSpawnsTheGunshipAndGunShipLeaveLeavesTheProp()
	{
		var mm = Player();
		mm.transform.position = new Vector3(5f, 0f, 0f);
		var c = Wire<GunshipActivate>();
		Frames();
		Assert.Null(GameObject.Find("AC(Clone)"));
		// The switch at 60 spawns AC(Clone) at the player's position (5, 0, 0) and destroys the
		// activator. Destroying GunShipLeave leaves planeprop(Clone) at its own position.
		Turn(c.switchAct, 60f);
		Frames();
		Assert.Equal(new Vector3(5f, 0f, 0f), GameObject.Find("AC(Clone)").transform.position);
		Assert.True(c == null && c.gameObject == null);
		var leave = Wire<GunShipLeave>(s => s.transform.position = new Vector3(0f, 7f, 0f));
		Object.Destroy(leave.gameObject);
		Frames();
		Assert.Equal(new Vector3(0f, 7f, 0f), GameObject.Find("planeprop(Clone)").transform.position);
	}

	[Fact]
	public void TriggerMarkerDrawsDotsOnTheKneeboard()
	{
		var mm = Player();
		var board = Obj("board");
		var c = Wire<TriggerMarker>(s =>
		{
			s.penref1.transform.SetParent(board.transform);
			s.penref2.transform.SetParent(board.transform);
			s.penref2.transform.localPosition = new Vector3(0f, 0f, 5f);
			Turn(s.markerswitch, 60f);
		});
		mm.RightHand.transform.position = new Vector3(0.1f, 0.1f, 0f);
		mm.Hands[1].Input.TriggerPressed = true;
		mm.Hands[1].Input.TriggerFloat = 1f;
		// With the trigger held, three frames draw three dots and put the hidden marker in the
		// right hand. Moving the hand away shows the marker and adds no dot. Turning the switch to
		// 10 returns the marker to its holder.
		Frames(3);
		Assert.Equal(3, c.parentfordots1.transform.childCount);
		Assert.Same(mm.RightHand.transform, c.marker.transform.parent);
		Assert.False(c.marker.activeSelf);
		Assert.True(c.pengeoonpaper1.activeSelf);
		mm.RightHand.transform.position = new Vector3(0.5f, 0.1f, 0.3f);
		Frames();
		Assert.True(c.marker.activeSelf);
		Assert.Equal(3, c.parentfordots1.transform.childCount);
		Turn(c.markerswitch, 10f);
		Frames();
		Assert.Same(c.markerholder, c.marker.transform.parent);
	}

	[Fact]
	public void DrawingToolStampsDecalsAndDrawDecalGoesOnTheTail()
	{
		var c = Wire<DrawingTool>();
		var tip = Obj("MarkerTip");
		tip.transform.position = new Vector3(0.2f, 0.3f, 0f);
		// A MarkerTip stamps one decal child at the tip's position, while Finger stamps nothing.
		// DrawDecal survives a MarkerTip, but a collider named MarkeTail destroys the component
		// and leaves its object in place.
		c.SendMessage("OnTriggerStay", tip.AddComponent<BoxCollider>());
		c.SendMessage("OnTriggerStay", Obj("Finger").AddComponent<BoxCollider>());
		Assert.Equal(1, c.transform.childCount);
		Assert.Equal(tip.transform.position, c.transform.GetChild(0).position);
		var d = Add<DrawDecal>();
		d.SendMessage("OnTriggerEnter", Obj("MarkerTip").AddComponent<BoxCollider>());
		Frames();
		Assert.True(d != null);
		d.SendMessage("OnTriggerEnter", Obj("MarkeTail").AddComponent<BoxCollider>());
		Frames();
		Assert.True(d == null && d.gameObject != null);
	}
}
