/*
 * A base class for the xUnit test classes. It resets the engine's static state, environment
 * variables and input in its constructor, which xUnit runs once per fact. It also redirects
 * console output into log so tests can search the printed events and sounds. Tests call Run with
 * text commands for Program.Execute, then read objects through Find and Get. Ad writes native-ad
 * files into a per-test temporary folder, and Listener stands in as an HTTP proxy that records
 * request lines. Parallel runs are disabled because the engine and environment variables are
 * shared across the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes with its commands. The engine is one static world, so each test
/// resets what a scene load doesn't, and captures what is printed.
/// </summary>
public abstract class Scene : IDisposable
{
	/// <summary>
	/// This is where everything printed during the test goes. Tests search it for "[event]",
	/// "[sound]" and impression lines.
	/// </summary>
	protected readonly StringWriter log = new StringWriter ();
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// The folder is new for each test and deleted in Dispose. Ad files never leak between tests.
	/// </summary>
	readonly string ads = Directory.CreateTempSubdirectory ().FullName;

	protected Scene ()
	{
		Console.SetOut (log);
		Scenes.Register ();
		// Android at API 26 is the default. Tests that need another platform call Platform before
		// loading a scene.
		Platform ("Android", "26");
		Environment.SetEnvironmentVariable ("ANDROID_INSTALLED_PACKAGES", null);
		Environment.SetEnvironmentVariable ("ADS_DIR", ads);
		// Until a Listener replaces it, HTTP traffic goes to a loopback port that no test listens
		// on, so requests fail.
		Environment.SetEnvironmentVariable ("HTTP_PROXY", "http://127.0.0.1:9");
		GD._gameCount = 0;
		GD._isInternetAvailable = false;
		GamePlaymanager._hasMagnet = false;
		AndroidJavaObject.notifications.Clear ();
		// Keys and tilt are process-wide, so a key still held when a previous test ended would
		// otherwise carry over.
		foreach (KeyCode key in Enum.GetValues<KeyCode> ())
			Input.SetKey (key, false);
		Input.acceleration = Vector3.zero;
		Run ("seed 1");
	}

	protected static void Platform (string platform, string sdk)
	{
		Environment.SetEnvironmentVariable ("UNITY_PLATFORM", platform);
		Environment.SetEnvironmentVariable ("ANDROID_SDK_INT", sdk);
	}

	protected static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Execute (line);
	}

	protected static GameObject Find (string name) { return Engine.Find (name); }
	/// <summary>
	/// GetComponent is called on Find's result directly, so asking for an object that no longer
	/// exists throws instead of returning null.
	/// </summary>
	protected static T Get<T> (string name) { return Find (name).GetComponent<T> (); }
	protected static string Show (string name) { return Program.Show (Find (name)); }
	protected static GameObject Spawn (GameObject prefab, Vector3 at) { return UnityEngine.Object.Instantiate (prefab, at, Quaternion.identity); }

	/// <summary>Starts a game with the bike's collider removed, so that nothing stops the ride.</summary>
	protected static void Ride ()
	{
		Run ("scene Game");
		UnityEngine.Object.Destroy (Get<Collider> ("biker_1"));
		// The 3.1 s wait passes the three-second countdown, so movement is on when Ride returns.
		Run ("point PlayButton down", "wait 3.1");
	}

	/// <summary>An ad of the unit the cubes request, with 64x32, 32x32 and 16x16 PNG images.</summary>
	protected void Ad (string file, string assets)
	{
		// The files go into a subfolder named after the configured native ad unit ID.
		string folder = Directory.CreateDirectory (Path.Combine (ads, CubeSettings.Get ().NativeAdUnitId)).FullName;
		foreach (var (name, size) in new[] { ("front.png", 64), ("side.png", 32), ("top.png", 16) }) {
			var png = new byte[24];
			new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo (png, 0);
			png [19] = (byte)size;
			// Only front.png gets a different second size value, 32. That gives the 64x32 front
			// image the ad tests check.
			png [23] = (byte)(size == 64 ? 32 : size);
			File.WriteAllBytes (Path.Combine (folder, name), png);
		}
		// Each "|" becomes a newline, so the ad file holds one key=value pair per line.
		File.WriteAllText (Path.Combine (folder, file), assets.Replace ('|', '\n'));
	}

	protected const string FullAd = "product_name=Space Racer|product_url=https://example.com/racer|package_name=com.example.racer|creative_id=77|cube_type=CUBE|" +
		"image_front=front.png|image_side=side.png|image_top=top.png|video_url=http://videos.example/racer.mp4";

	public void Dispose ()
	{
		// Console output goes back to the stream saved at construction, and the temporary ad
		// folder is deleted with its contents.
		Console.SetOut (console);
		Directory.Delete (ads, true);
	}

	/// <summary>An HTTP listener on 127.0.0.1 that records request lines and answers with a status.</summary>
	protected sealed class Listener : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
		/// </summary>
		readonly TcpListener server = new TcpListener (IPAddress.Loopback, 0);
		public readonly List<string> requests = new List<string> ();

		public Listener (int status)
		{
			server.Start ();
			// Creating a Listener repoints every later HTTP request at it until another Listener
			// or Scene resets the variable.
			Environment.SetEnvironmentVariable ("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
			Task.Run (async () => {
				// The loop has no exit of its own. It ends when Dispose stops the listener and the
				// pending accept fails.
				while (true) {
					using TcpClient client = await server.AcceptTcpClientAsync ();
					NetworkStream stream = client.GetStream ();
					var reader = new StreamReader (stream);
					string line = reader.ReadLine ();
					// The headers are read up to the blank line before answering, so the whole
					// request head is consumed. Only the first line is kept.
					while (reader.ReadLine () is string header && header != "") { }
					// Requests are recorded on a thread-pool task while the test thread reads the
					// list.
					lock (requests)
						requests.Add (line);
					// Content-Length 0 and Connection: close let the client finish without waiting
					// for a body or reusing the connection.
					await stream.WriteAsync (Encoding.ASCII.GetBytes ("HTTP/1.1 " + status + " X\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
				}
			});
		}

		public void Dispose () { server.Stop (); }
	}
}
