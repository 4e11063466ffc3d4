/*
 * Holds four audio sources that the scene assigns, one per game sound, and each method plays one
 * of them.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource _crashSound;
	public AudioSource _coinSound;
	public AudioSource _magnetSound;
	public AudioSource _dotSound;

	public void playCrashSound () {
		_crashSound.Play ();
	}

	public void coinSoundPlay () {
		_coinSound.Play ();
	}

	public void magnetSoundPlay () {
		_magnetSound.Play ();
	}

	public void playDotSound () {
		_dotSound.Play ();
	}
}
