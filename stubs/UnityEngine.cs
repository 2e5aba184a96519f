// Stand-in for the Unity engine, which is not rebuilt here: only the UnityEngine members that this
// project calls, in memory, and a small frame loop (Engine.RunFrame) for the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero;
	}

	public struct Quaternion {
		public static readonly Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;
	}

	public class Object {
		public string name;

		// Clones a GameObject and its components, field values included, into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.transform.position = position;
			foreach (Component c in source.components)
				clone.Attach(c.Clone());
			return clone;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform = new Transform();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Engine.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
				Engine.Call(b, value ? "OnEnable" : "OnDisable");
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			return Attach((Component)System.Activator.CreateInstance(type));
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				b.started = false;
				if (active)
					Engine.Call(b, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(g => g.active && g.name == name);
		}

		// Calls the named method on every MonoBehaviour of this object that has it.
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
				Engine.Call(b, methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class Camera : Component {
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Material {
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Runs the coroutine to its first yield at once; Engine.RunFrame steps it from the next frame.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { steps = routine };
			Engine.routines.Add(r);
			r.Step(0);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log(object message)
		{
			System.Console.Error.WriteLine(message);
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Application {
		public static string loadedLevelName;

		// Ends the current scene: its objects are disabled, so OnDisable runs, and forgotten.
		public static void LoadLevel(string name)
		{
			foreach (GameObject g in Engine.scene.ToArray())
				g.SetActive(false);
			Engine.scene.Clear();
			Engine.routines.Clear();
			loadedLevelName = name;
		}
	}

	/// <summary>
	/// The host's side of the engine: the frame loop that Unity runs. Not a Unity API.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();

		internal class Routine {
			public IEnumerator steps;
			float wait;

			public void Step(float deltaTime)
			{
				if ((wait -= deltaTime) > 0)
					return;
				if (!steps.MoveNext()) {
					routines.Remove(this);
					return;
				}
				WaitForSeconds w = steps.Current as WaitForSeconds;
				wait = w != null ? w.seconds : 0;
			}
		}

		// Runs one frame of the given seconds: Start once, then Update, on each MonoBehaviour of each
		// active object, then the coroutines. What a frame makes joins from the next one.
		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			MonoBehaviour[] behaviours = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			Routine[] waiting = routines.ToArray();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.gameObject.activeSelf)
					continue;
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
				Call(b, "Update");
			}
			foreach (Routine r in waiting)
				if (routines.Contains(r))
					r.Step(Time.deltaTime);
		}

		// Unity's messages are found by name, private ones included.
		internal static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m != null)
				m.Invoke(b, null);
		}
	}
}
