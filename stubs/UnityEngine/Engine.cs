// Stand-in for the Unity engine's player loop and scene loading, with the static classes the game calls
// (Time, Input, Random, Debug, Application, SceneManager). The host registers scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Timer> timers = new List<Timer> ();
		static readonly List<Object> doomed = new List<Object> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		static bool building, inFrame;
		static string pendingScene;
		internal static double time;
		internal static int frameCount;

		class Routine { public MonoBehaviour owner; public IEnumerator it; public string name; public object wait; public double due; public int frame; }
		class Timer { public Component owner; public Action action; public double due; public float repeat; }

		/// <summary>Marks an object the scene keeps only to copy: it and its children get no messages.</summary>
		public static GameObject Prefab (GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform.children)
				Prefab (child.gameObject);
			return go;
		}

		/// <summary>Scene objects by name, active or not.</summary>
		public static GameObject[] FindAll (string name) { return Live ().Where (g => g.name == name).ToArray (); }
		public static GameObject Find (string name) { return FindAll (name).FirstOrDefault (); }

		/// <summary>Runs an action at the next pass of the timers, on the main loop.</summary>
		public static void Post (Action action) { AddTimer (null, action, 0, -1); }

		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / FrameTime); i > 0; i--)
				Step ();
		}

		public static void Step ()
		{
			inFrame = true;
			frameCount++;
			// Every frame lasts a fixed 0.02 s times timeScale, where Unity's deltaTime follows
			// the real frame time.
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			Input.NextFrame ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			// FixedUpdate runs exactly once a frame, or not at all at timeScale 0, unlike Unity,
			// which may run it several times or none in one frame.
			if (Time.deltaTime > 0) {
				foreach (MonoBehaviour b in Behaviours ().Where (b => b.started))
					Call (b, "FixedUpdate");
				Physics ();
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started))
				Call (b, "Update");
			foreach (Routine r in routines.ToArray ())
				if (!r.owner.alive)
					routines.Remove (r);
				else if (r.frame < frameCount && time >= r.due - 1e-6) {
					(r.wait as WWW)?.Wait ();
					Advance (r);
				}
			foreach (Timer t in timers.ToArray ())
				if (t.owner is object && !t.owner.alive)
					timers.Remove (t);
				else if (time >= t.due - 1e-6) {
					if (t.repeat < 0)
						timers.Remove (t);
					t.due += t.repeat;
					try {
						t.action ();
					} catch (Exception e) {
						Console.WriteLine (e);
					}
				}
			foreach (Object o in doomed.ToArray ())
				DestroyNow (o);
			doomed.Clear ();
			inFrame = false;
			if (pendingScene != null)
				Load (pendingScene);
		}

		internal static GameObject[] Live () { return objects.Where (g => !g.asset).ToArray (); }

		static List<MonoBehaviour> Behaviours ()
		{
			return Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.awoken).ToList ();
		}

		static void Call (MonoBehaviour b, string message)
		{
			if (b.enabled && b.alive && b.gameObject.activeInHierarchy)
				Send (b, message, null);
		}

		internal static MethodInfo Method (Type type, string name)
		{
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
				methods [(type, name)] = m;
			}
			return m;
		}

		// Messages are found by name, private ones too; an exception is printed and the loop goes on.
		internal static void Send (MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method (b.GetType (), name);
			if (m == null || !b.alive)
				return;
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}

		internal static void Wake (MonoBehaviour b)
		{
			if (building || b.gameObject.asset)
				return;
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake", null);
			}
			if (b.enabled)
				Send (b, "OnEnable", null);
		}

		internal static void Activate (GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour> ())
				Wake (b);
			foreach (Transform child in go.transform.children.ToArray ())
				Activate (child.gameObject);
		}

		internal static void Deactivate (GameObject go)
		{
			routines.RemoveAll (r => r.owner.gameObject == go);
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour> ().Where (b => b.awoken && b.enabled))
				Send (b, "OnDisable", null);
			foreach (Transform child in go.transform.children.Where (c => c.gameObject.activeSelf).ToArray ())
				Deactivate (child.gameObject);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator it, string name = null)
		{
			var r = new Routine { owner = owner, it = it, name = name };
			routines.Add (r);
			Advance (r);
			return new Coroutine ();
		}

		internal static void StopCoroutine (MonoBehaviour owner, string name)
		{
			routines.RemoveAll (r => r.owner == owner && r.name == name);
		}

		// Runs a coroutine to its next yield: WaitForSeconds waits game time, null a frame, WWW the request.
		static void Advance (Routine r)
		{
			bool more;
			try {
				more = r.it.MoveNext ();
			} catch (Exception e) {
				Console.WriteLine (e);
				more = false;
			}
			if (!more) {
				routines.Remove (r);
				return;
			}
			r.wait = r.it.Current;
			r.frame = frameCount;
			r.due = time + (r.wait is WaitForSeconds w ? w.seconds : 0);
		}

		internal static void AddTimer (Component owner, Action action, float delay, float repeat)
		{
			timers.Add (new Timer { owner = owner, action = action, due = time + delay, repeat = repeat });
		}

		internal static void Destroy (Object obj, float delay)
		{
			if (delay > 0)
				AddTimer (null, () => doomed.Add (obj), delay, -1);
			else
				doomed.Add (obj);
		}

		static void DestroyNow (Object o)
		{
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray ())
					DestroyNow (child.gameObject);
				g.transform.parent?.children.Remove (g.transform);
				objects.Remove (g);
			} else if (o is Component c && c.alive)
				c.gameObject.components.Remove (c);
			o.destroyed = true;
		}

		// Rigidbodies move by their velocity; box colliders that overlap, one of them a trigger, get
		// OnTriggerEnter once and then OnTriggerStay.
		static void Physics ()
		{
			GameObject[] live = Live ().Where (g => g.activeInHierarchy).ToArray ();
			// Rigidbodies move only by their velocity; gravity and mass are not applied, unlike
			// Unity's physics.
			foreach (Rigidbody rb in live.SelectMany (g => g.GetComponents<Rigidbody> ()))
				rb.transform.position += rb.velocity * FrameTime;
			Collider[] cols = live.SelectMany (g => g.GetComponents<Collider> ()).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++) {
					Collider a = cols [i].id < cols [j].id ? cols [i] : cols [j], b = a == cols [i] ? cols [j] : cols [i];
					// A pair needs only one trigger here, where Unity also needs a Rigidbody on
					// one of the two.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps (b))
						continue;
					now.Add ((a, b));
					string message = contacts.Contains ((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					if (a.alive && b.alive)
						a.gameObject.SendMessage (message, b);
					if (a.alive && b.alive)
						b.gameObject.SendMessage (message, a);
				}
			contacts = now;
		}

		internal static void LoadScene (string name)
		{
			if (inFrame)
				pendingScene = name;
			else
				Load (name);
		}

		// Loading a scene destroys the objects of the current one; static fields live on.
		static void Load (string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear ();
			routines.Clear ();
			timers.Clear ();
			doomed.Clear ();
			contacts.Clear ();
			building = true;
			try {
				// An unregistered name throws here, where Unity logs an error and loads nothing.
				SceneManagement.SceneManager.scenes.First (s => s.name == name).build ();
			} finally {
				building = false;
			}
			foreach (GameObject g in Live ().Where (g => g.transform.parent == null))
				Activate (g);
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float time { get { return (float)Engine.time; } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> (), nextDown = new HashSet<KeyCode> (), nextUp = new HashSet<KeyCode> ();
		static bool mouseDown, nextMouseDown;

		public static Vector3 acceleration { get; set; }
		public static bool GetKey (KeyCode key) { return held.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }

		/// <summary>The host presses or releases a key; GetKeyDown and GetKeyUp see it in the next frame.</summary>
		public static void SetKey (KeyCode key, bool pressed)
		{
			if (pressed ? held.Add (key) : held.Remove (key))
				(pressed ? nextDown : nextUp).Add (key);
		}

		public static void Tap () { nextMouseDown = true; }

		internal static void NextFrame ()
		{
			down = nextDown;
			up = nextUp;
			nextDown = new HashSet<KeyCode> ();
			nextUp = new HashSet<KeyCode> ();
			mouseDown = nextMouseDown;
			nextMouseDown = false;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static void InitState (int seed) { random = new System.Random (seed); }
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }
		/// <summary>
		/// The float Range never returns max, since NextDouble stays below 1, unlike Unity's, which
		/// includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }

		public static Vector3 onUnitSphere {
			get {
				float z = Range (-1f, 1f), angle = Range (0f, (float)(2 * Math.PI)), r = (float)Math.Sqrt (1 - z * z);
				return new Vector3 (r * (float)Math.Cos (angle), r * (float)Math.Sin (angle), z);
			}
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		/// <summary>
		/// LogError prints to standard output just like Log, without Unity's error level.
		/// </summary>
		public static void LogError (object message) { Console.WriteLine (message); }
	}

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback (string advertisingId, bool trackingEnabled, string errorMsg);

		/// <summary>From UNITY_PLATFORM, a RuntimePlatform name.</summary>
		public static RuntimePlatform platform {
			// An unset or unknown value gives LinuxPlayer; Unity reports the platform actually
			// running.
			get { return Enum.TryParse (Environment.GetEnvironmentVariable ("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer; }
		}

		public static string identifier { get { return "com.example.vrbike"; } }
		public static string productName { get { return "VR Bike"; } }

		/// <summary>The phone answers on the main loop.</summary>
		public static bool RequestAdvertisingIdentifierAsync (AdvertisingIdentifierCallback callback)
		{
			Engine.Post (() => callback (AndroidJavaObject.advertisingId, AndroidJavaObject.trackingEnabled, null));
			// Always returns true, where Unity returns false on platforms without advertising ids.
			return true;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only six key codes exist here, where Unity's KeyCode has many more.
		/// </summary>
		None, Space, UpArrow, DownArrow, RightArrow, LeftArrow
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();

		/// <summary>The host registers a scene's builder; the index is the order of registration.</summary>
		public static void Register (string name, Action build) { scenes.Add ((name, build)); }

		/// <summary>
		/// The load runs at once when called between frames, where Unity finishes loading in the
		/// next frame.
		/// </summary>
		public static void LoadScene (string name) { Engine.LoadScene (name); }
		/// <summary>
		/// Loads synchronously and returns nothing, unlike Unity's, which returns an
		/// AsyncOperation.
		/// </summary>
		public static void LoadSceneAsync (int index) { Engine.LoadScene (scenes [index].name); }
	}
}
