// Stand-in for the Unity engine's sound, animation, rendering and UI: what a player would hear or
// see is written as a line to the console, and each part keeps what it was told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Shader : Object { }
	public class RenderTexture : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
			Console.WriteLine("sound: {0} plays {1} at pitch {2:0.00}", name, clip.name, pitch);
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	/// <summary>Keeps the animation parameters; a trigger reads as a set bool until Rebind.</summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, bool> _parameters = new Dictionary<int, bool>();

		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void SetBool(int id, bool value) { _parameters[id] = value; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public bool GetBool(string name) { bool value; return _parameters.TryGetValue(StringToHash(name), out value) && value; }
		public void Rebind() { _parameters.Clear(); }
	}

	public class Material : Object
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { name = shader.name; }
		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetVector(string property, Vector4 value) { values[property] = value; }
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture destination, Material material)
		{
			Console.WriteLine("draw: {0} to {1} through {2} ({3})", source.name, destination.name, material.name,
				string.Join(", ", material.values.Select(p => p.Key + " " + p.Value)));
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv, uv2;
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void Invoke() { _listeners.ToList().ForEach(call => call()); }
	}
}
