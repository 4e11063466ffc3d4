// Stand-in for the Unity engine's components and devices that the game calls: rendering, animation,
// physics, sound, the web request (WWW) and the phone's Java bridge. Plain versions, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material ();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> (); } }
	}

	public class ParticleSystem : Component
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Only the object's name is printed; no clip is played, as Unity would.
		/// </summary>
		public void Play () { Console.WriteLine ("[sound] " + name); }
	}

	/// <summary>Triggers are recorded; a clip the scene gives a trigger sends its end event when it ends.</summary>
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string> ();
		readonly Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)> ();
		public readonly List<string> triggers = new List<string> ();

		public static int StringToHash (string name)
		{
			// string.GetHashCode is randomized per process on .NET Core, so these ids change
			// between runs, unlike Unity's fixed hash; only ids from this method are known to
			// SetTrigger.
			names [name.GetHashCode ()] = name;
			return name.GetHashCode ();
		}

		public void AddClip (string trigger, float length, string endEvent) { clips [trigger] = (length, endEvent); }

		public void SetTrigger (int id)
		{
			triggers.Add (names [id]);
			if (clips.TryGetValue (names [id], out var clip))
				Engine.AddTimer (this, () => gameObject.SendMessage (clip.endEvent), clip.length, -1);
		}
	}

	/// <summary>A box of the given size around its object's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal bool Overlaps (Collider o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			// Boxes are compared on the world axes only, with rotation and scale ignored, unlike
			// Unity's colliders; touching faces do not count as overlapping.
			return Math.Abs (a.x - b.x) * 2 < size.x + o.size.x && Math.Abs (a.y - b.y) * 2 < size.y + o.size.y && Math.Abs (a.z - b.z) * 2 < size.z + o.size.z;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		/// <summary>A force over one fixed step, on a mass of 1.</summary>
		public void AddForce (Vector3 force) { velocity += force * Engine.FrameTime; }
	}

	/// <summary>A GET over HttpClient, through HTTP_PROXY where it is set.</summary>
	public class WWW : IDisposable
	{
		readonly HttpClient client;
		readonly Task<string> request;

		public WWW (string url)
		{
			string proxy = Environment.GetEnvironmentVariable ("HTTP_PROXY");
			var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy (proxy) };
			client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) };
			request = client.GetStringAsync (url);
		}

		public void Dispose () { client.Dispose (); }

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }

		internal void Wait ()
		{
			try {
				request.Wait ();
			} catch (AggregateException) {
			}
		}
	}

	/// <summary>
	/// The phone behind the Java bridge: UnityPlayer.currentActivity, com.zallanor.utils.NativeUtils
	/// (isPackageInstalled from ANDROID_INSTALLED_PACKAGES, SendNotification printed and kept) and
	/// android.os.Build$VERSION.SDK_INT from ANDROID_SDK_INT.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> notifications = new List<string> ();
		public static readonly string advertisingId = Guid.NewGuid ().ToString ();
		public static bool trackingEnabled = true;
		readonly string className;

		public AndroidJavaObject (string className, params object[] args)
		{
			if (Application.platform != RuntimePlatform.Android)
				throw new PlatformNotSupportedException ("Java classes exist only on Android");
			this.className = className;
		}

		public T GetStatic<T> (string fieldName)
		{
			if (className + "." + fieldName == "android.os.Build$VERSION.SDK_INT")
				return (T)(object)int.Parse (Environment.GetEnvironmentVariable ("ANDROID_SDK_INT") ?? "26");
			if (className + "." + fieldName == "com.unity3d.player.UnityPlayer.currentActivity")
				return (T)(object)new AndroidJavaObject ("com.unity3d.player.UnityPlayerActivity");
			throw new MissingFieldException (className, fieldName);
		}

		public T Call<T> (string methodName, params object[] args)
		{
			if (className + "." + methodName != "com.zallanor.utils.NativeUtils.isPackageInstalled")
				throw new MissingMethodException (className, methodName);
			string installed = Environment.GetEnvironmentVariable ("ANDROID_INSTALLED_PACKAGES") ?? "";
			return (T)(object)installed.Split (',').Contains ((string)args [0]);
		}

		public void Call (string methodName, params object[] args)
		{
			if (className + "." + methodName != "com.zallanor.utils.NativeUtils.SendNotification")
				throw new MissingMethodException (className, methodName);
			string notification = string.Join (" | ", args);
			Console.WriteLine ("[notification] " + notification);
			notifications.Add (notification);
		}

		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}
}
