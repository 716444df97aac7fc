// A stand-in for the Unity engine, not the engine: the scene objects, assets and services that the
// project calls, doing their work in plain .NET so the project's code can run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Base of the attributes that mark a field for a property drawer.
	/// </summary>
	public abstract class PropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a field as hidden from the inspector.
	/// </summary>
	public class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// Marks a private field as saved with its object.
	/// </summary>
	public class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Base of everything the scene and the assets hold.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; } = "";

		/// <summary>
		/// The first component in the scene that is of the given type, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.scene)
			{
				Component found = go.components.Find(c => type.IsInstanceOfType(c));
				if (found != null) return found;
			}
			return null;
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// An object in the scene: a name, a tag and its components. Every GameObject made joins the scene.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag { get; set; } = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public static GameObject Find(string name)
		{
			return scene.Find(go => go.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return scene.Find(go => go.tag == tag);
		}

		/// <summary>
		/// The first component whose class is named type, or null.
		/// </summary>
		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the method named methodName, public or not, with no parameter or with value, on each
		/// component of this object. An error is logged when no component has such a method.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int count = method.GetParameters().Length;
					if (method.Name != methodName || count > 1) continue;
					method.Invoke(component, count == 0 ? null : new object[] { value });
					received = true;
					break;
				}
			}
			if (!received)
				Debug.LogError("SendMessage: no component of [" + name + "] has a method named [" + methodName + "]");
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		/// <summary>
		/// The name of the GameObject that holds this component.
		/// </summary>
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	/// <summary>
	/// A component with a script.
	/// </summary>
	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// An asset that holds data.
	/// </summary>
	public class ScriptableObject : Object
	{
	}

	/// <summary>
	/// Loads assets saved as JSON files under Resources beside the running program.
	/// </summary>
	public static class Resources
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>
		/// A new T read from Resources/path.json, or null when there is no such file.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			return JsonSerializer.Deserialize<T>(File.ReadAllText(file), options);
		}
	}

	/// <summary>
	/// Writes log lines to the console.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
		}
	}

	/// <summary>
	/// The running program: a player, not the editor.
	/// </summary>
	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}
	}

	/// <summary>
	/// Frame time, set by whoever plays the engine before each frame.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; set; }
	}
}
