/*
 * Plays the Game scene through Scene's commands, covering the countdown, gaze buttons, scrolling
 * road blocks, lane changes and tilt steering. It also covers traffic, coins and the magnet, the
 * crash scorecard, retry and the periodic internet check. Many assertions read the game's static
 * fields directly, and private methods are reached through reflection. Timings are checked by
 * bracketing: one "wait" just before an expected moment and another just after.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Scene
{
	[Fact]
	public void PlayButtonStartsTheCountdownThenTheRoad ()
	{
		// Before a click, the play button is visible. Pressing it hides the PlayRetryCanvas and
		// starts the countdown at "3".
		Run ("scene Game");
		Assert.True (Find ("PlayButton").activeInHierarchy);
		Run ("point PlayButton down");
		Assert.False (Find ("PlayRetryCanvas").activeSelf);
		Assert.Equal ("3", Get<Text> ("CountdownText").text);
		// Movement is still off at 2.9 s and on at 3.1 s with "GO". Scene.Ride's 3.1 s wait relies
		// on this.
		Run ("wait 2.9");
		Assert.False (MoveRoadBlockHolder._allowMovement);
		Run ("wait 0.2");
		Assert.Equal ("GO", Get<Text> ("CountdownText").text);
		Assert.True (MoveRoadBlockHolder._allowMovement);
		Assert.True (Find ("ScoreBoard").activeInHierarchy && Find ("CoinBoard").activeInHierarchy);
	}

	[Fact]
	public void GazeOnAButtonFillsAndClicksAfter34Frames ()
	{
		// A 0.2 s gaze grows the button to 1.18 and fills the gaze image to 0.3. Leaving resets
		// both to rest.
		Run ("scene Game", "point PlayButton enter", "wait 0.2");
		Assert.Equal (1.18f, Find ("PlayButton").transform.localScale.x, 3);
		Assert.Equal (0.3f, Get<Image> ("GazeFill").fillAmount, 3);
		Run ("point PlayButton exit");
		Assert.Equal (1, Find ("PlayButton").transform.localScale.x);
		Assert.Equal (0, Get<Image> ("GazeFill").fillAmount);
		// A fresh gaze has not clicked after 0.66 s but has clicked by 0.68 s, which starts the
		// same countdown as a press.
		Run ("point PlayButton enter", "wait 0.66");
		Assert.True (Find ("PlayButton").activeInHierarchy);
		Run ("wait 0.02");
		Assert.False (Find ("PlayButton").activeInHierarchy);
		Assert.Equal ("3", Get<Text> ("CountdownText").text);
	}

	[Fact]
	public void RoadBlocksComeRoundAheadWithNewSceneryAndTheSpeedRises ()
	{
		// After 36 s of riding, the speed has risen compared with the reading taken at 6 s.
		Ride ();
		Run ("wait 6");
		float speed = MoveRoadBlockHolder._currentZSpeed;
		Run ("wait 30");
		Assert.True (MoveRoadBlockHolder._currentZSpeed > speed);
		Transform[] blocks = Enumerable.Range (0, 6).Select (i => Find ("Block" + i).transform).ToArray ();
		// All six blocks stay within z -151 to 220, so blocks that pass behind are moved ahead
		// again. At least one block's second child is a clone, that is, newly spawned scenery.
		Assert.All (blocks, b => Assert.InRange (b.position.z, -151, 220));
		Assert.Contains (blocks, b => b.GetChild (1).name.EndsWith ("(Clone)"));
	}

	[Fact]
	public void TerrainChoiceGivesAllFiveTypesBridgeIncluded ()
	{
		Run ("scene Game");
		var road = Get<MoveRoadBlockHolder> ("RoadBlocks");
		// selectTerrain is non-public, so it is fetched through reflection and invoked 100 times.
		// The names of the first objects it returns must cover exactly the five terrain types.
		MethodInfo select = typeof(MoveRoadBlockHolder).GetMethod ("selectTerrain", BindingFlags.Instance | BindingFlags.NonPublic);
		var names = Enumerable.Range (0, 100).Select (i => ((GameObject[])select.Invoke (road, null)) [0].name).Distinct ();
		Assert.Equal (new[] { "Bridge", "CorporateArea", "Forest", "Residential", "Urban" }, names.OrderBy (n => n));
	}

	[Fact]
	public void DistanceShowsInMetresWhileRiding ()
	{
		Ride ();
		Run ("wait 10");
		Assert.Matches ("^Distance : [1-9][0-9]* m$", Get<Text> ("ScoreBoard").text);
		Assert.Equal (": 0", Get<Text> ("CoinBoard").text);
	}

	[Fact]
	public void DistanceFromOneKilometreShowsKilometresCutToOneDecimal ()
	{
		Run ("scene Game");
		// Each row pairs a score with the expected text. Below 1000 it is whole metres. From 1000
		// it is kilometres with the second decimal dropped, not rounded: 1999 gives 1.9, not 2.0,
		// and 12345 gives 12.3.
		foreach (var (score, text) in new[] { (999, "999 m"), (1000, "1.0 km"), (1234, "1.2 km"), (1999, "1.9 km"), (12345, "12.3 km") }) {
			GamePlaymanager._score = score;
			Find ("GamePlaymanager").SendMessage ("changeScoreValue");
			Assert.Equal ("Distance : " + text, Get<Text> ("ScoreBoard").text);
		}
	}

	[Fact]
	public void LeftArrowSlidesTheBikeOneLane ()
	{
		Ride ();
		// A 0.1 s press moves the bike one lane, to lane 1. The 3 s wait lets the slide finish at
		// x = -1.5.
		Run ("press LeftArrow", "wait 0.1", "release LeftArrow", "wait 3");
		Assert.Equal (1, Get<BikeController> ("biker_1")._currentLane);
		Assert.Equal (-1.5f, Find ("biker_1").transform.position.x, 3);
	}

	[Fact]
	public void LanesStopAtTheEdgesAndChangeAtMostOnceIn0_8Seconds ()
	{
		Ride ();
		var bike = Get<BikeController> ("biker_1");
		// Holding right for 2 s would allow several changes, but the lane stops at 3, the edge.
		Run ("press RightArrow", "wait 2", "release RightArrow");
		Assert.Equal (3, bike._currentLane);
		// Holding left changes once by 0.7 s and a second time by 0.9 s, so changes come at most
		// about every 0.8 s. The lane then stops at 0.
		Run ("press LeftArrow", "wait 0.7");
		Assert.Equal (2, bike._currentLane);
		Run ("wait 0.2");
		Assert.Equal (1, bike._currentLane);
		Run ("wait 2");
		Assert.Equal (0, bike._currentLane);
		Assert.True (BikeController._tweenTime < 2.5f);
	}

	[Fact]
	public void TiltSteersByAQuarterHalfOrAllOfXSpeedAndStopsPastSix ()
	{
		Ride ();
		Transform bike = Find ("biker_1").transform;
		// The expected x values accumulate, since each tilt runs for 0.02 s from where the last
		// one left off. A tilt of 0.05 leaves x at 1.5, 0.15 adds 0.3, 0.5 adds 2.0, and the
		// negatives take these back. Each -0.9 step moves the bike 7.2, first to -5.7 and then to
		// -12.9. The third -0.9 leaves it at -12.9.
		foreach (var (tilt, x) in new[] { (0.05f, 1.5f), (0.15f, 1.8f), (0.5f, 3.8f), (-0.15f, 3.5f), (-0.5f, 1.5f), (-0.9f, -5.7f), (-0.9f, -12.9f), (-0.9f, -12.9f) }) {
			Run ("tilt " + tilt, "wait 0.02");
			Assert.Equal (x, bike.position.x, 3);
		}
	}

	[Fact]
	public void TrafficFillsTheRoadThenComesInWavesAndLeavesPlay ()
	{
		Run ("scene Game");
		Transform cars = Find ("CarSpawnHolder").transform;
		// At load the road already holds one to six cars. Each is frozen in rotation, Y and Z, so
		// it can only slide sideways.
		Assert.InRange (cars.childCount, 1, 6);
		var frozen = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		Assert.All (Engine.FindAll ("Car(Clone)"), c => Assert.Equal (frozen, c.GetComponent<Rigidbody> ().constraints));
		GameObject first = cars.GetChild (0).gameObject;
		// Removing the bike's collider keeps traffic from ending the ride during the 20 s. By then
		// the first car has left play and been destroyed.
		UnityEngine.Object.Destroy (Get<Collider> ("biker_1"));
		Run ("point PlayButton down", "wait 20");
		Assert.True (first == null);
		CarAI car = Engine.FindAll ("Car(Clone)").Select (c => c.GetComponent<CarAI> ()).Last ();
		Assert.True (car._myLane != null && car._availableLane != null);
		Assert.Equal (frozen, car.GetComponent<Rigidbody> ().constraints);
		Assert.True (Find ("ObjectSpawnHolder").transform.childCount > 0);
		// AddTrafficObjects is non-public and is called ten times directly. In each wave, the
		// newly added cars must not share a position.
		MethodInfo wave = typeof(SpawnManager).GetMethod ("AddTrafficObjects", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int i = 0; i < 10; i++) {
			GameObject[] before = Engine.FindAll ("Car(Clone)");
			wave.Invoke (Get<SpawnManager> ("SpawnManager"), null);
			var added = Engine.FindAll ("Car(Clone)").Except (before).Select (c => c.transform.position).ToArray ();
			Assert.Equal (added.Length, added.Distinct ().Count ());
		}
	}

	[Fact]
	public void OverlappingCarsPushTheOtherOnWhenMoveableElseRemoveIt ()
	{
		Run ("scene Game");
		GameObject prefab = Get<SpawnManager> ("SpawnManager").carPrefabs [0];
		// Two cars in the same lane sit one unit apart, and the first is marked moveable. After
		// 0.04 s the second has been pushed to z 3 and the first removed.
		GameObject a = Spawn (prefab, new Vector3 (-4.5f, 0, 0)), b = Spawn (prefab, new Vector3 (-4.5f, 0, 1));
		a.GetComponent<CarAI> ()._isMoveable = true;
		a.GetComponent<CarAI> ()._myLane = b.GetComponent<CarAI> ()._myLane = Find ("Lane0").transform;
		Run ("wait 0.04");
		Assert.Equal (3, b.transform.position.z);
		Assert.True (a == null);
	}

	[Fact]
	public void ShortLivedEffectIsDestroyed7SecondsAfterItStarts ()
	{
		// The effect still exists at 6.86 s and is gone by 7.06 s.
		Run ("scene Game", "wait 6.86");
		Assert.NotNull (Find ("Effect"));
		Run ("wait 0.2");
		Assert.Null (Find ("Effect"));
	}

	[Fact]
	public void RidingIntoACoinCountsItAndCoinsSpin ()
	{
		Run ("scene Game");
		GameObject prefab = Get<SpawnManager> ("SpawnManager").coinPrefab;
		// This coin sits on the bike and is collected. The far one, spawned with identity
		// rotation, shows spinning once its rotation's w drops below 0.9999.
		GameObject coin = Spawn (prefab, Find ("biker_1").transform.position);
		GameObject far = Spawn (prefab, new Vector3 (0, 0, 50));
		Run ("wait 0.1");
		Assert.True (coin == null);
		Assert.Equal (1, GamePlaymanager._coinCount);
		Assert.Contains ("[sound] CoinSound", log.ToString ());
		Assert.True (far.transform.rotation.w < 0.9999f);
	}

	[Fact]
	public void MagnetPullsCoinsBlinksAndEndsAfter10_2Seconds ()
	{
		Run ("scene Game");
		var spawner = Get<SpawnManager> ("SpawnManager");
		Vector3 bike = Find ("biker_1").transform.position;
		Spawn (spawner.magnetPrefab, bike);
		Run ("wait 0.02");
		Assert.True (GamePlaymanager._hasMagnet && Find ("Magnet_inBike").activeSelf && Find ("MagnetSlider").activeSelf);
		Assert.Contains ("[sound] MagnetSound", log.ToString ());
		// A coin 8 units ahead is pulled in within 0.2 s, while one 12 ahead keeps its z, so the
		// magnet's reach lies between the two.
		GameObject near = Spawn (spawner.coinPrefab, bike + new Vector3 (0, 0, 8));
		GameObject far = Spawn (spawner.coinPrefab, bike + new Vector3 (0, 0, 12));
		Run ("wait 0.2");
		Assert.True (near == null);
		Assert.Equal (bike.z + 12, far.transform.position.z);
		// Counting from the pickup, the bike's magnet is hidden at 9.08 s and shown at 9.28 s,
		// which is the blink. At 10.08 s the magnet is still held with the slider at 0. By 10.28 s
		// the magnet, its model and the slider are all gone.
		Run ("wait 8.86");
		Assert.False (Find ("Magnet_inBike").activeSelf);
		Run ("wait 0.2");
		Assert.True (Find ("Magnet_inBike").activeSelf);
		Run ("wait 0.8");
		Assert.True (GamePlaymanager._hasMagnet);
		Assert.Equal (0, Get<Slider> ("MagnetSlider").value);
		Run ("wait 0.2");
		Assert.False (GamePlaymanager._hasMagnet || Find ("Magnet_inBike").activeSelf || Find ("MagnetSlider").activeSelf);
	}

	[Fact]
	public void CrashStopsTheRoadThenTheScorecardComesStepByStep ()
	{
		Ride ();
		// A trigger collider is added so that the car spawned on the bike's position registers a
		// hit.
		Find ("biker_1").AddComponent<Collider> ().isTrigger = true;
		Spawn (Get<SpawnManager> ("SpawnManager").carPrefabs [0], Find ("biker_1").transform.position);
		Run ("wait 0.02");
		Assert.False (MoveRoadBlockHolder._allowMovement);
		Assert.Contains ("[sound] CrashSound", log.ToString ());
		// Score and coins are set after the crash, before the scorecard is shown. The total
		// already reads 570 for the 500 distance and 7 coins.
		GamePlaymanager._score = 500;
		GamePlaymanager._coinCount = 7;
		Run ("wait 1");
		Assert.True (Find ("RetryCanvas").activeSelf);
		Assert.False (Find ("UICanvas").activeSelf);
		Assert.Equal ("570", Get<Text> ("TotalValue").text);
		Assert.False (Find ("DistanceValue").activeSelf);
		// The scorecard reveals one more entry every 0.76 s: distance, then coins, then total,
		// then the retry button. The sound log ends with four DotSound entries.
		Run ("wait 0.76");
		Assert.Equal ("500", Get<Text> ("DistanceValue").text);
		Assert.True (Find ("DistanceValue").activeSelf && !Find ("CoinsValue").activeSelf);
		Run ("wait 1.52");
		Assert.True (Find ("TotalValue").activeSelf && !Find ("RetryButton").activeSelf);
		Run ("wait 0.76");
		Assert.True (Find ("RetryButton").activeSelf);
		Assert.Equal (4, Regex.Matches (log.ToString (), "DotSound").Count);
	}

	[Fact]
	public void RetryReloadsTheGameStraightIntoTheCountdown ()
	{
		Run ("scene Game");
		Spawn (Get<SpawnManager> ("SpawnManager").carPrefabs [0], Find ("biker_1").transform.position);
		// The bike keeps its collider here, so the car spawned on it crashes the game at once. At
		// 4.1 s the scorecard is complete. Retry reloads the scene, counts the game and skips the
		// play button.
		Run ("wait 4.1", "point RetryButton down", "wait 0.1");
		Assert.Equal (1, GD._gameCount);
		Assert.False (Find ("PlayRetryCanvas").activeSelf);
		Assert.Equal ("3", Get<Text> ("CountdownText").text);
		Run ("wait 3");
		Assert.True (MoveRoadBlockHolder._allowMovement);
	}

	[Fact]
	public void InternetCheckFollowsTheAnswerEvery2SecondsOnFailureAnd10OnSuccess ()
	{
		// Scene points HTTP_PROXY at a port with no listener, so the first check fails.
		Run ("scene Game", "wait 0.1");
		Assert.False (GD._isInternetAvailable);
		// With a listener answering 500, one request arrives within 2 s and the flag stays false.
		using (var failing = new Listener (500)) {
			Run ("wait 2");
			Assert.False (GD._isInternetAvailable);
			Assert.Single (failing.requests);
		}
		// The new Listener replaces the stopped one's proxy address. A 200 answer sets the flag
		// within 2 s. The next request comes between 9.8 s and 10.1 s later, and it is sent to the
		// proxy as an absolute URL.
		using var answering = new Listener (200);
		Run ("wait 2");
		Assert.True (GD._isInternetAvailable);
		Run ("wait 9.8");
		Assert.Single (answering.requests);
		Run ("wait 0.3");
		Assert.Equal (2, answering.requests.Count);
		Assert.Equal ("GET http://google.com/ HTTP/1.1", answering.requests [1]);
	}
}
