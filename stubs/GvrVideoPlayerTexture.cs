// Stand-in for the GVR video player: it plays no picture; its position (ms) runs with game time
// while playing, up to the total duration that the scene gives it.
using System;
using UnityEngine;

public class GvrVideoPlayerTexture : MonoBehaviour
{
	public string videoURL;
	public long totalDuration;
	bool playing;

	public long CurrentPosition { get; set; }

	public void Play ()
	{
		playing = true;
		Debug.Log ("[video] playing " + videoURL);
	}

	public void Pause () { playing = false; }

	void Update ()
	{
		if (playing)
			CurrentPosition = Math.Min (CurrentPosition + (long)Math.Round (Time.deltaTime * 1000), totalDuration);
	}
}
