// The host's part: registers the scenes, loads scene 0 as Unity does at start, then runs typed
// commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		// Game loads through Execute, so it gets the same two opening frames as a typed scene
		// command.
		Execute ("scene Game");
		string line;
		// ReadLine gives null at the end of input, and that ends the program.
		while ((line = Console.ReadLine ()) != null)
			Execute (line);
	}

	public static void Execute (string line)
	{
		// Extra spaces are harmless because empty words are dropped; a blank line, or one whose
		// first word starts with #, does nothing.
		string[] w = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return;
		// The second word is read both as an object name and as a number, whatever the command; a
		// word that is no number gives 0, so "wait" with no seconds runs no frames.
		GameObject target = w.Length > 1 ? Engine.Find (w [1]) : null;
		float number = w.Length > 1 && float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0;
		// Only these four commands need the object to exist, active or not; the rest ignore
		// target.
		if (Array.IndexOf (new[] { "point", "gaze", "send", "show" }, w [0]) >= 0 && target == null) {
			Console.WriteLine ("no object " + (w.Length > 1 ? w [1] : ""));
			return;
		}
		// Pointer and gaze events reach only objects active in the hierarchy, while send and show
		// also work on inactive ones.
		if ((w [0] == "point" || w [0] == "gaze") && !target.activeInHierarchy) {
			Console.WriteLine (w [1] + " is not active");
			return;
		}
		switch (w [0]) {
		case "scene":
			// Execute runs between frames, so the scene is rebuilt at once rather than at the end
			// of a frame.
			SceneManager.LoadScene (w [1]);
			// The first two frames run at once, so that what a Start turns on has started too.
			Engine.Run (0.04f);
			break;
		case "wait":
			// Seconds become whole frames of 0.02 s, rounded, so "wait 1" runs 50 frames.
			Engine.Run (number);
			break;
		case "press":
		case "release":
			// Key names match in any case, so "press space" holds KeyCode.Space; GetKeyDown sees
			// it in the next frame only.
			Input.SetKey (Enum.Parse<KeyCode> (w [1], true), w [0] == "press");
			break;
		case "tilt":
			// Only x is set; y and z go back to 0.
			Input.acceleration = new Vector3 (number, 0, 0);
			break;
		case "tap":
			Input.Tap ();
			break;
		case "seed":
			// The number is truncated to an int, and seeding again with it repeats the same random
			// sequence.
			UnityEngine.Random.InitState ((int)number);
			break;
		case "point":
			var pointer = new PointerEventData (EventSystem.current) { pointerEnter = target };
			// The third word picks the event: enter, exit, and any other word is a pointer down.
			if (w [2] == "enter")
				ExecuteEvents.Execute<IPointerEnterHandler> (target, pointer, (h, d) => h.OnPointerEnter (pointer));
			else if (w [2] == "exit")
				ExecuteEvents.Execute<IPointerExitHandler> (target, pointer, (h, d) => h.OnPointerExit (pointer));
			else
				ExecuteEvents.Execute<IPointerDownHandler> (target, pointer, (h, d) => h.OnPointerDown (pointer));
			break;
		case "gaze":
			// Every gaze responder on the target gets the call, chosen the same way: enter, exit,
			// or else trigger.
			foreach (IGvrGazeResponder responder in target.GetComponents<IGvrGazeResponder> ())
				if (w [2] == "enter")
					responder.OnGazeEnter ();
				else if (w [2] == "exit")
					responder.OnGazeExit ();
				else
					responder.OnGazeTrigger ();
			break;
		case "send":
			target.SendMessage (w [2]);
			break;
		case "show":
			Console.WriteLine (Show (target));
			break;
		default:
			Console.WriteLine ("commands: scene NAME, wait SECONDS, press KEY, release KEY, tilt X, tap, point OBJECT enter|exit|down, gaze OBJECT enter|exit|trigger, send OBJECT METHOD, seed N, show OBJECT");
			break;
		}
	}

	/// <summary>What a player sees of an object: active or not, where, and its UI or renderer values.</summary>
	public static string Show (GameObject go)
	{
		var parts = new List<string> { go.name + ":", go.activeInHierarchy ? "active" : "inactive", "at " + go.transform.position };
		// Scale is listed only when x or y differs from 1; z is not checked.
		if (go.transform.localScale.x != 1 || go.transform.localScale.y != 1)
			parts.Add ("scale " + go.transform.localScale);
		if (go.GetComponent<Text> () is Text text)
			parts.Add ("text \"" + text.text + "\"");
		if (go.GetComponent<Image> () is Image image)
			parts.Add ("fill " + image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
		if (go.GetComponent<Slider> () is Slider slider)
			parts.Add ("slider " + slider.value.ToString ("0.00", CultureInfo.InvariantCulture));
		if (go.GetComponent<Renderer> () is Renderer r)
			parts.Add ((r.enabled ? "shown" : "hidden") + ", texture " + (r.material.mainTexture?.name ?? "none") + ", color " + r.material.color);
		if (go.GetComponent<GvrVideoPlayerTexture> () is GvrVideoPlayerTexture video)
			parts.Add ("video " + video.videoURL + " at " + video.CurrentPosition + " ms");
		return string.Join (" ", parts);
	}
}
