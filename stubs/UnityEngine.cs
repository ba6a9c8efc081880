// Stand-in for the UnityEngine API that the scripts call. Unity is not on this machine and is not
// rebuilt: this holds objects, components, transforms, the vector and quaternion maths (done by
// System.Numerics), time, coroutines, a plain physics step and the frame loop that Unity runs.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;
using SN = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 (SN.Vector3 v) : this (v.X, v.Y, v.Z)
		{
		}

		internal SN.Vector3 n => new SN.Vector3 (x, y, z);
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.n + b.n);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.n - b.n);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.n);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.n * d);
		public static Vector3 operator * (float d, Vector3 a) => new Vector3 (a.n * d);
		public static float Distance (Vector3 a, Vector3 b) => SN.Vector3.Distance (a.n, b.n);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => new Vector3 (SN.Vector3.Lerp (a.n, b.n, Mathf.Clamp01 (t)));

		// Turns the direction by the angle between a and b and eases the length between theirs.
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t)
		{
			float la = a.n.Length (), lb = b.n.Length ();
			SN.Vector3 da = a.n / la, db = b.n / lb;
			float dot = SN.Vector3.Dot (da, db);
			SN.Vector3 side = db - da * dot;
			if (la == 0 || lb == 0 || side.LengthSquared () < 1e-12f) {
				return Lerp (a, b, t);
			}
			float angle = MathF.Acos (Math.Clamp (dot, -1, 1)) * Mathf.Clamp01 (t);
			SN.Vector3 dir = da * MathF.Cos (angle) + SN.Vector3.Normalize (side) * MathF.Sin (angle);
			return new Vector3 (dir * (la + (lb - la) * Mathf.Clamp01 (t)));
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		internal SN.Quaternion q;

		Quaternion (SN.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion identity => new Quaternion (SN.Quaternion.Identity);
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (SN.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		internal static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion (SN.Quaternion.CreateFromAxisAngle (SN.Vector3.Normalize (axis.n), angle * Mathf.Deg2Rad));
		internal Quaternion inverse => new Quaternion (SN.Quaternion.Inverse (q));
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) => new Quaternion (SN.Quaternion.Lerp (a.q, b.q, Mathf.Clamp01 (t)));
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new Quaternion (SN.Quaternion.Slerp (a.q, b.q, Mathf.Clamp01 (t)));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion a, Vector3 v) => new Vector3 (SN.Vector3.Transform (v.n, a.q));

		public static Quaternion FromToRotation (Vector3 fromDirection, Vector3 toDirection)
		{
			SN.Vector3 a = SN.Vector3.Normalize (fromDirection.n), b = SN.Vector3.Normalize (toDirection.n);
			float dot = SN.Vector3.Dot (a, b);
			if (dot < -0.99999f) {
				SN.Vector3 axis = SN.Vector3.Cross (SN.Vector3.UnitX, a);
				if (axis.LengthSquared () < 1e-6f) {
					axis = SN.Vector3.Cross (SN.Vector3.UnitY, a);
				}
				return new Quaternion (SN.Quaternion.CreateFromAxisAngle (SN.Vector3.Normalize (axis), MathF.PI));
			}
			return new Quaternion (SN.Quaternion.Normalize (new SN.Quaternion (SN.Vector3.Cross (a, b), 1 + dot)));
		}

		public override string ToString () => $"({q.X:F2}, {q.Y:F2}, {q.Z:F2}, {q.W:F2})";
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
		public static float Abs (float f) => Math.Abs (f);
		public static float Clamp01 (float value) => Math.Clamp (value, 0f, 1f);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray => new Color (0.5f, 0.5f, 0.5f, 1);
		public static Color white => new Color (1, 1, 1, 1);
		public override string ToString () => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public enum KeyCode { A, D, G, H, J, S, W, Y }

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Time
	{
		public static float deltaTime, time;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		/// <summary>
		/// Log messages go to standard error, which leaves standard output for the host's replies.
		/// Unity writes them to its console and log file.
		/// </summary>
		public static void Log (object message) => Console.Error.WriteLine (message);
	}

	public static class Application
	{
		public static string loadedLevelName => SceneManager.GetActiveScene ().name;

		// The device's browser is not here, so this only says which address it would open.
		public static void OpenURL (string url) => Debug.Log ("OpenURL: " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720, while Unity reports the real screen size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation;
	}

	// Kept in memory for the run; the device's storage is not here.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static void SetString (string key, string value) => prefs[key] = value;
		public static string GetString (string key) => prefs.TryGetValue (key, out object v) && v is string s ? s : "";
		public static bool HasKey (string key) => prefs.ContainsKey (key);
		public static void SetFloat (string key, float value) => prefs[key] = value;
		public static float GetFloat (string key, float defaultValue = 0f) => prefs.TryGetValue (key, out object v) && v is float f ? f : defaultValue;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy (original, original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy (GameObject original, string name)
		{
			GameObject copy = new GameObject (name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where (c => !(c is Transform))) {
				// MemberwiseClone is shallow, so a list or dictionary field stays shared with the
				// original, where Unity's Instantiate gives the copy its own. A script copied
				// after it started keeps started set, so Start never runs on the copy, whereas
				// Unity calls Start on each new instance.
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				copy.components.Add (k);
			}
			foreach (Transform child in original.transform.children) {
				Copy (child.gameObject, child.name).transform.parent = copy.transform;
			}
			return copy;
		}

		// Takes effect at the end of the frame in which t seconds of game time have passed.
		public static void Destroy (Object obj, float t = 0f)
		{
			if (obj != null) {
				Engine.doomed.Add ((obj, Time.time + t));
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponentInChildren<T> ()
		{
			T found = activeInHierarchy ? GetComponent<T> () : default;
			foreach (Transform child in transform.children.Where (c => found == null)) {
				found = child.gameObject.GetComponentInChildren<T> ();
			}
			return found;
		}

		public void SendMessage (string methodName, object value = null)
		{
			if (!Engine.Send (this, methodName, value)) {
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)GetType ().GetMethod (methodName, Engine.Methods).Invoke (this, null));

		// Runs the routine at once up to its first yield, as Unity does.
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		internal Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 position {
			// Ignores the parent's localScale, while Unity's world position includes it.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.InverseTransformPoint (value);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}

		public Vector3 forward {
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.FromToRotation (Vector3.forward, value);
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parent == null ? this : parent.root;
		public Transform GetChild (int index) => children[index];
		public Transform FindChild (string name) => children.Find (c => c.name == name);
		public Vector3 InverseTransformPoint (Vector3 point) => rotation.inverse * (point - position);
		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z);
		public void Rotate (Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis (angle, axis);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f;
		public bool isKinematic;
		Vector3 force;
		bool asleep;

		public void AddForce (Vector3 f)
		{
			force = force + f;
			asleep = false;
		}

		public void WakeUp () => asleep = false;

		public void Sleep ()
		{
			asleep = true;
			velocity = angularVelocity = Vector3.zero;
		}

		// Gravity and the forces added since the last step move a body that is neither kinematic nor asleep.
		internal void Step (float dt)
		{
			if (!isKinematic && !asleep) {
				velocity = velocity + (Physics.gravity + force * (1f / mass)) * dt;
				transform.position = transform.position + velocity * dt;
				float spin = angularVelocity.n.Length ();
				if (spin > 0) {
					transform.rotation = Quaternion.AngleAxis (spin * dt / Mathf.Deg2Rad, angularVelocity) * transform.rotation;
				}
			}
			force = Vector3.zero;
		}
	}

	/// <summary>
	/// This collider has no shape and nothing detects contacts. OnTriggerEnter and OnCollisionEnter
	/// come only from the host's enter and collide commands, not from physics as in Unity.
	/// </summary>
	public class Collider : Component
	{
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		/// <summary>
		/// Only records the value. Unlike Unity, no states or clips are played.
		/// </summary>
		public void SetBool (string name, bool value) => bools[name] = value;
	}

	// Sound is not played here; the source only keeps whether it is playing.
	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;

		public void PlayOneShot (AudioClip clip)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	// The frame loop that Unity runs, plain: each frame is 0.02 s of game time.
	internal static class Engine
	{
		internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)> ();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)> ();
		internal static Action<int> build;

		internal static void Load (int index)
		{
			objects.ToList ().ForEach (Remove);
			routines.Clear ();
			doomed.Clear ();
			SceneManager.active = index;
			build (index);
		}

		internal static void Frame ()
		{
			// Runs exactly one FixedUpdate and one physics step per frame while timeScale is above
			// zero, whereas Unity runs a varying number of fixed steps per frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts ().Where (b => !b.started)) {
				if (b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					// This loop calls Start, FixedUpdate and Update, but never Awake, OnEnable or
					// LateUpdate, all of which Unity calls.
					Call (b, "Start");
				}
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in Scripts ().Where (b => b.started)) {
					Call (b, "FixedUpdate");
				}
				foreach (GameObject o in objects.Where (o => o.activeInHierarchy).ToList ()) {
					o.GetComponent<Rigidbody> ()?.Step (Time.fixedDeltaTime);
				}
			}
			foreach (MonoBehaviour b in Scripts ().Where (b => b.started)) {
				Call (b, "Update");
			}
			foreach (var r in routines.ToList ()) {
				routines.Remove (r);
				if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy) {
					continue;
				}
				if (Time.time >= r.until) {
					Resume (r.owner, r.routine);
				} else {
					routines.Add (r);
				}
			}
			foreach (var d in doomed.Where (d => d.at <= Time.time).ToList ()) {
				doomed.Remove (d);
				if (d.obj is GameObject o) {
					Remove (o);
				} else if (d.obj is Component c) {
					c.gameObject.components.Remove (c);
				}
			}
			if (SceneManager.pending >= 0) {
				int index = SceneManager.pending;
				SceneManager.pending = -1;
				Load (index);
			}
		}

		static List<MonoBehaviour> Scripts () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void Remove (GameObject o)
		{
			o.destroyed = true;
			objects.Remove (o);
			o.transform.parent = null;
			o.transform.children.ToList ().ForEach (c => Remove (c.gameObject));
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			try {
				if (routine.MoveNext ()) {
					// Only WaitForSeconds delays the routine. Any other yielded value, including a
					// nested IEnumerator, resumes it on the next frame, while Unity runs a yielded
					// IEnumerator as a nested coroutine and waits for it to finish.
					routines.Add ((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0f)));
				}
			} catch (Exception e) {
				Debug.Log (e);
			}
		}

		// Calls the method on an active, enabled script; what it throws is logged and the frame goes on.
		static bool Call (MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType ().GetMethod (method, Methods);
			if (m == null || !b.enabled || !b.gameObject.activeInHierarchy) {
				return false;
			}
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
			} catch (Exception e) {
				Debug.Log ((e as TargetInvocationException)?.InnerException ?? e);
			}
			return true;
		}

		internal static bool Send (GameObject o, string method, object value) => o.components.OfType<MonoBehaviour> ().ToList ().Count (b => Call (b, method, value)) > 0;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		// The build settings' scene names, set by the host.
		internal static string[] scenes;
		internal static int active, pending = -1;
		public static Scene GetActiveScene () => new Scene { buildIndex = active, name = scenes[active] };

		// Takes effect at the end of the frame.
		public static void LoadScene (int sceneBuildIndex) => pending = sceneBuildIndex;
		/// <summary>
		/// An unknown name gives -1, which means no load is pending, so nothing happens and nothing
		/// is logged. Unity logs an error in that case.
		/// </summary>
		public static void LoadScene (string sceneName) => pending = Array.IndexOf (scenes, sceneName);
	}
}

namespace UnityEngine.Advertisements
{
}
