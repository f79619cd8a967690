// Stand-in for the game engine's player loop. EngineLoop.Frame() runs one frame as the engine
// would: Start once, FixedUpdate, the physics step, Update, coroutines and invokes, LateUpdate,
// then the destroys due. An exception from a message is written to the log and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
	}

	public static class EngineLoop
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// Empties the scene and sets the clock back, so that each test starts from nothing.
		public static void Reset()
		{
			scene.Clear();
			doomed.Clear();
			Time.time = 0f;
			Physics.ignoredLayers.Clear();
			Windows.Speech.KeywordRecognizer.live.Clear();
		}

		/// A GameObject kept as an asset, as a prefab is: it is not in the scene (not found, not run,
		/// its components not woken) until a copy of it is made with Instantiate.
		public static GameObject Prefab(string name) => new GameObject(name, false) { isAsset = true };

		/// Runs the given number of frames.
		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) OneFrame();
		}

		static void OneFrame()
		{
			Time.time += Time.deltaTime;
			foreach (var mb in Running()) if (!mb.started && mb.awoken) { mb.started = true; Call(mb, "Start", null); }
			foreach (var mb in Running()) Call(mb, "FixedUpdate", null);
			foreach (var rb in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray()) rb.Step(Time.fixedDeltaTime);
			foreach (var mb in Running()) Call(mb, "Update", null);
			foreach (var mb in Running())
			{
				foreach (var co in mb.coroutines.ToArray()) if (!co.done && Due(co.resumeAt)) Advance(mb, co);
				mb.coroutines.RemoveAll(c => c.done);
				for (int k = 0; k < mb.invokes.Count; k++)
				{
					var (method, at, rate) = mb.invokes[k];
					if (!Due(at)) continue;
					mb.invokes[k] = (method, at + rate, rate);
					Call(mb, method, null);
				}
			}
			foreach (var mb in Running()) Call(mb, "LateUpdate", null);
			for (int i; (i = doomed.FindIndex(d => Due(d.at))) >= 0;)
			{
				Object obj = doomed[i].obj;
				doomed.RemoveAt(i);
				Kill(obj);
			}
		}

		/// Whether a time set ahead has come, allowing for rounding in the summed frame times.
		static bool Due(float at) => Time.time + 1e-4f >= at;

		internal static IEnumerable<GameObject> Live() => scene.Where(g => !g.destroyed).ToArray();

		static MonoBehaviour[] Running() =>
			Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(m => m.enabled && !m.destroyed).ToArray();

		internal static void Register(GameObject g) { if (!g.registered) { g.registered = true; scene.Add(g); } }

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
		}

		internal static void Activate(GameObject g)
		{
			foreach (Transform t in g.transform.SelfAndDescendants())
				if (t.gameObject.activeInHierarchy)
					foreach (var c in t.gameObject.components.ToArray()) Wake(c);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Transform t in g.transform.SelfAndDescendants())
				foreach (var c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
		}

		internal static void ScheduleDestroy(Object obj, float at) => doomed.Add((obj, at));

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				foreach (Transform t in g.transform.SelfAndDescendants().Reverse())
				{
					foreach (var c in t.gameObject.components.ToArray()) KillComponent(c);
					t.gameObject.destroyed = true;
				}
				g.transform.SetParent(null, true);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
				KillComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed) return;
			c.destroyed = true;
			if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
		}

		/// Calls a message by name (private methods too) with no argument or the one given.
		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
						.OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				methods[(type, name)] = m;
			}
			if (m == null) return;
			try
			{
				var ps = m.GetParameters();
				object result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Advance(MonoBehaviour mb, Coroutine co)
		{
			try
			{
				while (co.stack.Count > 0)
				{
					IEnumerator top = co.stack.Peek();
					if (!top.MoveNext()) { co.stack.Pop(); continue; }
					object y = top.Current;
					if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; return; }
					if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
					co.resumeAt = Time.time + Time.deltaTime;
					return;
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			co.done = true;
		}
	}
}
