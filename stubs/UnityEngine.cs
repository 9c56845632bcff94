// A plain stand-in for the Unity engine, which can't be had here: the members the scripts call, and those
// with which the example and the tests play the engine's part. No physics, rendering or frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only GameObjects can be cloned here. The copy gets shallow copies of the original's own
		/// components but none of its children, and buttons get a new empty click event. Unity
		/// clones the whole hierarchy and accepts any Object.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject, copy = new GameObject(source.name + "(Clone)");
			foreach (Component component in source.components)
			{
				Component clone = copy.Attach((Component)component.MemberwiseClone());
				if (clone is UI.Button)
					((UI.Button)clone).onClick = new UI.Button.ButtonClickedEvent();
			}
			return copy as T;
		}

		/// <summary>
		/// Only components can be destroyed here, and they are removed at once. Unity also destroys
		/// GameObjects and does so at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Component component = (Component)obj;
			component.gameObject.components.Remove(component);
		}
	}

	public sealed class GameObject : Object
	{
		// The loaded scene.
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			Attach(new Transform());
		}

		public static GameObject Find(string name) { return scene.Find(o => o.activeSelf && o.name == name); }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>
		/// Includes components on inactive children. Unity leaves these out by default.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			return components.OfType<T>().Concat(scene.Where(o => o.transform.parent == transform)
				.SelectMany(o => o.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			if (component is Transform)
			{
				components.Remove(transform);
				transform = (Transform)component;
			}
			components.Add(component);
			return component;
		}

		// Calls the method, public or not, on each component that has one.
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component receives is silently ignored here. Unity logs an error
			// for it by default.
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (method != null)
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class Collider : Component { }
	public class Rigidbody : Component { public Vector3 velocity; }

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
		public void SetParent(Transform parent, bool worldPositionStays) { this.parent = parent; }
	}

	public class RectTransform : Transform { public Vector2 anchoredPosition, sizeDelta; }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	}

	/// <summary>
	/// deltaTime is a fixed 0.02 here. Unity scales it by timeScale.
	/// </summary>
	public static class Time { public static float timeScale = 1, deltaTime = 0.02f, fixedDeltaTime = 0.02f; }

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		// Rounds a half to even, as Unity does.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	// Kept in memory only.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) { GameObject.scene.Clear(); loadedLevelName = name; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
	public class Slider : MonoBehaviour { public float value; }

	public class Button : MonoBehaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			Action calls = delegate { };
			public void AddListener(Action call) { calls += call; }
			public void Invoke() { calls(); }
		}
	}
}
