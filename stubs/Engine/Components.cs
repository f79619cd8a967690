// Stand-in for the game engine's data components: joints, constant force, audio, materials and
// textures, renderers, particles, lines and cameras keep what the code sets, and no more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type type) { this.type = type; } }

	public struct JointLimits { public float min, max; }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
		/// <summary>
		/// In Unity currentForce is read-only and is filled in by the physics step. Here it is a
		/// plain field that stays zero unless code sets it.
		/// </summary>
		public Vector3 currentForce;
	}
	public class HingeJoint : Joint
	{
		public JointLimits limits;
		public bool useSpring;
	}
	public class FixedJoint : Joint { }
	public class SpringJoint : Joint { }
	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 relativeForce, relativeTorque;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying turns true with or without a clip and stays true until Stop. In Unity it
		/// goes false once the clip has finished playing.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Texture : Object { }
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Vector2 mainTextureOffset;
		public void SetVector(string name, Vector4 value) => props[name] = value;
		public void SetColor(string name, Color value) => props[name] = (Vector4)value;
		public void SetFloat(string name, float value) => props[name] = value;
		public void SetTexture(string name, Texture value) => props[name] = value;
		public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 x ? x : default;
		public Color GetColor(string name) => GetVector(name);
		public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float x ? x : 0f;
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points.TryGetValue(index, out Vector3 p) ? p : Vector3.zero;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}
}
