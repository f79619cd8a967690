// Stand-in for the host game's damage, fire and effect helpers: Damage and IFVRDamageable, the
// ignitable and FXM.Ignite, and small components the project turns on, off or sets (RotateOverTime
// turns its transform each frame, KillAfter destroys its object after its time).
using UnityEngine;

namespace FistVR
{
	public class Damage
	{
		public enum DamageClass { None, Projectile, Melee, Fire }
		public DamageClass Class;
		public float Dam_Blunt, Dam_Thermal, Dam_TotalEnergetic;
		public Vector3 point, hitNormal, strikeDir;
	}

	public interface IFVRDamageable
	{
		void Damage(Damage d);
	}

	public class FVRIgnitable : MonoBehaviour
	{
		/// What FXM.Ignite has put into it.
		public float IgnitionAmount;
	}

	public static class FXM
	{
		public static void Ignite(FVRIgnitable ignitable, float amount) => ignitable.IgnitionAmount += amount;
	}

	public class RotateOverTime : MonoBehaviour
	{
		/// Degrees a second about each local axis.
		public Vector3 angularVelocity;
		void Update() => transform.Rotate(angularVelocity * Time.deltaTime);
	}

	public class KillAfter : MonoBehaviour
	{
		public float DieTime = 5f;
		void Start() => Destroy(gameObject, DieTime);
	}

	public class WaggleJoint : MonoBehaviour
	{
		public float angleLimitLeft = 45f, angleLimitRight = 45f;
	}

	public class ScreenShakeVR : MonoBehaviour { }

	public class LAPD2019Laser : MonoBehaviour
	{
		public bool IsOn;
		public void TurnOn() => IsOn = true;
		public void TurnOff() => IsOn = false;
	}

	public class SnapToPointRigidbody : MonoBehaviour
	{
		public Transform snapTo;
	}
}
