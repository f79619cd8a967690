// Stand-in for the host game's interactive objects: held by a hand (BeginInteraction and
// EndInteraction are how the host's part puts a hand on one), physical objects in quick-belt
// slots, firearms that count the shots they fire, magazines, chambers, attachments, the sight
// flipper used as a cockpit switch, and the item table IM.OD of ids to FVRObjects.
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
	public class FVRInteractiveObject : MonoBehaviour
	{
		public FVRViveHand m_hand;
		public bool m_isHeld;
		public Transform PoseOverride;
		public bool IsHeld => m_isHeld;

		public virtual void SimpleInteraction(FVRViveHand hand) { }

		public virtual void BeginInteraction(FVRViveHand hand)
		{
			m_hand = hand;
			m_isHeld = true;
			hand.CurrentInteractable = this;
		}

		public virtual void EndInteraction(FVRViveHand hand)
		{
			if (hand != null && hand.CurrentInteractable == this) hand.CurrentInteractable = null;
			m_hand = null;
			m_isHeld = false;
		}

		public void ForceBreakInteraction() { if (m_isHeld) EndInteraction(m_hand); }
	}

	public class FVRPhysicalObject : FVRInteractiveObject
	{
		public FVRQuickBeltSlot m_quickbeltSlot;
		public Transform QBPoseOverride;
		public FVRObject ObjectWrapper;
		public bool UsesGravity = true;
	}

	public class FVRQuickBeltSlot : MonoBehaviour
	{
		public FVRPhysicalObject CurObject;
		public Transform PoseOverride;
	}

	public enum MagazineKind { None, Rifle, Pistol }

	public class FVRFireArm : FVRPhysicalObject
	{
		public bool UsesMagazines;
		public MagazineKind MagazineType;
		public FVRFireArmMagazine Magazine;
		/// Shots fired, counted by Fire and friends.
		public int ShotsFired;
	}

	public class FVRFireArmMagazine : FVRPhysicalObject
	{
		public MagazineKind MagazineType;
		public int m_numRounds;
	}

	public class FVRFireArmChamber : MonoBehaviour
	{
		public bool IsFull;
	}

	public class FVRFireArmAttachment : FVRPhysicalObject
	{
		public Transform Mount;
		public void DetachFromMount()
		{
			Mount = null;
			transform.SetParent(null);
		}
	}

	public class ClosedBoltWeapon : FVRFireArm
	{
		public int m_fireSelectorMode;
		public bool Fire() { ShotsFired++; return true; }
	}

	public class OpenBoltReceiver : FVRFireArm
	{
		public Transform MuzzlePos, RoundPos_Ejecting, RoundPos_Ejection;
		public bool IsSeerEngaged = true;
		public void ReleaseSeer() => IsSeerEngaged = false;
		public void EngageSeer() => IsSeerEngaged = true;
		public bool Fire() { ShotsFired++; return true; }
	}

	public class Derringer : FVRFireArm
	{
		public readonly List<int> BarrelsFired = new List<int>();
		public void FireBarrel(int i) { BarrelsFired.Add(i); ShotsFired++; }
	}

	public class SimpleLauncher : FVRFireArm
	{
		public void Fire() => ShotsFired++;
	}

	/// A two-position switch: m_isLargeAperture false means switched on; interacting toggles it.
	public class AR15HandleSightFlipper : FVRInteractiveObject
	{
		public bool m_isLargeAperture = true;
		public Transform Flipsight;
		public override void SimpleInteraction(FVRViveHand hand) => m_isLargeAperture = !m_isLargeAperture;
	}

	public class AR15HandleFlipperSounds : AR15HandleSightFlipper { }

	/// An item definition: GetGameObject returns the prefab registered for its id.
	public class FVRObject : Object
	{
		public string ItemID;
		internal GameObject prefab;
		public GameObject GetGameObject() => prefab;
		public AnvilCallback<GameObject> GetGameObjectAsync() => new AnvilCallback<GameObject>(prefab);
	}

	public class AnvilCallback<T>
	{
		public T Result { get; }
		public AnvilCallback(T result) { Result = result; }
	}

	public static class IM
	{
		public static readonly Dictionary<string, FVRObject> OD = new Dictionary<string, FVRObject>();

		/// Registers a prefab under an id, as the game's item database would hold it.
		public static FVRObject Register(string id, GameObject prefab)
		{
			var o = new FVRObject { ItemID = id, name = id, prefab = prefab };
			OD[id] = o;
			return o;
		}
	}
}
