/*
 * Runs the life of a round and its score display. Start resets the static score and coin values,
 * then either shows the play screen on the first game or starts at once. startNewGame hides the
 * menus and runs a countdown that asks MoveRoadBlockHolder to pick its lead block and, three
 * seconds later, turns on the shared movement flag. While movement and _showScoreInfo are on,
 * Update turns road speed into distance. After a crash, CollisionDetector calls ongameOver, which
 * stops the spawners and builds the score card step by step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GamePlaymanager : MonoBehaviour
{

    public enum GameState {Playing, Paused, GameOver, Loading}

    protected GameState gameState;

    public GameObject roadblockPrefab;
	public GameObject roadblockObjectHolder;
    public int blockCount;
    public int blockLength;
    public Transform[] RoadblockPositions;
    public Text _countdownText;
   	public GameObject _reticleParent;
	public GameObject _scoreBoard;

	public Transform[] lanes = new Transform[4];

	public GameObject _player;
	public GameObject _scorepanel;
	public static int _score;
	public GameObject _coinBoard;
	public GameObject _coinPanel;
	/// <summary>
	/// Static so CollisionDetector can add to it directly; Start sets it back to zero on each scene
	/// load.
	/// </summary>
	public static int _coinCount = 0;

	public static bool _showScoreInfo;
	public static	bool _hasMagnet = false;
	float _floatScore;
	public GameObject _playretryCanvas,_retrytext,_retryButton,_playText,_playButton,_coinPointsCanvas,_PointsCanvas;
	/// <summary>
	/// At least eight entries are used. Entry 7 is shown first, then entries 0–1, 2–3 and 4–6 in
	/// turn; entries 1, 3 and 6 receive the distance, coin and total texts.
	/// </summary>
	public GameObject[] _scoreacardInfo;
	public AudioManager _audioManager;
	public GameObject _trafficRidertext;
	public GameObject _carSpawnHolder,_ObjectSpawnHolder;
	public CubeManager  _cubeManager;
	public GameObject[] _cubeSides = new GameObject[6];
	public bool _isfromRestart = false;
	public GameObject _skipBtn;
	public GameObject _magnetInBike;
	public Slider _magnetSlider;
	public GameObject _backPanel;


	public AdvrEventSystem _advrsystem;


	void Start ()
    {
		_isfromRestart = false;
		_scoreacardInfo [7].SetActive(false);
        gameState = GameState.Playing;
		_scoreBoard.SetActive(false);
		_scorepanel.SetActive(false);
		_score = 0;
		_floatScore = 0f;
		_showScoreInfo = true;
		_coinCount = 0;
		_coinBoard.GetComponent<Text> ().text = ": " + _coinCount;
		// On the first game since launch, movement stays off until PlayBtn. After a game over, the
		// reloaded scene goes straight to the countdown.
		if(GD._gameCount == 0){
			MoveRoadBlockHolder._allowMovement = false;
			_playretryCanvas.SetActive(true);
			_playButton.SetActive(true);
			_playText.SetActive(true);
			_trafficRidertext.SetActive(true);
		}else{
			startNewGame();
		}
			
    }

    void Update ()
    {
		if (GamePlaymanager._showScoreInfo && MoveRoadBlockHolder._allowMovement) {
			// Distance grows by speed / 10 each second, so a road speed of 20 adds 2 per second.
			// It is kept as a float so fractions build up, and _score holds the truncated whole
			// number.
			_floatScore += MoveRoadBlockHolder._currentZSpeed / 10 * Time.deltaTime;
			_score = (int)_floatScore;
			changeScoreValue ();
		}
    }

    IEnumerator startCountDown ()
    {
		_trafficRidertext.SetActive(false);
        _countdownText.text = "3";
		// Asks MoveRoadBlockHolder to fetch its front and back blocks before movement is switched
		// on three seconds later.
		createGameEnvironment ();
        yield return new WaitForSeconds (1f);
        _countdownText.text = "2";
        yield return new WaitForSeconds (1f);
        _countdownText.text = "1";
        yield return new WaitForSeconds (1f);
        _countdownText.text = "GO";
		MoveRoadBlockHolder._allowMovement = true;
		_scorepanel.SetActive(true);
		_scoreBoard.SetActive(true);
		_coinPointsCanvas.SetActive(true);
		_PointsCanvas.SetActive(true);
		SetPaused(false);
		yield return new WaitForSeconds (1f);
        _countdownText.text = string.Empty;
		yield return new WaitForSeconds (2f);
		// The countdown text is hidden six seconds after the countdown starts.
		_countdownText.gameObject.SetActive (false);
    }

	void changeScoreValue ()
	{
		if (_showScoreInfo) {
			if (_score <= 999) {
				_scoreBoard.GetComponent<Text> ().text = "Distance : " + _score + " m";
			} else {
				// One decimal, cut rather than rounded: 1234 gives "1.2" km and 2000 gives "2.0" km.
				_scoreBoard.GetComponent<Text> ().text = "Distance : " + (_score / 100 / 10f).ToString ("0.0") + " km";
			}
			_coinBoard.GetComponent<Text> ().text = ": " + _coinCount;
		}
	}

    public void SetPaused(bool state)
    {
        MoveRoadBlockHolder._allowMovement = !state;
    }

	void startAudio(bool state){
		
	}

    private void createGameEnvironment ()
    {
		MoveRoadBlockHolder._changeLeadBlock = true;
	}

	public void ongameOver ()
	{
		StartCoroutine ("_displayScoreCard");
	}

	IEnumerator _displayScoreCard ()
	{
		_carSpawnHolder.SetActive (false);
		_ObjectSpawnHolder.SetActive (false);

		_scoreacardInfo [7].SetActive(true);
		_scoreacardInfo [1].GetComponent<Text> ().text = _score + string.Empty;
		_scoreacardInfo [3].GetComponent<Text> ().text = _coinCount + string.Empty;
		// The total is distance plus ten per coin; for example, 350 m and 12 coins give 470.
		_scoreacardInfo [6].GetComponent<Text> ().text = (_score + _coinCount * 10) + string.Empty;
		// Each 0.75-second step plays a dot sound and reveals the next group; the retry controls
		// appear last, three seconds in.
		yield return new WaitForSeconds (.75f);
		_audioManager.playDotSound ();
		_scoreacardInfo [0].SetActive (true);
		_scoreacardInfo [1].SetActive (true);
		yield return new WaitForSeconds (.75f);
		_audioManager.playDotSound ();
		_scoreacardInfo [2].SetActive (true);
		_scoreacardInfo [3].SetActive (true);
		yield return new WaitForSeconds (.75f);
		_audioManager.playDotSound ();
		_scoreacardInfo [4].SetActive (true);
		_scoreacardInfo [5].SetActive (true);
		_scoreacardInfo [6].SetActive (true);
		yield return new WaitForSeconds (.75f);
		_audioManager.playDotSound ();
		_reticleParent.gameObject.SetActive (true);
		_retryButton.SetActive (true);
		_retrytext.SetActive (true);
	}

    public void startNewGame ()
    {
		_playretryCanvas.SetActive(false);
		_playButton.SetActive(false);
		_playText.SetActive(false);
		_backPanel.SetActive(false);
		StartCoroutine ("startCountDown");
		_reticleParent.SetActive(false);
    }


	//ads callbacks 
	void OnEnable(){
	}

	void OnDisable(){
	}

	/// <summary>
	/// Both ad callbacks route the same way: after a restart they reload scene 0, and otherwise
	/// they start the countdown directly.
	/// </summary>
	void _onAdFailed(){
		Debug.Log ("fhfhffjhjkhjkh faild....");
		if (_isfromRestart == true) {
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (0);
		} else {
			startNewGame ();
		}
	}

	public void _adExitEvent ()
	{
		if (_isfromRestart == true) {
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (0);
		} else {
			startNewGame ();
		}
	}

	public void PlayBtn ()
	{
		_playretryCanvas.SetActive(false);
		_playButton.SetActive(false);
		_playText.SetActive(false);
		_isfromRestart = false;
		startNewGame ();
	}

	IEnumerator StartAd ()
	{
		yield return new WaitForSeconds (1f);
		_cubeManager.cubeMode.Enter ();
	}

	/// <summary>
	/// The flag is set just before the reload, and Start on the reloaded scene clears it again.
	/// </summary>
	public void RestartGame(){
		_isfromRestart = true;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (0);
	}

	public void SkipBtn ()
	{
	}

}
