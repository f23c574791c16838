// Stand-in for the Unity engine (its 4.x scripting API), namespace UnityEngine: the objects and
// components the game's scripts call, with only the members they call, and Engine, the hooks a
// host (Player/) uses to register levels, run frames and hand in input. No renderer, physics or
// sound: GUI draws are recorded, sounds are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// False for null and for destroyed objects, as in the engine.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Copies the whole GameObject with its components' field values and its children.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = original as GameObject ?? ((Component)original).gameObject;
			var copy = Engine.Clone(source, null);
			copy.transform.position = position;
			// Awake for the copy runs here unless a level is loading, and then it runs after the
			// level is built; Unity runs it within Instantiate. The rotation argument is ignored
			// because Transform holds no rotation.
			Engine.Wake();
			return original is GameObject ? copy : (Object)copy.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj) {
			if (!obj) return;
			// Destruction is immediate and no OnDisable or OnDestroy is called, whereas Unity
			// finishes Destroy at the end of the frame and calls both.
			obj.destroyed = true;
			var go = obj as GameObject;
			var component = obj as Component;
			if (go != null) {
				foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parent = null;
				Engine.objects.Remove(go);
			} else if (component != null) {
				component.gameObject.components.Remove(component);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		// Live scene objects only; the array is of the asked type.
		public static Object[] FindObjectsOfType(Type type) {
			// Only components are searched, so asking for GameObject finds nothing, where Unity
			// returns the active GameObjects.
			var found = Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
			var result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			Engine.Attach(this, new Transform());
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() {
			var component = (T)Engine.Attach(this, new T());
			Engine.Wake();
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// Calls the method of that name on each component, private ones too.
		public void SendMessage(string methodName, object value = null) {
			if (!Engine.Send(this, methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that no object has gives null, even one never defined, where Unity throws for
			// an undefined tag.
			return Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs to the first yield now; the frame loop resumes it once its wait has passed.
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public class Transform : Component {
		public Vector3 position;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				// Position is a single world value with no local one, so changing the parent, or
				// moving the parent, leaves the children's positions as they were, unlike Unity.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		public Component[] GetComponentsInChildren(Type type) {
			// Inactive children are included, where Unity's GetComponentsInChildren leaves them
			// out by default.
			return gameObject.components.Where(type.IsInstanceOfType).Concat(children.SelectMany(c => c.GetComponentsInChildren(type))).ToArray();
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition) {
			var p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public float range = 10, spotAngle = 30, intensity = 1;
	}

	public class AudioClip : Object {
		public float length;
		public bool isReadyToPlay = true;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		double playingUntil;

		public bool isPlaying { get { return Engine.clock < playingUntil; } }
		public void Play() { Sound(clip); }
		public void PlayOneShot(AudioClip clip) { Sound(clip); }

		void Sound(AudioClip sound) {
			playingUntil = Engine.clock + sound.length;
			Debug.Log(gameObject.name + " plays " + sound.name);
		}
	}

	public class Collider : Component { }

	public class WheelCollider : Collider {
		public float suspensionDistance = 0.3f;
	}

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public class TextMesh : Component {
		public Color color = Color.white;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index) { Engine.Load(index); }
		public static void LoadLevel(string name) { Engine.Load(name); }
		public static void Quit() { Engine.quit = true; }
		public static void CancelQuit() { Engine.quit = false; }
	}

	public static class QualitySettings {
		internal static int level = 3;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
			if (index >= 0 && index < names.Length) level = index;
		}
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	// What the host hands in for the next frame; touches and keys are cleared after it.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in memory and written by Save to a text file, one "type key=value" line a key; the path
	// comes from PLAYERPREFS_PATH, else PlayerPrefs.txt in the working directory.
	public static class PlayerPrefs {
		static Dictionary<string, object> data;

		internal static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt"; } }

		internal static Dictionary<string, object> Data {
			get {
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(path)) {
					foreach (var line in File.ReadAllLines(path)) {
						int space = line.IndexOf(' '), equals = line.IndexOf('=');
						if (space < 0 || equals < space) continue;
						string type = line.Substring(0, space), key = line.Substring(space + 1, equals - space - 1), value = line.Substring(equals + 1);
						data[key] = type == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : type == "int" ? int.Parse(value) : (object)value;
					}
				}
				return data;
			}
			set { data = value; }
		}

		static T Get<T>(string key, T missing) { object value; return Data.TryGetValue(key, out value) && value is T ? (T)value : missing; }

		public static float GetFloat(string key) { return Get(key, 0f); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value; }

		public static void Save() {
			File.WriteAllLines(path, Data.Select(p => (p.Value is float ? "float " : p.Value is int ? "int " : "string ") + p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public struct Matrix4x4 {
		internal float rotation;
	}

	// Draws nothing: the texture, rect and rotation of the last draw can be read back.
	public static class GUI {
		public static Matrix4x4 matrix;
		public static Texture drawnTexture;
		public static Rect drawnRect;
		public static float drawnRotation;

		public static void DrawTexture(Rect position, Texture image) {
			drawnTexture = image;
			drawnRect = position;
			drawnRotation = matrix.rotation;
		}
	}

	public static class GUIUtility {
		/// <summary>
		/// Only the angle is kept and the pivot is ignored, where Unity rotates GUI.matrix about
		/// that point.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.rotation += angle; }
	}

	public static class Mathf {
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		// The unsigned angle in degrees, 0 to 180.
		public static float Angle(Vector2 from, Vector2 to) {
			double lengths = Math.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
			return lengths < 1e-15 ? 0 : (float)(Math.Acos(Math.Max(-1, Math.Min(1, (from.x * to.x + from.y * to.y) / lengths))) * 180 / Math.PI);
		}

		public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:0.0}, y:{1:0.0}, width:{2:0.0}, height:{3:0.0})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
	}

	// The host's side of the engine: level builders, the frame loop, and the quit flag.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> waking = new List<Component>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly List<Tuple<MonoBehaviour, IEnumerator, double>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator, double>>();
		static readonly HashSet<string> reported = new HashSet<string>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static bool loading, inFrame;
		static object pendingLevel;
		internal static double clock;

		// Set by Application.Quit, cleared by CancelQuit: the host stops when it is set.
		public static bool quit { get; internal set; }

		public static IEnumerable<GameObject> scene { get { return objects; } }

		// Levels are numbered in the order they are registered.
		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		// Takes an object built for a level out of the scene, as a prefab that fields hold.
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (var child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static void Reset() {
			foreach (var go in objects.ToArray()) Object.Destroy(go);
			waking.Clear(); levels.Clear(); coroutines.Clear(); reported.Clear();
			loading = inFrame = quit = false;
			pendingLevel = null;
			clock = Time.time = Time.deltaTime = 0;
			Screen.width = 1280; Screen.height = 720;
			Input.touches = new Touch[0]; Input.keysUp.Clear(); Input.acceleration = new Vector3();
			Application.loadedLevel = 0; Application.loadedLevelName = null;
			QualitySettings.level = 3;
			RenderSettings.skybox = null;
			GUI.matrix = new Matrix4x4(); GUI.drawnTexture = null; GUI.drawnRotation = 0;
			PlayerPrefs.Data = null;
		}

		public static IEnumerable<string> Prefs() {
			return PlayerPrefs.Data.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
		}

		// One frame: Start once, FixedUpdate, Update, due coroutines, LateUpdate, OnGUI; then the
		// input is cleared and a level asked for during the frame is loaded.
		public static void Step(float deltaTime) {
			inFrame = true;
			clock += deltaTime;
			Time.deltaTime = deltaTime;
			Time.time = (float)clock;
			foreach (var b in Behaviours()) {
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			}
			// FixedUpdate runs exactly once per Step, with the frame's deltaTime; Unity runs it on
			// a fixed timestep, zero or more times a frame.
			Phase("FixedUpdate");
			Phase("Update");
			foreach (var c in coroutines.ToArray()) {
				if (c.Item3 > clock + 1e-6) continue;
				coroutines.Remove(c);
				if (c.Item1 && c.Item1.gameObject.activeInHierarchy) Resume(c.Item1, c.Item2);
			}
			Phase("LateUpdate");
			// OnGUI is called once per frame here; Unity calls it once for each GUI event, layout
			// and repaint at least.
			Phase("OnGUI");
			inFrame = false;
			Input.touches = new Touch[0];
			Input.keysUp.Clear();
			if (pendingLevel != null) {
				var level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static MonoBehaviour[] Behaviours() { return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray(); }
		static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void Phase(string method) {
			foreach (var b in Behaviours()) {
				if (b.started && Live(b)) Call(b, method);
			}
		}

		internal static void Load(object level) {
			if (inFrame) pendingLevel = level;
			else LoadNow(level);
		}

		static void LoadNow(object level) {
			int index = level is int ? (int)level : levels.FindIndex(l => l.Key == (string)level);
			if (index < 0 || index >= levels.Count) {
				Debug.Log("Level '" + level + "' couldn't be loaded");
				return;
			}
			foreach (var go in objects.ToArray()) {
				if (!Root(go).kept) Object.Destroy(go);
			}
			reported.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = levels[index].Key;
			loading = true;
			try { levels[index].Value(); } finally { loading = false; }
			Wake();
			foreach (var go in objects.ToArray()) Send(go, "OnLevelWasLoaded", index);
		}

		static GameObject Root(GameObject go) { return go.transform.parent == null ? go : Root(go.transform.parent.gameObject); }

		internal static Component Attach(GameObject go, Component component) {
			component.gameObject = go;
			go.components.Add(component);
			waking.Add(component);
			return component;
		}

		// Awake for what was added; during a level load, once the whole level is built.
		internal static void Wake() {
			while (!loading && waking.Count > 0) {
				var c = waking[0];
				waking.RemoveAt(0);
				// Awake runs for components of inactive objects too; Unity delays an inactive
				// object's Awake until the object is first activated.
				if (c && objects.Contains(c.gameObject)) Call(c, "Awake");
			}
		}

		internal static GameObject Clone(GameObject source, Transform parent) {
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
			go.SetActive(source.activeSelf);
			go.transform.position = source.transform.position;
			go.transform.parent = parent;
			foreach (var c in source.components.Where(c => !(c is Transform))) {
				var copy = (Component)Activator.CreateInstance(c.GetType());
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					// All instance fields are copied, private and unserialized ones included, and
					// references are copied as they are; Unity's Instantiate copies serialized
					// fields and points references within the copied hierarchy at the copies.
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) f.SetValue(copy, f.GetValue(c));
				}
				Attach(go, copy);
			}
			foreach (var child in source.transform.children.ToArray()) Clone(child.gameObject, go.transform);
			return go;
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			try {
				if (!routine.MoveNext()) return;
			} catch (Exception e) {
				Report(owner, "coroutine", e);
				return;
			}
			var wait = routine.Current as WaitForSeconds;
			// A yield of anything but WaitForSeconds, null included, is due at once, so a routine
			// started before the coroutine step of a frame resumes in that same frame, where Unity
			// resumes it in the next frame.
			coroutines.Add(Tuple.Create(owner, routine, clock + (wait == null ? 0 : wait.seconds)));
		}

		internal static bool Send(GameObject go, string method, object value) {
			bool received = false;
			foreach (var c in go.components.ToArray()) received |= Call(c, method, value);
			return received;
		}

		static MethodInfo Find(Type type, string name, object value) {
			for (var t = type; t != null; t = t.BaseType) {
				foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					var p = m.GetParameters();
					if (m.Name == name && (p.Length == 0 || p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))) return m;
				}
			}
			return null;
		}

		// An exception from a script is printed, once a level, and the frame goes on.
		static bool Call(Component c, string method, object value = null) {
			MethodInfo m;
			string key = c.GetType().FullName + "." + method;
			if (value != null) m = Find(c.GetType(), method, value);
			else if (!messages.TryGetValue(key, out m)) messages[key] = m = Find(c.GetType(), method, null);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Report(c, method, e.InnerException);
			}
			return true;
		}

		static void Report(Component c, string method, Exception e) {
			string line = c.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message;
			if (reported.Add(line)) Debug.Log(line);
		}
	}
}
