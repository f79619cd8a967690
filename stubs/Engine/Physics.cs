// Stand-in for the game engine's physics: rigidbodies whose velocities forces change by the
// ForceMode rules and which move by them each fixed step (no gravity, no collisions), colliders
// as boxes or spheres in their transform's space, and ray, line and capsule queries against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>
	/// This RaycastHit holds no collider, rigidbody or transform, unlike Unity's.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity, centerOfMass;
		/// <summary>
		/// centerOfMass starts at zero and stays there until set, whereas Unity computes it from
		/// the attached colliders unless it is set by hand.
		/// </summary>
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
		/// <summary>
		/// useGravity is never read and drag and angularDrag slow nothing, so bodies here neither
		/// fall nor slow down, unlike Unity, which pulls a non-kinematic body with useGravity set
		/// by Physics.gravity and damps its motion by its drag.
		/// </summary>
		public bool isKinematic, useGravity = true;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		/// <summary>
		/// Velocity changes at once here, while Unity gathers added forces and applies them in the
		/// next physics step, so reading velocity right after AddForce gives a different value.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			if (isKinematic) return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return v / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}

		internal void Step(float dt)
		{
			if (isKinematic) return;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 Size => Vector3.one;

		/// The nearest point of the collider to the given point (the point itself when inside).
		public virtual Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p), c = Center, h = Size / 2f;
			return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, c.x - h.x, c.x + h.x), Mathf.Clamp(l.y, c.y - h.y, c.y + h.y), Mathf.Clamp(l.z, c.z - h.z, c.z + h.z)));
		}

		/// Where a ray starting outside enters the collider, as a distance along the unit direction.
		internal virtual bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
			Vector3 c = Center, h = Size / 2f;
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			int axis = 0;
			distance = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - h[i], hi = c[i] + h[i];
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tin) { tin = t1; axis = i; }
				tout = Math.Min(tout, t2);
			}
			if (tin > tout || tin < 0f) return false;
			distance = tin;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = transform.TransformDirection(n).normalized;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 Size => size;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

		public override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), d = p - c;
			return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
		}

		internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center), m = origin - c;
			float b = Vector3.Dot(m, dir), q = m.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - q;
			distance = -b - (float)Math.Sqrt(Math.Max(0f, disc));
			normal = (origin + dir * distance - c).normalized;
			return q > 0f && disc >= 0f && distance >= 0f;
		}
	}

	public class WheelCollider : Collider
	{
		/// <summary>
		/// steerAngle and motorTorque are stored but neither steers nor drives anything, unlike
		/// Unity's WheelCollider; queries against this collider fall back to the base unit box.
		/// </summary>
		public float steerAngle, motorTorque;
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

		static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q) =>
			EngineLoop.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
				if (c.Cast(origin, dir, out float d, out Vector3 n) && d <= best)
				{
					best = d;
					found = true;
					hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d };
				}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			Raycast(start, end - start, out _, (end - start).magnitude, layerMask, queryTriggerInteraction);

		/// Colliders within radius of the segment point0..point1 (the nearest distance found by
		/// ternary search, which is exact for a convex shape).
		public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask)
		{
			return Colliders(layerMask, QueryTriggerInteraction.UseGlobal).Where(c =>
			{
				Func<float, float> dist = s => { Vector3 p = Vector3.LerpUnclamped(point0, point1, s); return (c.ClosestPoint(p) - p).magnitude; };
				float lo = 0f, hi = 1f;
				for (int i = 0; i < 60; i++)
				{
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					if (dist(m1) <= dist(m2)) hi = m2; else lo = m1;
				}
				return dist((lo + hi) / 2f) <= radius;
			}).ToArray();
		}
	}
}
