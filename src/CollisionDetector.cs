/*
 * Reacts to the bike's trigger hits by tag. Cars, ramps and obstacles end the run, coins add to
 * the shared count, and magnets start a timed power-up. A magnet runs two clocks over
 * _magnetDuration: an iTween drains the slider from 1 to 0, and magnetTimer blinks the bike's
 * magnet near the end and then switches it off. Game over happens only once; it stops the road
 * and, after one second, swaps to the retry UI and calls GamePlaymanager.ongameOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CollisionDetector : MonoBehaviour {

	public ParticleSystem _coinParticle;
	public GameObject _GVRReticlePointer;
	public GameObject _retryCanvas;
	public GamePlaymanager _gameplayManager;
	public AudioManager _audiomanager;
	public GameObject _UICanvas;
	public int _magnetDuration = 10;
	bool _isGameOver;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log (other.name);
		if(other.CompareTag("CarPrefab") || other.CompareTag("RampPrefab")){
			
			_audiomanager.playCrashSound ();
			MoveRoadBlockHolder._allowMovement = false;
			// The car that was hit gets a rigid body, so the force can throw it forward with
			// strength scaled by the current road speed.
			other.gameObject.AddComponent<Rigidbody> ();
			other.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, 10 * MoveRoadBlockHolder._currentZSpeed));
			onGameOver ();
		}else if(other.CompareTag("CoinPrefab")){
			
			Destroy (other.gameObject);
			GamePlaymanager._coinCount++;
			_audiomanager.coinSoundPlay();
		}else if(other.CompareTag("MagnetPrefab")){
			GamePlaymanager._hasMagnet = true;
			Destroy (other.gameObject);
			_gameplayManager._magnetInBike.SetActive(true);
			_gameplayManager._magnetSlider.gameObject.SetActive (true);
			_audiomanager.magnetSoundPlay();
			iTween.ValueTo(this.gameObject, iTween.Hash("from",1, "to", 0, "time", _magnetDuration, "onupdate", "changeValue"));
			// Stopping first restarts the timer when another magnet is collected while one is
			// already active.
			StopCoroutine ("magnetTimer");
			StartCoroutine ("magnetTimer");
		}else if(other.CompareTag("ObstaclePrefab")){
			_audiomanager.playCrashSound ();
			this.gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0,-10 * MoveRoadBlockHolder._currentZSpeed));
			onGameOver ();
		}
	}

	IEnumerator magnetTimer ()
	{
		// With the default of 10, the magnet stays solid for 9 seconds, then toggles six times 0.2
		// seconds apart, and _hasMagnet clears 10.2 seconds after pickup.
		yield return new WaitForSeconds (_magnetDuration-1);
		_gameplayManager._magnetInBike.SetActive(false);
		yield return new WaitForSeconds (0.2f);
		_gameplayManager._magnetInBike.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		_gameplayManager._magnetInBike.SetActive(false);
		yield return new WaitForSeconds (0.2f);
		_gameplayManager._magnetInBike.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		_gameplayManager._magnetInBike.SetActive(false);
		yield return new WaitForSeconds (0.2f);
		_gameplayManager._magnetInBike.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		GamePlaymanager._hasMagnet = false;
		_gameplayManager._magnetInBike.SetActive(false);
		_gameplayManager._magnetSlider.gameObject.SetActive (false);
	}

	void changeValue (float newValue)
	{
		_gameplayManager._magnetSlider.value = newValue;
	}

	void onGameOver(){
		// Stops a second hit in the same run from counting another game or starting the display
		// again.
		if (_isGameOver)
			return;
		_isGameOver = true;
		// GamePlaymanager.Start reads this count. Once it is nonzero, a reloaded scene skips the
		// play button and starts counting down at once.
		GD._gameCount++;
		MoveRoadBlockHolder._allowMovement = false;
		StartCoroutine ("GameOverDisplay");
	}

	IEnumerator GameOverDisplay ()
	{
		yield return new WaitForSeconds (1f);

		_GVRReticlePointer.SetActive (true);
		_UICanvas.SetActive(false);
		_retryCanvas.SetActive (true);
		_gameplayManager.ongameOver ();
	}

	public void startNewGame ()
	{
		// Reloads scene 0. The static game count is kept, so the new run starts without the play
		// screen.
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (0);
	}
}
