// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the members that
// src/ calls and the few that the host in example/ needs to play the engine's part. No rendering, physics,
// audio or network: what those would show or play is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : base.Equals(other); }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static GameObject Instantiate (GameObject original) {
			return Engine.Wake(original.Clone(null));
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return Engine.Wake(copy);
		}

		// Removed at the end of the frame.
		public static void Destroy (GameObject obj) {
			Engine.doomed.Add(obj);
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;	// a template outside the scene: nothing in it runs
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name = "GameObject") {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.live.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			if (activeSelf != value) {
				bool wasActive = activeInHierarchy;
				activeSelf = value;
				if (value) {
					Engine.Wake(this);
				} else if (wasActive) {
					Engine.Sleep(this);
				}
			}
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, which calls them inside AddComponent on an
		/// active object; in this stub they come only when the object is woken, at scene load,
		/// Instantiate or SetActive(true).
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// Reaches the scripts' message methods, private ones included.
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(behaviour, methodName, value);
			}
		}

		// A copy with its children and components, fields included, as active as the original.
		internal GameObject Clone (Transform parent) {
			// The copy keeps the original's name, whereas Unity appends (Clone).
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.SetParent(parent);
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components) {
				copy.components.Add(component.CopyTo(copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo (GameObject owner) {
			// A shallow copy: fields that point at the original's own children or components still
			// point at them, unlike Unity's Instantiate, which remaps such references to the copy.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component {
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;

		// World position: children move with their parent.
		public Vector3 position {
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		// Keeps the world position, as the engine does by default.
		public void SetParent (Transform newParent) {
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
			position = world;
		}

		public Transform GetChild (int index) { return children[index]; }
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Rotate (Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		private List<Routine> routines = new List<Routine>();

		private class Routine {
			public string name;
			public IEnumerator body;
			public float due;
		}

		internal override Component CopyTo (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awoken = copy.started = false;
			copy.routines = new List<Routine>();
			return copy;
		}

		public void Invoke (string methodName, float time) {
			Begin(methodName, Delay(methodName, time, -1));
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Begin(methodName, Delay(methodName, time, repeatRate));
		}

		public void CancelInvoke (string methodName) {
			routines.RemoveAll(r => r.name == methodName);
		}

		public void StartCoroutine (IEnumerator routine) {
			Begin(null, routine);
		}

		private IEnumerator Delay (string methodName, float time, float repeatRate) {
			for (float wait = time; wait >= 0; wait = repeatRate) {
				yield return new WaitForSeconds(wait);
				Engine.Call(this, methodName);
			}
		}

		// Runs the routine up to its first wait, as the engine does.
		private void Begin (string name, IEnumerator body) {
			Routine routine = new Routine { name = name, body = body };
			if (Step(routine)) {
				routines.Add(routine);
			}
		}

		private bool Step (Routine routine) {
			if (!routine.body.MoveNext()) {
				return false;
			}
			// A null or zero wait makes the routine due at once, so one begun before Tick in a
			// frame, as in Start or Update, resumes in that same frame's Tick, whereas Unity
			// resumes it in the next frame.
			routine.due = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
			return true;
		}

		// Waits count scaled game time: nothing advances while Time.timeScale is 0.
		internal void Tick () {
			foreach (Routine routine in routines.ToList()) {
				if (!destroyed && routines.Contains(routine) && routine.due <= Time.time + 0.0001f && !Step(routine)) {
					routines.Remove(routine);
				}
			}
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	// The engine's player loop, driven by the host: one Frame() is 1/60 s.
	public static class Engine {
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		private static bool building;
		public static bool quit { get; internal set; }

		// A fresh launch: the scene and the engine's state cleared.
		public static void Reset () {
			foreach (GameObject obj in live.ToList()) {
				Remove(obj);
			}
			doomed.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			quit = false;
			SceneManager.active = SceneManager.pending = -1;
		}

		// Takes a template out of the scene: nothing in it runs until it is copied.
		public static GameObject Prefab (GameObject obj) {
			obj.prefab = true;
			live.Remove(obj);
			foreach (Transform child in obj.transform.children) {
				Prefab(child.gameObject);
			}
			return obj;
		}

		public static void Frame () {
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Running()) {
				if (!behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Running()) {
				Call(behaviour, "Update");
			}
			// Every live behaviour ticks, active or not, so coroutines go on while an object is
			// hidden, unlike Unity, which stops them when the object is deactivated.
			foreach (MonoBehaviour behaviour in live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
				behaviour.Tick();
			}
			foreach (MonoBehaviour behaviour in Running()) {
				Call(behaviour, "LateUpdate");
			}
			foreach (GameObject obj in doomed) {
				Remove(obj);
			}
			doomed.Clear();
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			Input.mouseDown = false;
			if (SceneManager.pending >= 0) {
				Load(SceneManager.pending);
			}
		}

		private static List<MonoBehaviour> Running () {
			return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		// Destroys the scene's objects, then builds the one that the host registered.
		private static void Load (int index) {
			foreach (GameObject obj in live.ToList()) {
				Remove(obj);
			}
			SceneManager.active = index;
			SceneManager.pending = -1;
			Console.WriteLine("scene " + SceneManager.scenes[index].name + " loaded");
			building = true;
			SceneManager.scenes[index].build();
			building = false;
			foreach (GameObject obj in live.Where(g => g.transform.parent is null).ToList()) {
				Wake(obj);
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called on removal, unlike Unity, which calls both when an
		/// object is destroyed.
		/// </summary>
		private static void Remove (GameObject obj) {
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			live.Remove(obj);
			foreach (Transform child in obj.transform.children.ToList()) {
				Remove(child.gameObject);
			}
		}

		// Awake once, then OnEnable, on an object that comes alive in the scene, and on its children.
		internal static GameObject Wake (GameObject obj) {
			if (building || obj.prefab || obj.destroyed || !obj.activeInHierarchy) {
				return obj;
			}
			foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList()) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
				Call(behaviour, "OnEnable");
			}
			foreach (Transform child in obj.transform.children.ToList()) {
				Wake(child.gameObject);
			}
			return obj;
		}

		// OnDisable on an awoken object that stops being active, and on its active children.
		internal static void Sleep (GameObject obj) {
			foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) {
				Call(behaviour, "OnDisable");
			}
			foreach (Transform child in obj.transform.children.Where(c => c.gameObject.activeSelf).ToList()) {
				Sleep(child.gameObject);
			}
		}

		internal static void Call (MonoBehaviour behaviour, string methodName, object value = null) {
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !behaviour.destroyed) {
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString () { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Z first, then X, then Y, as the engine applies Euler angles.
		public static Quaternion Euler (float x, float y, float z) {
			return Axis(y, new Vector3(0, 1, 0)) * Axis(x, new Vector3(1, 0, 0)) * Axis(z, new Vector3(0, 0, 1));
		}

		private static Quaternion Axis (float degrees, Vector3 axis) {
			double half = degrees * Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
								a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
								a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
								a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public static Color Lerp (Color from, Color to, float t) {
			t = Math.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString () { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
	}

	public static class Random {
		private static readonly System.Random generator = new System.Random();

		public static float Range (float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static int Range (int min, int max) { return generator.Next(min, max); }
	}

	public static class Time {
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, A, S, Escape }

	// The host sets what is pressed for one frame; Engine.Frame clears it.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static void Quit () {
			Console.WriteLine("application quit");
			Engine.quit = true;
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, one key=value a line, so that they outlive the program.
	public static class PlayerPrefs {
		public const string file = "PlayerPrefs.txt";

		private static Dictionary<string, int> Load () {
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static bool HasKey (string key) { return Load().ContainsKey(key); }
		public static int GetInt (string key) { return Load().GetValueOrDefault(key); }

		public static void SetInt (string key, int value) {
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// A fixed-scale view centred on the camera: 100 pixels a unit, depth kept.
	public class Camera : Component {
		private const float pixelsPerUnit = 100;

		public static Camera main { get { return Engine.live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(); } }

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * pixelsPerUnit, (p.y - c.y) * pixelsPerUnit, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(p.x / pixelsPerUnit + c.x, p.y / pixelsPerUnit + c.y, p.z + c.z);
		}
	}

	public class Collider : Component { }

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collision {
		public GameObject gameObject { get; }
		public Collision (GameObject other) { gameObject = other; }
	}

	public class Animator : Component {
		public void SetBool (string name, bool value) { Console.WriteLine($"animator {gameObject.name} {name}={value}"); }
		public void SetTrigger (string name) { Console.WriteLine($"animator {gameObject.name} {name}"); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		private float level;

		public float volume {
			get { return level; }
			set { level = value; Console.WriteLine($"music volume {value:0.##}"); }
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) { Console.WriteLine($"sound {clip.name} {volumeScale:0.##}"); }
	}

	public class Sprite : Object { }

	public class Light : Component {
		private Color shade;

		public Color color {
			get { return shade; }
			set { shade = value; Console.WriteLine($"light {gameObject.name} {value}"); }
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager {
		// The host registers each scene's builder, in build order.
		public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		internal static int active = -1, pending = -1;

		// Both take effect at the end of the frame.
		public static void LoadScene (string sceneName) { pending = scenes.FindIndex(s => s.name == sceneName); }
		public static void LoadScene (int sceneBuildIndex) { pending = sceneBuildIndex; }

		public static Scene GetActiveScene () {
			return new Scene { buildIndex = active, name = active < 0 ? "" : scenes[active].name };
		}
	}
}
