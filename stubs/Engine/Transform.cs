// Stand-in for the game engine's Transform: a hierarchy with local and world position, rotation,
// Euler angles (read back as set, in 0..360, until the rotation is changed otherwise) and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Vector3? eulerHint;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal void CopyPose(Transform from) { lp = from.lp; ls = from.ls; lr = from.lr; eulerHint = from.eulerHint; }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Quaternion localRotation { get => lr; set { lr = value.normalized; eulerHint = null; } }
		public Vector3 localEulerAngles
		{
			get => eulerHint ?? lr.eulerAngles;
			set
			{
				lr = Quaternion.Euler(value);
				eulerHint = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
			}
		}

		public Vector3 position
		{
			get => _parent is null ? lp : _parent.TransformPoint(lp);
			set => lp = _parent is null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent is null ? lr : _parent.rotation * lr;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		bool ParentIsLevel => _parent is null || _parent.rotation == Quaternion.identity;
		public Vector3 eulerAngles
		{
			get => ParentIsLevel ? localEulerAngles : rotation.eulerAngles;
			set { if (ParentIsLevel) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// Scales multiply axis by axis with no regard to parent rotation, so under a rotated,
		/// non-uniformly scaled parent this can differ from Unity's lossyScale, which is read from
		/// the world matrix.
		/// </summary>
		public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Vector3? hint = ParentIsLevel ? eulerHint : null;
			_parent?.children.Remove(this);
			_parent = p is null || p.destroyed ? null : p;
			_parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (hint.HasValue && ParentIsLevel) localEulerAngles = hint.Value;
				Vector3 ps = _parent is null ? Vector3.one : _parent.lossyScale;
				ls = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) EngineLoop.Activate(gameObject);
			else if (wasActive && !isActive) EngineLoop.Deactivate(gameObject);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return _parent is null ? q : _parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - lp);
			return new Vector3(q.x / ls.x, q.y / ls.y, q.z / ls.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

		/// Turns about the local axes by the Euler angles given.
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) => localRotation = lr * Quaternion.Euler(eulers);

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform d in c.SelfAndDescendants()) yield return d;
		}
	}
}
