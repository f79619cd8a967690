/*
 * Crew and seat tests: seating the player, carrying the rig with moving vehicles, stowing friendly
 * Sosigs in carriers, flying an FPV drone from a headset and docking crew rifles. Seat tests check
 * that gravity mode, movement mode, player parenting, torso visibility and
 * AircraftSeat.currentSeat are all restored on exit, on switching seats and on destruction.
 * Carrier builds a two-seat carrier through reflection, so the same setup serves all three carrier
 * versions; an enemy is walked in first and only the friend is expected to be taken. Timed tests
 * rely on frame counts, so their checkpoints mark stages of each unload sequence.
 */
using System.Collections.Generic;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class CrewTests : Scene
{
	[Fact]
	public void AircraftSeatSeatsAndReleasesThePlayer()
	{
		var mm = Player();
		var c = Wire<AircraftSeat>(s => { s.SitPos.transform.position = new Vector3(1f, 2f, 3f); s.EjectPos.transform.position = new Vector3(5f, 0f, 0f); });
		// Interacting with the right hand moves the player to SitPos at once and turns gravity
		// off; the seat is registered in currentSeat under Hands[0].
		c.SimpleInteraction(mm.Hands[1]);
		Assert.Equal(SimulationOptions.GravityMode.None, GM.Options.SimulationOptions.PlayerGravityMode);
		Assert.Same(c, AircraftSeat.currentSeat[mm.Hands[0]]);
		Assert.Equal(new Vector3(1f, 2f, 3f), mm.transform.position);
		// Parenting to the seat and hiding the torso only happen after a frame.
		Frames();
		Assert.True(c.is_inseat);
		Assert.Same(c.parent, mm.transform.parent);
		Assert.Same(c.parent, mm.RightHand.transform.parent);
		Assert.False(GM.CurrentPlayerBody.Torso.gameObject.activeSelf);
		// A second interaction ejects the player to EjectPos, restores gravity and unparenting,
		// and empties currentSeat.
		c.SimpleInteraction(mm.Hands[0]);
		Assert.Equal(SimulationOptions.GravityMode.Realistic, GM.Options.SimulationOptions.PlayerGravityMode);
		Assert.Null(mm.transform.parent);
		Assert.Same(mm.transform, mm.RightHand.transform.parent);
		Assert.True(GM.CurrentPlayerBody.Torso.gameObject.activeSelf);
		Assert.Equal(new Vector3(5f, 0f, 0f), mm.transform.position);
		Assert.Empty(AircraftSeat.currentSeat);
		var other = Wire<AircraftSeat>();
		c.SimpleInteraction(mm.Hands[0]);
		Frames();
		// Taking another seat while seated leaves the first seat empty; destroying the occupied
		// seat must release the player and restore gravity.
		other.SimpleInteraction(mm.Hands[0]);
		Frames();
		Assert.False(c.is_inseat);
		Assert.True(other.is_inseat);
		Object.Destroy(other.gameObject);
		Frames();
		Assert.Null(mm.transform.parent);
		Assert.Empty(AircraftSeat.currentSeat);
		Assert.Equal(SimulationOptions.GravityMode.Realistic, GM.Options.SimulationOptions.PlayerGravityMode);
	}

	[Fact]
	public void AircraftSeatLetsGoWhenThePlayerDies()
	{
		var mm = Player();
		var c = Wire<AircraftSeat>();
		c.SimpleInteraction(mm.Hands[0]);
		Frames();
		// Zero health must release the seat without logging anything, clear its hand and swing
		// ejectblock to 90.
		GM.CurrentPlayerBody.Health = 0f;
		Assert.Equal("", Logged());
		Assert.Null(c.hand);
		Assert.Equal(90f, c.ejectblock.transform.localEulerAngles.x);
		Assert.Null(mm.transform.parent);
	}

	static SpaceJetPack JetPack(FVRMovementManager mm) => Wire<SpaceJetPack>(s =>
	{
		s.jsjs = Obj("stick").AddComponent<JoyStickJetSuit>();
		// The body is made non-kinematic so the stick can move it, and EjectPos is removed so exit
		// happens without one.
		s.main.isKinematic = false;
		s.EjectPos = null;
	});

	[Fact]
	public void SpaceJetPackSeatsThePlayerAndFliesOnTheStick()
	{
		var mm = Player();
		GM.Options.MovementOptions.CurrentMovementMode = FVRMovementManager.MovementMode.Teleport;
		var c = JetPack(mm);
		// Seating switches movement to SingleTwoAxis and gravity off; exiting restores the earlier
		// Teleport mode and realistic gravity.
		c.SimpleInteraction(mm.Hands[0]);
		Assert.Equal(FVRMovementManager.MovementMode.SingleTwoAxis, GM.Options.MovementOptions.CurrentMovementMode);
		Assert.Equal(SimulationOptions.GravityMode.None, GM.Options.SimulationOptions.PlayerGravityMode);
		Frames();
		Assert.True(c.is_inseat);
		// Right hand offset 0.5 sideways with trigger held gives the expected yaw rate of -0.3 and
		// forward speed of 10.
		mm.RightHand.transform.localPosition = new Vector3(0.5f, 0f, 0f);
		Hold(c.jsjs, mm.Hands[1]);
		mm.Hands[1].Input.TriggerPressed = true;
		Frames();
		Assert.Same(c.SitPos.transform, mm.transform.parent);
		Assert.False(c.main.useGravity || c.body.UsesGravity);
		Assert.Equal(-15f * 0.02f, c.main.angularVelocity.y, 3);
		Assert.Equal(500f * 0.02f, c.main.velocity.z, 2);
		Assert.True(c.audioS2.activeSelf);
		c.SimpleInteraction(mm.Hands[1]);
		Assert.Equal(FVRMovementManager.MovementMode.Teleport, GM.Options.MovementOptions.CurrentMovementMode);
		Assert.Equal(SimulationOptions.GravityMode.Realistic, GM.Options.SimulationOptions.PlayerGravityMode);
		Assert.Null(mm.transform.parent);
		// Switching to a second jetpack moves the player under its SitPos and leaves the first
		// unseated.
		var other = JetPack(mm);
		c.SimpleInteraction(mm.Hands[0]);
		Frames();
		other.SimpleInteraction(mm.Hands[0]);
		Frames(2);
		Assert.False(c.is_inseat);
		Assert.Same(other.SitPos.transform, mm.transform.parent);
		other.SimpleInteraction(mm.Hands[0]);
		Assert.Equal(SimulationOptions.GravityMode.Realistic, GM.Options.SimulationOptions.PlayerGravityMode);
		// Destroying the jetpack is expected to destroy both grips as well.
		Object.Destroy(c.gameObject);
		Frames();
		Assert.True(c.gripl == null && c.gripr == null);
	}

	[Fact]
	public void SpaceJetPackEndsTheRideFarFromTheSeat()
	{
		var mm = Player();
		var c = JetPack(mm);
		c.SimpleInteraction(mm.Hands[0]);
		Frames();
		// Moving the jetpack 100 units away ends the ride as if the player had left.
		c.transform.position = new Vector3(0f, 0f, 100f);
		Frames();
		Assert.Null(c.hand);
		Assert.False(c.is_inseat);
		Assert.Equal(SimulationOptions.GravityMode.Realistic, GM.Options.SimulationOptions.PlayerGravityMode);
	}

	[Fact]
	public void AutoAdjustHeightClosesTheHeadGapWhileSeated()
	{
		var mm = Player();
		var seat = Idle<SpaceJetPack>();
		var seat2 = Idle<AircraftSeat>();
		var one = Wire<AutoAdjustHeight>(s => { s.sjp = seat; s.headposref.transform.localPosition = new Vector3(0f, 1f, 0f); });
		var two = Wire<AutoAdjustHeight2>(s => { s.acs = seat2; s.headposref.transform.localPosition = new Vector3(0f, 1f, 0f); });
		// Head at 0.5 against a reference at 1 leaves a gap; both adjusters move the seat up by
		// 0.01 per frame.
		mm.Head.position = new Vector3(0f, 0.5f, 0f);
		seat.is_inseat = seat2.is_inseat = true;
		Frames();
		Assert.Equal(0.01f, one.seatheight.transform.localPosition.y, 4);
		Assert.Equal(0.01f, two.seatheight.transform.localPosition.y, 4);
		// After 260 more frames the seat has stopped moving, so the gap is closed.
		Frames(260);
		float settled = two.seatheight.transform.localPosition.y;
		Frames();
		Assert.Equal(settled, two.seatheight.transform.localPosition.y);
		// Leaving the seat resets the first adjuster to zero; the second sets lasttime to 5.
		seat.is_inseat = seat2.is_inseat = false;
		Frames();
		Assert.Equal(Vector3.zero, one.seatheight.transform.localPosition);
		Assert.Equal(5f, two.lasttime);
	}

	[Fact]
	public void PilotAndCpgScriptsTrackHeadsWhileSeated()
	{
		var seat = Idle<AircraftSeat>();
		// The scripts find these objects by name; the camera position object must be active and
		// placed at (1,1,1).
		var cam = Obj("AH64IRSTLowerX(Clone)");
		var gun = Obj("AH64CannonX(Clone)").AddComponent<Rigidbody>();
		var pos = Obj("AH64IRSTCAMPOS", y: 30f);
		pos.transform.position = new Vector3(1f, 1f, 1f);
		var pilot = Wire<PilotScript>(s => { s.seat = seat; s.HR1 = Idle<HeadRotate>(); s.HR2 = Idle<HeadRotate>(); });
		var cpg = Wire<CPGScript>(s => { s.seat = seat; s.HR = Idle<HeadRotate>(); });
		Frames();
		Assert.Same(cam, pilot.HR1.headGEO);
		Assert.Same(gun, pilot.SJ.connectedBody);
		Assert.Equal(pos.transform.position, pilot.TAS.transform.position);
		Assert.False(pilot.HR1.activate || cpg.HR.enabled);
		// Giving the seat a hand is what activates both head rotators and enables CPG's.
		seat.hand = Player().Hands[0];
		Frames();
		Assert.True(pilot.HR1.activate && pilot.HR2.activate && cpg.HR.enabled);
	}

	[Fact]
	public void ParentPlayerCarriesTheRigWithinTwoUnits()
	{
		var mm = Player();
		var c = Add<ParentPlayer>();
		Frames();
		Assert.Same(c.transform, mm.transform.parent);
		Assert.Same(c.transform, mm.LeftHand.transform.parent);
		// Moving the rig 3 units away is outside the 2 unit range and releases it.
		mm.transform.position = new Vector3(3f, 0f, 0f);
		Frames();
		Assert.Null(mm.transform.parent);
		Assert.Same(mm.transform, mm.LeftHand.transform.parent);
		mm.transform.position = Vector3.zero;
		Frames();
		Object.Destroy(c.gameObject);
		Frames();
		Assert.Null(mm.transform.parent);
	}

	[Fact]
	public void ParentPlayerHeliCarriesTheBodyWithinTen()
	{
		Player();
		var body = GM.CurrentPlayerBody.transform;
		var c = Add<ParentPlayerheli>();
		Frames();
		Assert.Same(c.transform, body.parent);
		// Moving the vehicle 20 units carries the body with it; moving the body back to the
		// origin, 20 away, releases it.
		c.transform.position = new Vector3(0f, 0f, 20f);
		Frames();
		Assert.Equal(new Vector3(0f, 0f, 20f), body.position);
		body.position = Vector3.zero;
		Frames();
		Assert.Null(body.parent);
	}

	[Fact]
	public void TrueLockToHeadAndRotateAlong()
	{
		var mm = Player();
		var lockToHead = Wire<TrueLockToHead>(s => s.thisobj.transform.position = new Vector3(4f, 4f, 4f));
		// Only the 70 degree yaw of targ is copied to rotobj; targ itself snaps to snap's
		// position.
		var along = Wire<RotateAlong>(s => { Turn(s.targ, 10f, 70f, 5f); s.snap.transform.position = new Vector3(1f, 0f, 0f); });
		Frames();
		Assert.Same(mm.Head, lockToHead.thisobj.transform.parent);
		Assert.Equal(mm.Head.position, lockToHead.thisobj.transform.position);
		Assert.Equal(new Vector3(0f, 70f, 0f), along.rotobj.transform.localEulerAngles);
		Assert.Equal(new Vector3(1f, 0f, 0f), along.targ.transform.position);
	}

	/// A carrier with one seat, its door open, and a friendly Sosig (with a rifle) and an enemy
	/// walked into it.
	static T Carrier<T>(out Sosig friend) where T : MonoBehaviour
	{
		Player();
		// The player's IFF of 1 is what a friend must match; the enemy below uses 2.
		GM.CurrentPlayerBody.m_playerIFF = 1;
		friend = Soldier(Vector3.zero);
		var c = Wire<T>(s =>
		{
			var t = typeof(T);
			// Fields are set through reflection so one setup works for every carrier type;
			// isStoped and isSet exist only on some versions.
			t.GetField("torso").SetValue(s, new List<SosigLink>());
			t.GetField("fakeSosig").SetValue(s, new[] { Obj("fake"), Obj("fake") });
			t.GetField("poses").SetValue(s, new[] { Obj("pose").transform, Obj("pose").transform });
			foreach (string w in new[] { "sosigW1", "sosigW2", "sosigW3", "sosigW4" }) t.GetField(w).SetValue(s, new SosigWeapon[2]);
			t.GetField("isStoped")?.SetValue(s, new bool[2]);
			t.GetField("isSet")?.SetValue(s, new bool[2]);
			for (int i = 0; i < 2; i++)
			{
				((Transform[])t.GetField("poses").GetValue(s))[i].position = new Vector3(10f + 2f * i, 0f, 0f);
				((GameObject[])t.GetField("fakeSosig").GetValue(s))[i].SetActive(false);
			}
			Turn((GameObject)t.GetField("hingeDoor").GetValue(s), 60f);
		});
		// An enemy enters first; the tests later expect only one stowed torso, so it must be
		// ignored.
		c.SendMessage("OnTriggerEnter", Soldier(Vector3.zero, iff: 2).Links[1].GetComponent<Collider>());
		// The friend made here replaces the first one, so the out value is the Sosig that entered
		// the carrier.
		friend = Friend(c);
		return c;
	}

	/// A friendly Sosig with a rifle in hand, walked into the carrier's trigger at its door.
	static Sosig Friend(Component carrier)
	{
		var friend = Soldier(Vector3.zero);
		friend.Hand_Primary.HeldObject = Obj("rifle").AddComponent<SosigWeapon>();
		carrier.SendMessage("OnTriggerEnter", friend.Links[1].GetComponent<Collider>());
		return friend;
	}

	/// <summary>
	/// A stowed Sosig is hidden with its weapon, its fake shown, and its first link jointed to the
	/// carrier.
	/// </summary>
	static void AssertStowed(Sosig s, GameObject fake, Rigidbody rigid)
	{
		Assert.True(fake.activeSelf);
		Assert.False(s.gameObject.activeSelf || s.Links[1].gameObject.activeSelf || s.Hand_Primary.HeldObject.gameObject.activeSelf);
		Assert.Same(rigid, s.Links[0].GetComponent<FixedJoint>().connectedBody);
	}

	/// <summary>
	/// An unloaded Sosig is visible again with its weapon, its fake hidden, placed at the given
	/// point and freed from joint and parent.
	/// </summary>
	static void AssertUnloaded(Sosig s, GameObject fake, Vector3 at)
	{
		Assert.False(fake.activeSelf);
		Assert.True(s.gameObject.activeSelf && s.Links[3].gameObject.activeSelf && s.Hand_Primary.HeldObject.gameObject.activeSelf);
		Assert.Equal(at, s.transform.position);
		Assert.Null(s.Links[0].GetComponent<FixedJoint>());
		Assert.Null(s.transform.parent);
	}

	[Fact]
	public void SosigCarrierStowsFriendsAndUnloadsThem()
	{
		var c = Carrier<SosigCarrier>(out Sosig friend);
		Assert.Single(c.torso);
		Frames();
		AssertStowed(friend, c.fakeSosig[0], c.rigid);
		Assert.Equal(Sosig.SosigOrder.GuardPoint, friend.CurrentOrder);
		// Opening the hatch unloads to the first pose at x 10 and sets Wander; with both friends
		// dead the torso list empties.
		Turn(c.hingeToggle, 60f);
		Frames();
		AssertUnloaded(friend, c.fakeSosig[0], new Vector3(10f, 0f, 0f));
		Assert.Equal(Sosig.SosigOrder.Wander, friend.CurrentOrder);
		Turn(c.hingeToggle, 10f);
		var second = Friend(c);
		friend.BodyState = second.BodyState = Sosig.SosigBodyState.Dead;
		Frames();
		Assert.Empty(c.torso);
	}

	[Fact]
	public void SosigCarrierV2UnloadsAtTheDoorInACoroutine()
	{
		var c = Carrier<SosigCarrierV2>(out Sosig friend);
		var second = Friend(c);
		Frames();
		AssertStowed(friend, c.fakeSosig[0], c.rigid);
		Assert.True(friend.Agent.isStopped);
		// This version unloads at enterPoint instead of the poses and orders Release with the
		// agent heading back there.
		c.enterPoint.position = new Vector3(0f, 0f, 1f);
		Turn(c.hingeToggle, 60f);
		Frames();
		Assert.True(c.isUnloading);
		AssertUnloaded(friend, c.fakeSosig[0], new Vector3(0f, 0f, 1f));
		Assert.Equal(Sosig.SosigOrder.Release, friend.CurrentOrder);
		Assert.Equal(c.enterPoint.position, friend.Agent.destination);
		// Moving the unloaded friend afterwards must not snap it back.
		friend.transform.position = new Vector3(5f, 0f, 0f);
		Frames();
		Assert.Equal(new Vector3(5f, 0f, 0f), friend.transform.position);
		Turn(c.hingeToggle, 10f);
		// The unload runs as a coroutine: after 160 frames it is still going with the second
		// friend out, after 320 it is done.
		Frames(160);
		Assert.True(c.isUnloading && second.gameObject.activeSelf);
		Frames(160);
		Assert.False(c.isUnloading);
		second.BodyState = Sosig.SosigBodyState.Dead;
		Frames();
		Assert.DoesNotContain(second.Links[1], c.torso);
	}

	[Fact]
	public void SosigCarrierV3UnloadsOnARepeatingInvoke()
	{
		var c = Carrier<SosigCarrierV3>(out Sosig friend);
		var second = Friend(c);
		Frames();
		AssertStowed(friend, c.fakeSosig[0], c.rigid);
		AssertStowed(second, c.fakeSosig[1], c.rigid);
		Turn(c.hingeToggle, 60f);
		// Unloading is staggered: after 25 frames both are still hidden, by 55 the second is at
		// pose 1 (x 12), by 105 the first is at pose 0 (x 10).
		Frames(25);
		Assert.False(friend.gameObject.activeSelf || second.gameObject.activeSelf);
		Frames(30);
		AssertUnloaded(second, c.fakeSosig[1], new Vector3(12f, 0f, 0f));
		Frames(50);
		AssertUnloaded(friend, c.fakeSosig[0], new Vector3(10f, 0f, 0f));
		Assert.Equal(Sosig.SosigOrder.Release, friend.CurrentOrder);
		foreach (var s in new[] { friend, second }) c.SendMessage("OnTriggerExit", s.Links[1].GetComponent<Collider>());
		// Exit triggers after unloading must log nothing.
		Assert.Equal("", Logged(100));
		Turn(c.hingeToggle, 10f);
		Friend(c).BodyState = Sosig.SosigBodyState.Dead;
		Frames();
		Assert.Empty(c.torso);
	}

	static FPVDrone Drone() => Wire<FPVDrone>(s =>
	{
		// The name and collider let the headset find and claim this drone; explosion is the prefab
		// instantiated when it is destroyed.
		s.gameObject.name = "FPV(Clone)";
		s.gameObject.AddComponent<BoxCollider>();
		s.GA.ThrottleLever = Obj("throttle");
		s.GA.StickLeverX = Obj("stickX");
		s.GA.StickLeverY = Obj("stickY");
		s._damageRequired = 100f;
		Prefab<Transform>("Boom", out s.explosion);
	});

	[Fact]
	public void FpvHeadsetClaimsADroneWhichArmsAndFlies()
	{
		var mm = Player();
		var drone = Drone();
		var c = Wire<FPVDroneHMD>(s => { Turn(s.flip, 60f); Prefab<Transform>("Buzz", out s.sound); s.soundobj = null; });
		drone.campos.position = new Vector3(0f, 5f, 0f);
		c.SendMessage("OnTriggerStay", drone.GetComponent<Collider>());
		// Left trigger at 0.75 gives a throttle lever angle of 30; FJ's break force takes the
		// drone's damage requirement of 100.
		mm.Hands[0].Input.TriggerFloat = 0.75f;
		Frames(2);
		Assert.Same(drone, c.Drone);
		Assert.Same(c, drone.HMD);
		Assert.True(drone.triggered);
		Assert.Equal(100f, drone.FJ.breakForce);
		Assert.True(c.screen.activeSelf);
		Assert.Equal(new Vector3(0f, 5f, 0f), c.cam.transform.position);
		Assert.Equal(30f, drone.GA.ThrottleLever.transform.localEulerAngles.z, 3);
		Frames();
		mm.Hands[1].Input.TriggerPressed = true;
		// Right trigger with the hand 5 units forward gives stick angles of 25 and 30.
		mm.RightHand.transform.position += new Vector3(0f, 0f, 5f);
		Frames();
		Assert.Equal(new Vector3(25f, 0f, 0f), drone.GA.StickLeverX.transform.localEulerAngles);
		Assert.Equal(new Vector3(0f, 30f, 0f), drone.GA.StickLeverY.transform.localEulerAngles);
	}

	[Fact]
	public void FpvHeadsetLocksToTheHeadUntilHeldWithTheLeverUp()
	{
		var mm = Player();
		var c = Wire<FPVDroneHMD>();
		mm.Head.position = new Vector3(0f, 1.6f, 0f);
		// The headset within 0.05 of the head locks to it and turns kinematic; holding it with the
		// lever up unlocks it.
		c.Main.transform.position = new Vector3(0f, 1.65f, 0f);
		Frames();
		Assert.True(c.locked && c.rigid.isKinematic);
		Assert.Equal(mm.Head.position, c.Main.transform.position);
		Assert.False(c.screen.activeSelf);
		Hold(c.Main, mm.Hands[1]);
		Turn(c.levertohold, 60f);
		Frames();
		Assert.False(c.locked || c.rigid.isKinematic);
	}

	[Fact]
	public void FpvDroneExplodesWhenItsJointBreaksOrWhenShot()
	{
		var drone = Drone();
		Frames();
		Assert.True(drone != null);
		Object.Destroy(drone.FJ);
		Frames(2);
		// Destroying the joint destroys the drone and spawns the explosion clone.
		Assert.True(drone == null && drone.Main == null);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		var shot = Drone();
		// Melee damage does not count; projectile damage adds up, so one hit of 60 leaves it alive
		// and the second reaches 120, past the 100 required.
		shot.Damage(new Damage { Class = Damage.DamageClass.Melee, Dam_Blunt = 500f });
		shot.Damage(new Damage { Class = Damage.DamageClass.Projectile, Dam_Blunt = 60f });
		Frames();
		Assert.True(shot != null);
		shot.Damage(new Damage { Class = Damage.DamageClass.Projectile, Dam_Blunt = 60f });
		Frames();
		Assert.True(shot == null && shot.Rigidfuze == null);
	}

	[Fact]
	public void SoundPitchFpvEasesUp()
	{
		var c = Wire<soundpitchFPV>(s => { s.aud.pitch = 0.5f; s.aud.volume = 0f; });
		Frames();
		// One frame raises pitch from 0.5 by 0.75 × 0.04 to 0.53 and volume from 0 to 0.1.
		Assert.Equal(0.5f + 0.75f * 0.04f, c.aud.pitch, 4);
		Assert.Equal(0.1f, c.aud.volume, 4);
	}

	[Fact]
	public void M4ForCrewsSpawnsTheRifleByIdAndDocksIt()
	{
		var rifle = Prefab<FVRPhysicalObject>("M4", out _);
		rifle.gameObject.AddComponent<Rigidbody>();
		// With GUN empty the rifle is spawned from the "M4" id, parented to gunpos at (2,0,0) with
		// gravity off.
		var c = Wire<M4ForCrews>(s => { s.GUNID = "M4"; s.GUN = null; s.grab = null; s.gunrig = null; s.gunpos.transform.position = new Vector3(2f, 0f, 0f); });
		Frames(2);
		Assert.Equal("M4(Clone)", c.GUN.name);
		Assert.Same(c.gunpos, c.GUN.transform.parent);
		Assert.Equal(new Vector3(2f, 0f, 0f), c.GUN.transform.position);
		Assert.False(c.gunrig.useGravity);
	}

	[Fact]
	public void M4ForCrews2DocksTwoRiflesFoundByName()
	{
		GameObject Rifle()
		{
			var g = Obj("M4Crew");
			g.AddComponent<ClosedBoltWeapon>();
			g.AddComponent<Rigidbody>();
			return g;
		}
		var first = Rifle();
		var second = Rifle();
		// Both rifles share one name, so docking renames the first M4PILOT and the second M4CPG.
		var c = Wire<M4ForCrews2>(s => { s.GUNID = "M4Crew"; s.GUNPILOT = s.GUNCPG = null; s.grabPilot = s.grabCPG = null; Turn(s.rot1, 0f, 0f, 90f); });
		Frames(3);
		Assert.Equal(("M4PILOT", "M4CPG"), (first.name, second.name));
		Assert.Same(c.gunposPilot, first.transform.parent);
		Assert.Same(c.gunposCPG, second.transform.parent);
		// A fire selector of 2 releases the pilot rifle; setting rot1 back to 0 resets the
		// selector and docks it again.
		c.grabPilot.m_fireSelectorMode = 2;
		Frames();
		Assert.Null(first.transform.parent);
		Turn(c.rot1, 0f);
		Frames(2);
		Assert.Equal(0, c.grabPilot.m_fireSelectorMode);
		Assert.Same(c.gunposPilot, first.transform.parent);
	}

	[Fact]
	public void RoboArmFetchesAMatchingMagazineForTheEmptyGun()
	{
		var c = Wire<RoboArmReloading>(s => s.magclone = null);
		var gun = Obj("gun").AddComponent<FVRFireArm>();
		gun.transform.position = new Vector3(0f, 0f, 2f);
		gun.UsesMagazines = true;
		gun.MagazineType = MagazineKind.Rifle;
		var mag = Obj("mag").AddComponent<FVRFireArmMagazine>();
		// Pistol magazine against a rifle gun: no copy is spawned until the types match.
		mag.MagazineType = MagazineKind.Pistol;
		Prefab<Transform>("STANAG", out mag.ObjectWrapper);
		c.gunslot.CurObject = gun;
		c.magslot.CurObject = mag;
		Frames();
		Assert.Null(c.magclone);
		mag.MagazineType = gun.MagazineType;
		Frames(2);
		Assert.Equal("STANAG(Clone)", c.magclone.name);
		Frames(20);
		Assert.True(c.Target.transform.position.z > 0.1f);
		Assert.Equal(c.HoldPoint.transform.position, c.magclone.transform.position);
		// A loaded gun with 30 rounds removes the copy and clears spawned.
		gun.Magazine = Obj("full").AddComponent<FVRFireArmMagazine>();
		gun.Magazine.m_numRounds = 30;
		Frames();
		Assert.Null(c.magclone);
		Assert.False(c.spawned);
	}

	[Fact]
	public void RobotGunRackFollowsTheRackedGun()
	{
		var mm = Player();
		var c = Wire<RobotGunRack>(s => { s.slot.PoseOverride = Obj("pose").transform; s.restpos.transform.position = new Vector3(0f, 1f, 0f); });
		var gun = Obj("gun").AddComponent<FVRPhysicalObject>();
		gun.PoseOverride = Obj("gunpose", gun.gameObject, x: 20f).transform;
		gun.QBPoseOverride = Obj("qb", gun.gameObject).transform;
		gun.QBPoseOverride.position = new Vector3(3f, 0f, 0f);
		c.slot.CurObject = gun;
		// A racked, held gun turns the slot pose to (110,0,180) and the target moves to the gun's
		// QB pose at x 3; an empty slot sends both back to rest.
		Hold(gun, mm.Hands[1]);
		Frames(5);
		Assert.Equal(new Vector3(110f, 0f, 180f), c.slot.PoseOverride.localEulerAngles);
		Assert.Equal(3f, c.target.transform.position.x, 2);
		c.slot.CurObject = null;
		Frames(100);
		Assert.Equal(Vector3.zero, c.slot.PoseOverride.localEulerAngles);
		Assert.True(Vector3.Distance(c.target.transform.position, new Vector3(0f, 1f, 0f)) < 0.5f);
	}

	[Fact]
	public void Slotarea1FreezesLooseItemsAndReleasesHeldOnes()
	{
		var mm = Player();
		// Items whose name matches Exception are left alone.
		var c = Wire<Slotarea1>(s => s.Exception = "Keep");
		Collider Item(string name)
		{
			var g = Obj(name);
			g.AddComponent<FVRPhysicalObject>();
			g.AddComponent<Rigidbody>();
			return g.AddComponent<BoxCollider>();
		}
		var loose = Item("mag");
		var kept = Item("Keep");
		c.SendMessage("OnTriggerStay", loose);
		c.SendMessage("OnTriggerStay", kept);
		Assert.Same(c.parent.transform, loose.transform.parent);
		Assert.True(loose.attachedRigidbody.isKinematic && !loose.attachedRigidbody.useGravity);
		Assert.Null(kept.transform.parent);
		// Holding a frozen item and leaving the area unparents it and restores physics.
		Hold(loose.GetComponent<FVRPhysicalObject>(), mm.Hands[1]);
		c.SendMessage("OnTriggerExit", loose);
		Assert.Null(loose.transform.parent);
		Assert.False(loose.attachedRigidbody.isKinematic);
		Assert.True(loose.attachedRigidbody.useGravity);
	}

	[Fact]
	public void OnlyOneKeepsTheFirstOfAGroup()
	{
		// A second OnlyOne with the same group is destroyed, keeping the first as the group's
		// instance.
		var first = Add<OnlyOne>(s => s.groupID = "radio");
		var second = Add<OnlyOne>(s => s.groupID = "radio");
		Frames();
		Assert.True(second == null);
		Assert.Same(first, OnlyOne.GetInstance("radio"));
		Object.Destroy(first.gameObject);
		Frames();
		Assert.Null(OnlyOne.GetInstance("radio"));
		// Without a group set, groupID defaults to "OnlyOne".
		var named = Add<OnlyOne>();
		Assert.Equal("OnlyOne", named.groupID);
	}
}
