// The host's part, once: builds the coldstart start panel with its switches, parts and materials,
// flips the switches one after another, runs frames, and prints what the panel shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	static readonly string[] Switches = { "battery", "rectifier", "generator", "buttons1", "buttons2", "buttons3", "buttons4", "buttons5", "buttons6", "oilpump", "apu", "engine" };

	static void Main()
	{
		var panel = new GameObject("panel");
		panel.SetActive(false);
		var cs = panel.AddComponent<coldstart>();
		foreach (FieldInfo f in typeof(coldstart).GetFields())
		{
			if (f.FieldType == typeof(Material)) f.SetValue(cs, new Material { name = f.Name });
			else if (f.FieldType == typeof(GameObject)) f.SetValue(cs, new GameObject(f.Name));
		}
		// Every switch starts off (x 60); the parts a switch reveals start hidden.
		foreach (string s in Switches)
		{
			Rot(cs, s).transform.localEulerAngles = new Vector3(60f, 0f, 0f);
			Part(cs, s).SetActive(false);
		}
		panel.SetActive(true);
		EngineLoop.Frame(2);
		Print(cs, "all switches off");
		foreach (string s in Switches)
		{
			Rot(cs, s).transform.localEulerAngles = new Vector3(10f, 0f, 0f);
			EngineLoop.Frame(4);
			Print(cs, s + " on");
		}
		Rot(cs, "battery").transform.localEulerAngles = new Vector3(60f, 0f, 0f);
		EngineLoop.Frame(4);
		Print(cs, "battery off again");
	}

	static GameObject Rot(coldstart cs, string s) => (GameObject)typeof(coldstart).GetField(s + "_rot").GetValue(cs);

	// The part each switch's "on" side reveals: the next switch, or the engine switch for the last.
	static GameObject Part(coldstart cs, string s)
	{
		int i = Array.IndexOf(Switches, s);
		string next = i + 1 < Switches.Length ? Switches[i + 1] : "enginesw";
		return (GameObject)typeof(coldstart).GetField(next).GetValue(cs);
	}

	static void Print(coldstart cs, string step)
	{
		var shown = Switches.Select(s => Part(cs, s)).Where(g => g.activeSelf).Select(g => g.name);
		Console.WriteLine($"{step,-18} emission {cs.M1.GetVector("_EmissionColor")}  shows: {string.Join(", ", shown)}");
	}
}
