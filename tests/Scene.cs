// The host's part for the tests: a fresh scene for each test and short ways to build objects.
using System;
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
	}

	protected static GameObject Obj(string name = "obj", GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localEulerAngles = new Vector3(x, y, z);
		return g;
	}

	/// Adds a component to an inactive object, lets the prefab settings be made, then wakes it.
	protected static T Add<T>(Action<T> setup = null, string name = null) where T : Component
	{
		var g = new GameObject(name ?? typeof(T).Name);
		g.SetActive(false);
		T c = g.AddComponent<T>();
		setup?.Invoke(c);
		g.SetActive(true);
		return c;
	}

	protected static void Frames(int n = 1) => EngineLoop.Frame(n);

	protected static void Turn(GameObject g, float x, float y = 0f, float z = 0f) => g.transform.localEulerAngles = new Vector3(x, y, z);

	protected static float X(GameObject g) => g.transform.localEulerAngles.x;
}
