// Stand-in for the Unity engine and its UI: not the engine, only the members the game's scripts call.
// One scene, a frame step the host calls (Engine), plain flat-ground physics; nothing is drawn or
// heard, what would be is kept so it can be read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion {
		public float x, y, z, w;
		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		N.Quaternion n => new N.Quaternion(x, y, z, w);
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Unity's order: z, then x, then y
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion AngleAxis(float degrees, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), degrees * Mathf.Deg2Rad));
		public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.n));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.n);
			return new Vector3(r.X, r.Y, r.Z);
		}
		public Vector3 eulerAngles { get {
			float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
			float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
			float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
		} }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
		public static float LerpAngle(float a, float b, float t) {
			float delta = Repeat(b - a, 360);
			return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	// a keyboard stand-in: the host sets the axes and the keys pressed this frame
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>
		/// An axis that was never set reads 0 here; Unity throws for an axis not defined in its
		/// input settings.
		/// </summary>
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public class AsyncOperation {
		internal int frame;
		public bool isDone => Time.frameCount > frame;
	}

	// scenes are not written: a load keeps the name and ends what was not kept
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			foreach (GameObject o in Engine.objects.ToList())
				if (o.transform.parent == null && !o.keep) Object.Destroy(o);
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			loadedLevelName = name;
			return new AsyncOperation { frame = Time.frameCount };
		}
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// player preferences, kept in a file outside the checkout
	public static class PlayerPrefs {
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt");
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => Values.GetValueOrDefault(key, defaultValue);
		/// <summary>
		/// Values stay only in memory until Save; Unity also writes preferences when the player
		/// quits, and this stub never does so on its own.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() { values = new Dictionary<string, int>(); Save(); }
	}

	public class Object {
		public string name;
		internal bool destroyed;
		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		// a destroyed object counts as null, as in Unity
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		/// <summary>
		/// Acts at once, children first, and sends OnDestroy; Unity destroys at the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (!Alive(o)) return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform) Destroy(child.gameObject);
				foreach (Component c in g.components.ToList()) c.Send("OnDestroy");
				g.components.ForEach(c => c.destroyed = true);
				g.transform.parent = null;
				Engine.objects.Remove(g);
			} else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}
		public static void DestroyImmediate(Object o) { Destroy(o); }
		/// <summary>
		/// Takes only a GameObject, and a component throws InvalidCastException; Unity also accepts
		/// a component and keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).keep = true; }
		public static Object FindObjectOfType(Type type) => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

		// copies the object, its components' fields and its children
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = Copy(original, null);
			copy.name = original.name + "(Clone)";
			// Awake reaches every copied script, even under an inactive object; Unity runs Awake
			// only once the object is active.
			foreach (Component c in copy.GetComponentsInChildren<Component>()) c.Send("Awake");
			return copy;
		}
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Skip(1)) {
				// A shallow copy: references to the original's children, components or arrays
				// still point at the original, whereas Unity redirects references inside the
				// copied hierarchy to the copies.
				Component clone = (Component)c.MemberwiseClone();
				if (clone is MonoBehaviour b) { b.started = false; b.routines = new List<MonoBehaviour.Routine>(); }
				copy.Attach(clone);
			}
			foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}
		internal T Attach<T>(T c) where T : Component {
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new() {
			T c = Attach(new T());
			// Awake runs even on an inactive object; Unity waits until the object is active.
			c.Send("Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Light light => GetComponent<Light>();
		/// <summary>
		/// Matches a whole name only; Unity's GameObject.Find also takes a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.renderer;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
		// calls the script's message method of that name, if it has one
		internal void Send(string method, params object[] args) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(this, args); } catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		// keeps the world position and rotation, as Unity does
		public Transform parent { get => parentTransform; set {
			Vector3 p = position; Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = p; rotation = r;
		} }
		public Vector3 position {
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}
		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		// the old form: a world axis through this position, the angle in radians
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
		public void LookAt(Transform target) {
			Vector3 d = (target.position - position).normalized;
			rotation = Quaternion.Euler(-MathF.Asin(d.y) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
		/// <summary>
		/// Finds direct children by name only; Unity's Transform.Find also follows a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string childName) => children.Find(c => c.gameObject.name == childName);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Component {
		internal class Routine { public IEnumerator body; public int frame; public float wait; }
		internal bool started;
		internal List<Routine> routines = new List<Routine>();
		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator body) {
			Routine r = new Routine { body = body };
			if (Advance(r)) routines.Add(r);
		}
		bool Advance(Routine r) {
			r.frame = Time.frameCount;
			if (!r.body.MoveNext()) return false;
			r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0;
			return true;
		}
		// resumes, from the next frame on, what waits for a frame, scaled time or a load
		internal void RunCoroutines() {
			foreach (Routine r in routines.ToList()) {
				if (r.frame == Time.frameCount) continue;
				if (r.body.Current is WaitForSeconds && (r.wait -= Time.deltaTime) > 0) continue;
				if (r.body.Current is AsyncOperation op && !op.isDone) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Material : Object { public Texture mainTexture; }

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class Light : Component { public float intensity = 1; }

	// plays on awake; nothing is drawn
	public class ParticleSystem : Component { public bool isPlaying = true; }

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		// a one-shot source at that point, as Unity makes it
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			// The object is never removed and its source stays playing; Unity destroys it once the
			// clip ends.
			GameObject o = new GameObject("One shot audio");
			o.transform.position = position;
			AudioSource s = o.AddComponent<AudioSource>();
			s.clip = clip;
			s.Play();
		}
	}

	public static class Gizmos {
		public static Color color;
		public static List<string> drawn = new List<string>();
		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " " + to); }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " " + radius); }
	}

	public struct RaycastHit { public Vector3 point; }

	public struct WheelHit { public Vector3 point; public float sidewaysSlip; }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity, centerOfMass;
		public RigidbodyConstraints constraints;
		internal Vector3 force;
		public void AddForce(Vector3 f) { force += f; }
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
		internal HashSet<Collider> inside = new HashSet<Collider>();
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle, rpm;
		internal float slip;
		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit { point = new Vector3(transform.position.x, 0, transform.position.z), sidewaysSlip = slip };
			return transform.position.y <= radius + suspensionDistance;
		}
	}

	// flat ground at y = 0; wheels push along the body's forward and grip sideways up to GRIP m/s²
	public static class Physics {
		const float GRIP = 10;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			float t = direction.y < 0 ? origin.y / -direction.y : -1;
			hit = new RaycastHit { point = origin + direction * t };
			return t >= 0 && t <= maxDistance;
		}
		internal static void Step(float dt) {
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) {
				Transform t = body.transform;
				// Nothing pulls bodies down and they pass through one another; Unity applies
				// gravity by default and resolves collisions.
				Vector3 v = body.velocity + body.force / body.mass * dt;
				body.force = Vector3.zero;
				WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>();
				if (wheels.Length > 0) {
					float speed = Vector3.Dot(v, t.forward), push = 0, brake = 0, turn = 0;
					foreach (WheelCollider w in wheels) {
						push += w.motorTorque / w.radius;
						brake += w.brakeTorque / w.radius;
						turn += MathF.Tan(w.steerAngle * Mathf.Deg2Rad) * Math.Sign(Vector3.Dot(w.transform.position - t.position, t.forward));
					}
					speed += push / body.mass * dt;
					speed = Mathf.Sign(speed) * Math.Max(Math.Abs(speed) - brake / body.mass * dt, 0);
					if ((body.constraints & RigidbodyConstraints.FreezeRotationY) == 0)
						t.rotation = Quaternion.AngleAxis(speed * dt * turn / wheels.Length * Mathf.Rad2Deg, Vector3.up) * t.rotation;
					float side = Vector3.Dot(v, t.right);
					side -= Mathf.Clamp(side, -GRIP * dt, GRIP * dt);
					v = t.forward * speed + t.right * side + Vector3.up * v.y;
					foreach (WheelCollider w in wheels) { w.rpm = speed / (2 * MathF.PI * w.radius) * 60; w.slip = side; }
				}
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				body.velocity = v;
				t.position += v * dt;
			}
			// triggers: a box around the trigger's position against each body's collider
			List<Collider> colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider other in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>())) {
					Vector3 d = other.transform.position - trigger.transform.position;
					bool inside = Math.Abs(d.x) <= trigger.size.x / 2 && Math.Abs(d.y) <= trigger.size.y / 2 && Math.Abs(d.z) <= trigger.size.z / 2;
					string message = inside ? (trigger.inside.Add(other) ? "OnTriggerEnter" : "OnTriggerStay") : trigger.inside.Remove(other) ? "OnTriggerExit" : null;
					// Only the trigger's own scripts get the message; Unity also sends it to the
					// other object's scripts.
					if (message != null) foreach (Component c in trigger.gameObject.components.ToList()) c.Send(message, other);
				}
		}
	}

	// the host's side of the engine: the one scene and its frame step
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		public static void Step(float seconds) {
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour b in Scripts().Where(b => !b.started)) { b.started = true; b.Send("Start"); }
			foreach (MonoBehaviour b in Scripts()) if (b) b.Send("Update");
			// Routines of an inactive object just pause and go on once it is active again; Unity
			// stops them when the object is deactivated.
			foreach (MonoBehaviour b in Scripts()) if (b) b.RunCoroutines();
			foreach (MonoBehaviour b in Scripts()) if (b) b.Send("LateUpdate");
			// Physics runs once per frame after LateUpdate with the frame's time, and FixedUpdate
			// is never sent; Unity steps physics in fixed steps alongside FixedUpdate.
			Physics.Step(Time.deltaTime);
			Input.keysDown.Clear();
		}
		public static void DrawGizmos() {
			Gizmos.drawn.Clear();
			foreach (MonoBehaviour b in Scripts()) b.Send("OnDrawGizmos");
		}
		public static void Clear() {
			foreach (GameObject o in objects.ToList()) Object.Destroy(o);
			Time.timeScale = 1;
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component { public Sprite sprite; }
	/// <summary>
	/// The value is a plain field with no clamping; Unity's Slider clamps it to its minimum and
	/// maximum.
	/// </summary>
	public class Slider : Component { public float value; }
}
