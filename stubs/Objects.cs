// Stand-in for the Unity engine: objects, components, time, input and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None, DontSave }
	public enum KeyCode { None, F4, F5 }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public HideFlags hideFlags { get; set; }

		/// <summary>False for null and for destroyed objects, as in the engine.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Copies a GameObject with its components (not its children) into the scene.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = (GameObject)(Object)original;
			var copy = new GameObject(source.name + "(Clone)") { layer = source.layer, tag = source.tag };
			copy.transform.position = source.transform.position;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				copy.Attach(component.Copy());
			}
			return (T)(Object)copy;
		}

		public static void DestroyImmediate(Object o)
		{
			o.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Active<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool _active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeInHierarchy { get { return _active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if (_active != value)
			{
				_active = value;
				Engine.Activated(this);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t; t = t.parent)
			{
				var found = t.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(routine);
		}
	}

	public class Transform : Component
	{
		private Transform _parent;
		public Vector3 localPosition { get; set; }

		/// <summary>Setting the parent keeps the world position, as in the engine.</summary>
		public Transform parent
		{
			get { return _parent; }
			set { var p = position; _parent = value; position = p; }
		}

		public Vector3 position
		{
			get { return _parent ? _parent.position + localPosition : localPosition; }
			set { localPosition = _parent ? value - _parent.position : value; }
		}

		public void Translate(Vector3 translation)
		{
			position += translation;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
}
