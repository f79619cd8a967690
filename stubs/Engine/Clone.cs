// Stand-in for the game engine's Instantiate: copies a GameObject with its children and their
// components, names the copy "<name>(Clone)", and points references inside the copy at the copy's
// own parts. Of a component's fields, the engine's and game's own are copied whole; the project's
// are copied where the engine would keep them (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	static class Clone
	{
		internal static T Of<T>(T original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			// Unity's Instantiate also copies objects such as a Material or a ScriptableObject,
			// but this stub throws for anything that is not a GameObject or a Component.
			if (source is null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, (Component)pair.Value, map);
					if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
				}
			Transform t = copy.transform;
			t.SetParent(parent, worldSpace);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			foreach (Transform x in t.SelfAndDescendants()) EngineLoop.Register(x.gameObject);
			if (copy.activeInHierarchy) EngineLoop.Activate(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(g.name, false) { tag = g.tag, layer = g.layer };
			if (!g.activeSelf) copy.SetActive(false);
			copy.transform.CopyPose(g.transform);
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (var c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in g.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.SetParent(copy.transform, false);
				cg.transform.CopyPose(child);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool ownCode = from.GetType().Assembly != typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					bool engineField = t.Assembly == typeof(Object).Assembly;
					if (ownCode && !engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a && !a.GetType().GetElementType().IsValueType)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference value is shared by the original and the copy here, such as an
			// instance of a plain serializable class. Unity serializes such a field by value, so
			// its copy gets its own instance.
			return value is Array arr ? arr.Clone() : value;
		}
	}
}
