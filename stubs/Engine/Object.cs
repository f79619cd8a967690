// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour. Destroy is deferred to the end of the frame; a destroyed object compares == null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name;
		public string name { get => NameOf(); set => _name = value; }
		internal virtual string NameOf() => _name;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Unity's ToString gives the name followed by the type in parentheses. This one gives only
		/// the stored name, or the type name when none is stored. A component whose own name was
		/// never set therefore prints its type name.
		/// </summary>
		public override string ToString() => _name ?? GetType().Name;

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!(obj is null)) EngineLoop.ScheduleDestroy(obj, Time.time + t); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone.Of(original, null, null, parent, false);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone.Of(original, position, rotation, null, true);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone.Of(original, position, rotation, parent, true);

		public static T FindObjectOfType<T>() where T : Object =>
			EngineLoop.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] bool _active = true;
		[NonSerialized] internal bool registered, isAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			components.Add(new Transform { owner = this });
			if (register) EngineLoop.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && !isAsset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (!was && activeInHierarchy) EngineLoop.Activate(this);
			else if (was && !activeInHierarchy) EngineLoop.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(x => r.type.IsInstanceOfType(x))) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) EngineLoop.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) =>
			transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.parent)
			{
				// This loop also finds components on inactive GameObjects. Unity's
				// GetComponentInParent without includeInactive only returns components on active
				// GameObjects.
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// When no component has the method, this call does nothing. Unity's SendMessage
			// requires a receiver by default and logs an error in that case.
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) EngineLoop.Call(mb, methodName, value);
		}

		public static GameObject Find(string name) =>
			EngineLoop.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineLoop.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		internal override string NameOf() => owner?.name;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
					EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal List<(string method, float at, float rate)> invokes = new List<(string, float, float)>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			EngineLoop.Advance(this, co);
			return co;
		}
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
		public bool IsInvoking(string methodName) => invokes.Exists(i => i.method == methodName);
		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
	}
}
