// Stand-in for the host game's AI soldiers (Sosigs): body state, IFF, orders and speeds, the
// navigation agent, held weapons and links, and the stun, knock-out and blind effects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace FistVR
{
	public class SosigEntity : MonoBehaviour
	{
		public int IFFCode;
	}

	public class SosigWeapon : MonoBehaviour { }

	public class SosigHand
	{
		public SosigWeapon HeldObject;
	}

	public class SosigInventory
	{
		public class Slot { public SosigWeapon HeldObject; }
		public List<Slot> Slots = new List<Slot> { new Slot(), new Slot() };
	}

	public class SosigLink : MonoBehaviour
	{
		public Sosig S;
	}

	public class Sosig : MonoBehaviour
	{
		public enum SosigBodyState { InControl, Alive, Dead }
		public enum SosigOrder { None, GuardPoint, Wander, Release }
		public enum SosigMoveSpeed { None, Running }

		public List<SosigLink> Links = new List<SosigLink>();
		public SosigBodyState BodyState = SosigBodyState.InControl;
		public SosigEntity E;
		public NavMeshAgent Agent;
		public SosigHand Hand_Primary = new SosigHand(), Hand_Secondary = new SosigHand();
		public SosigInventory Inventory = new SosigInventory();
		public SosigOrder CurrentOrder;
		public SosigMoveSpeed MoveSpeed, AssaultSpeed;
		public Vector3 m_guardPoint;
		public float CoverSearchRange = 25f, GuardInvestigateDistanceThreshold = 10f;
		public bool m_isUnconscious;
		public float m_unconsciousTime, m_stunTime, m_blindTime;

		public void SetCurrentOrder(SosigOrder o) => CurrentOrder = o;
		public void SetMovementSpeed(SosigMoveSpeed s) => MoveSpeed = s;
		public void SetAssaultSpeed(SosigMoveSpeed s) => AssaultSpeed = s;
		public void SetGuardInvestigateDistanceThreshold(float d) => GuardInvestigateDistanceThreshold = d;
		public void Stun(float t) => m_stunTime = t;
		public void Blind(float t) => m_blindTime = t;
		public void KnockUnconscious(float t) { m_isUnconscious = true; m_unconsciousTime = t; }
	}
}
