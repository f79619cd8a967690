// The host's part for the tests: a fresh scene for each test and short ways to build objects,
// wire a component's fields as a prefab would, and stand the player in the scene.
using System;
using System.Reflection;
using FistVR;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
	protected Scene()
	{
		EngineLoop.Reset();
		IM.OD.Clear();
		GM.Options = new GameOptions();
		GM.CurrentPlayerBody = null;
		GM.CurrentMovementManager = null;
		GM.CurrentSceneSettings = null;
		PrineRen.AircraftSeat.currentSeat.Clear();
		PrineRen.SpaceJetPack.currentSeat.Clear();
		((System.Collections.IDictionary)typeof(PrineRen.OnlyOne).GetField("registry", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	protected static GameObject Obj(string name = "obj", GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localEulerAngles = new Vector3(x, y, z);
		return g;
	}

	/// Adds a component to an inactive object, lets the prefab settings be made, then wakes it.
	protected static T Add<T>(Action<T> setup = null) where T : Component
	{
		var g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		T c = g.AddComponent<T>();
		setup?.Invoke(c);
		g.SetActive(true);
		return c;
	}

	/// As Add, first giving every empty public field of an engine or game type a new object of
	/// its own (a flipper with its Flipsight child), as a wired prefab has.
	protected static T Wire<T>(Action<T> setup = null) where T : Component => Add<T>(c =>
	{
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.GetValue(c) is null && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(c, Make(f.FieldType, f.Name));
		setup?.Invoke(c);
	});

	static object Make(Type t, string name)
	{
		if (t == typeof(GameObject)) return Obj(name);
		if (t == typeof(Transform)) return Obj(name).transform;
		if (t == typeof(Material) || t == typeof(Texture)) return Activator.CreateInstance(t);
		if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.Assembly != typeof(GameObject).Assembly
			|| t == typeof(FVRViveHand) || t == typeof(MonoBehaviour) || t == typeof(Behaviour)) return null;
		var g = Obj(name);
		Component c = g.AddComponent(t);
		if (c is AR15HandleSightFlipper f) f.Flipsight = Obj("Flipsight", g).transform;
		return c;
	}

	/// A flat ground box, 100 x 1 x 100, centred at height y on the given layer.
	protected static GameObject Ground(int layer, float y = 0f)
	{
		var g = Obj("ground");
		g.layer = layer;
		g.transform.position = new Vector3(0f, y, 0f);
		g.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		return g;
	}

	/// A GameObject's local Euler angles as read back.
	protected static Vector3 E(GameObject g) => g.transform.localEulerAngles;

	/// The player: body with head, neck and torso; the movement manager with two hands.
	protected static FVRMovementManager Player()
	{
		var rig = Obj("rig");
		var mm = rig.AddComponent<FVRMovementManager>();
		mm.Head = Obj("head", rig).transform;
		mm.LeftHand = Obj("left", rig);
		mm.RightHand = Obj("right", rig);
		var left = mm.LeftHand.AddComponent<FVRViveHand>();
		var right = mm.RightHand.AddComponent<FVRViveHand>();
		right.IsThisTheRightHand = true;
		left.OtherHand = right;
		right.OtherHand = left;
		foreach (var h in new[] { left, right }) { h.MovementManager = mm; h.Head = mm.Head; }
		mm.Hands = new[] { left, right };
		var body = Obj("body").AddComponent<PlayerBody>();
		body.Head = mm.Head;
		body.Neck = Obj("neck", body.gameObject).transform;
		body.Torso = body.TorsoTransform = Obj("torso", body.gameObject).transform;
		body.HealthBar = Obj("healthbar");
		GM.CurrentPlayerBody = body;
		GM.CurrentSceneSettings = Obj("settings").AddComponent<SceneSettings>();
		return GM.CurrentMovementManager = mm;
	}

	/// A project component that only holds state here: on its own object, switched off.
	protected static T Idle<T>() where T : Behaviour
	{
		var c = Obj(typeof(T).Name).AddComponent<T>();
		c.enabled = false;
		return c;
	}

	/// A Sosig with four links (the second named "Sosig_Torso"), each a small kinematic body.
	protected static Sosig Soldier(Vector3 at, int layer = 0, int iff = 1)
	{
		var s = Obj("sosig").AddComponent<Sosig>();
		s.transform.position = at;
		s.E = s.gameObject.AddComponent<SosigEntity>();
		s.E.IFFCode = iff;
		s.Agent = s.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
		for (int i = 0; i < 4; i++)
		{
			var l = Obj(i == 1 ? "Sosig_Torso" : "link" + i, s.gameObject).AddComponent<SosigLink>();
			l.transform.position = at + new Vector3(0f, 0.3f * i, 0f);
			l.gameObject.layer = layer;
			l.S = s;
			l.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			l.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			s.Links.Add(l);
		}
		return s;
	}

	protected static T Prefab<T>(string id, out FVRObject item) where T : Component
	{
		var p = EngineLoop.Prefab(id);
		T c = p.AddComponent<T>();
		item = IM.Register(id, p);
		return c;
	}

	protected static void Frames(int n = 1) => EngineLoop.Frame(n);

	/// Runs frames and returns what the components' messages threw into the log meanwhile.
	protected static string Logged(int n = 1)
	{
		var log = new System.IO.StringWriter();
		var stderr = Console.Error;
		Console.SetError(log);
		try { Frames(n); } finally { Console.SetError(stderr); }
		return log.ToString();
	}

	protected static void Turn(Component c, float x, float y = 0f, float z = 0f) => c.transform.localEulerAngles = new Vector3(x, y, z);
	protected static void Turn(GameObject g, float x, float y = 0f, float z = 0f) => g.transform.localEulerAngles = new Vector3(x, y, z);

	protected static void Hold(FVRInteractiveObject o, FVRViveHand hand) => o.BeginInteraction(hand);
}
