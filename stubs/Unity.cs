// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't run here:
// only the members the scripts call, plus the frame loop, input and scene loading that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// This gives true for any non-null object, while Unity's conversion also gives false for a
		/// destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public void SendMessage(string method, object value) { foreach (var b in GetComponents<MonoBehaviour>()) Engine.Call(b, method, value); }
		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public static void print(object message) => Console.WriteLine(message);
		public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		System.Numerics.Quaternion q;
		const float Deg = MathF.PI / 180;
		public static Quaternion identity => new Quaternion { q = System.Numerics.Quaternion.Identity };
		public static Quaternion Euler(Vector3 e) => new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg) };
		public static Quaternion Inverse(Quaternion r) => new Quaternion { q = System.Numerics.Quaternion.Inverse(r.q) };
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
		public static Vector3 operator *(Quaternion r, Vector3 v)
		{
			var n = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(n.X, n.Y, n.Z);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Escape, P, X, Z }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static void Press(string key) { if (held.Add(key)) down.Add(key); }
		public static void Release(string key) { if (held.Remove(key)) up.Add(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
		public static bool GetButton(string button) => held.Contains(button);
		public static bool GetButtonUp(string button) => up.Contains(button);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and are lost when the program exits, while Unity's
		/// PlayerPrefs are kept between runs.
		/// </summary>
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Application
	{
		public static string bundleIdentifier;
		public static event Action quitting;
		/// <summary>
		/// This only prints the address, where Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("browser opens " + url);
		/// <summary>
		/// This only raises quitting and the program keeps running, unlike a built Unity player,
		/// which closes.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// This sets a flag and plays no sound, and isPlaying never turns false again, while
		/// Unity's turns false once the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// The velocity gains force times 0.02, as a Unity body of default mass does over one 0.02
		/// s step, but here nothing else acts on the body: there is no gravity, drag or collision.
		/// </summary>
		public void AddForce(Vector3 force) => velocity += force * 0.02f;
	}

	public class CapsuleCollider : Component { public float height = 2; }
	public class SphereCollider : Component { public float radius = 0.5f; }
	public struct ContactPoint { public Vector3 normal; }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public class Renderer : Component { public Material material; }
	public class SpriteRenderer : Component { public Sprite sprite; }
	public class Material : Object { }
	public class Sprite : Object { }
	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// The engine's own part: the objects of the loaded scene and the frame that the start and the tests play.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour b, IEnumerator e, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		public static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

		internal static void Call(object o, string method, params object[] args)
		{
			var m = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(o, m.GetParameters().Length == 0 ? null : args);
		}

		internal static void Step(MonoBehaviour b, IEnumerator e)
		{
			if (e.MoveNext())
				routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		static void Each(List<MonoBehaviour> all, string method)
		{
			foreach (var b in all.Where(b => b.gameObject.activeInHierarchy))
				Call(b, method);
		}

		// One frame of 0.02 s times Time.timeScale; a scene asked for during it is loaded at its end.
		public static void Frame()
		{
			// Every frame lasts exactly 0.02 s of scaled time, and FixedUpdate runs once per
			// frame, whereas Unity measures the real frame time and runs FixedUpdate on its own
			// step.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			var all = Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
			foreach (var b in all.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0)
				Each(all, "FixedUpdate");
			Each(all, "Update");
			foreach (var r in routines.Where(r => r.at <= Time.time).ToList())
			{
				routines.Remove(r);
				Step(r.b, r.e);
			}
			Each(all, "LateUpdate");
			foreach (var body in Active().SelectMany(g => g.GetComponents<Rigidbody>()))
				body.transform.position += body.velocity * Time.deltaTime;
			Input.EndFrame();
			if (SceneManager.next != null)
			{
				objects.Clear();
				routines.Clear();
				SceneManager.Load();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Image : Component { public Sprite sprite; }

	public class Button : Component
	{
		public bool interactable = true;
		public Action onClick;
		public void Click()
		{
			if (interactable && gameObject.activeInHierarchy)
				onClick();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		static string active;
		internal static string next;
		public static event Action<Scene> sceneLoaded;
		public static void LoadScene(string name) => next = name;
		public static Scene GetActiveScene() => new Scene { name = active };
		internal static void Load()
		{
			active = next;
			next = null;
			sceneLoaded?.Invoke(GetActiveScene());
		}
	}
}
