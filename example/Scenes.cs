// The scenes, laid out in code as Unity scene files would be; art is blank placeholder textures.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Set by the first Register, so a second call adds no duplicate entries to SceneManager's
	/// list.
	/// </summary>
	static bool registered;

	/// <summary>Registers the scenes once; the game is index 0.</summary>
	public static void Register ()
	{
		if (registered)
			return;
		registered = true;
		// Registration order gives the indices: Game 0, AdCubeDemo 1, InterstitialDemoScene 2,
		// InterstitialScene 3.
		SceneManager.Register ("Game", Game);
		SceneManager.Register ("AdCubeDemo", AdCubeDemo);
		SceneManager.Register ("InterstitialDemoScene", InterstitialDemo);
		SceneManager.Register ("InterstitialScene", Interstitial);
	}

	/// <summary>
	/// Creates a named object with the given components, places it, then parents it; a null parent
	/// leaves it at the root.
	/// </summary>
	static GameObject Make (string name, GameObject parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject (name, components);
		go.transform.position = position;
		go.transform.SetParent (parent?.transform);
		return go;
	}

	/// <summary>
	/// Deactivates the object and hands it back so it can wrap a Make call. Nothing is woken while
	/// a scene is built, and afterwards only active roots and their active children get Awake, so
	/// an object turned off here waits until something activates it.
	/// </summary>
	static GameObject Off (GameObject go)
	{
		go.SetActive (false);
		return go;
	}

	/// <summary>
	/// Reuses the object's collider or adds one, then sizes it and makes it a trigger; the physics
	/// loop sends trigger messages only when at least one collider of a pair is a trigger.
	/// </summary>
	static GameObject Box (GameObject go, float x, float y, float z)
	{
		Collider box = go.GetComponent<Collider> () ?? go.AddComponent<Collider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = true;
		return go;
	}

	/// <summary>
	/// Prefabs are built at the origin with no parent, boxed and tagged, then marked so that
	/// neither they nor their children receive messages.
	/// </summary>
	static GameObject Prefab (string name, string tag, float x, float y, float z, params Type[] components)
	{
		GameObject go = Box (Make (name, null, Vector3.zero, components), x, y, z);
		go.tag = tag;
		return Engine.Prefab (go);
	}

	static void MainCamera (Vector3 position) { Make ("Main Camera", null, position, typeof(Camera)).tag = "MainCamera"; }

	static void Game ()
	{
		MainCamera (new Vector3 (0, 3, -100));
		// Four lane markers stand at z -90, at x = -4.5 + 3i: -4.5, -1.5, 1.5 and 4.5.
		Transform[] lanes = Enumerable.Range (0, 4).Select (i => Make ("Lane" + i, null, new Vector3 (-4.5f + 3 * i, 0, -90)).transform).ToArray ();
		// The bike starts on lane 2 (x 1.5) with a 1 by 1 by 2 trigger box.
		GameObject bike = Box (Make ("biker_1", null, lanes [2].position, typeof(BikeController), typeof(CollisionDetector), typeof(Rigidbody)), 1, 1, 2);
		// The in-bike magnet is a child one unit above the bike and starts inactive.
		GameObject magnetInBike = Off (Make ("Magnet_inBike", bike, lanes [2].position + Vector3.up));
		var rider = bike.GetComponent<BikeController> ();
		rider.lanes = lanes;
		rider.xSpeed = 8;
		rider.maxAngle = 20;
		rider.rotationSpeed = 5;
		bike.GetComponent<Rigidbody> ().useGravity = false;

		// Six road blocks 60 apart, each with its scenery as child 1; one scenery prefab a terrain.
		GameObject road = Make ("RoadBlocks", null, Vector3.zero, typeof(MoveRoadBlockHolder));
		for (int i = 0; i < 6; i++) {
			// The blocks sit at z -120, -60, 0, 60, 120 and 180; child 0 is the road and child 1
			// the scenery.
			GameObject block = Make ("Block" + i, road, new Vector3 (0, 0, -120 + 60 * i));
			Make ("Road" + i, block, block.transform.position, typeof(MeshRenderer));
			Make ("Residential", block, block.transform.position, typeof(MeshRenderer));
		}
		// Each terrain kind becomes an array of one prefab, and terrains[0] to [4] go to the five
		// fields below in the same order.
		GameObject[][] terrains = new[] { "Residential", "Forest", "CorporateArea", "Urban", "Bridge" }.Select (t => new[] { Engine.Prefab (Make (t, null, Vector3.zero, typeof(MeshRenderer))) }).ToArray ();
		var blocks = road.GetComponent<MoveRoadBlockHolder> ();
		blocks._speed = 20;
		blocks._residential = terrains [0];
		blocks._forest = terrains [1];
		blocks._corporateArea = terrains [2];
		blocks._urban = terrains [3];
		blocks._bridge = terrains [4];

		// Cars and other spawned objects hang under separate holders, the cars moving at speed 10
		// and the rest at 20.
		GameObject cars = Make ("CarSpawnHolder", null, Vector3.zero, typeof(MoveZAxis));
		cars.GetComponent<MoveZAxis> ().speed = 10;
		GameObject things = Make ("ObjectSpawnHolder", null, Vector3.zero, typeof(MoveZAxis));
		things.GetComponent<MoveZAxis> ().speed = 20;
		var spawner = Make ("SpawnManager", null, Vector3.zero, typeof(SpawnManager)).GetComponent<SpawnManager> ();
		// The tags name each prefab kind. Box sizes are: car 2 by 1.5 by 4, coin and magnet 1 by 1
		// by 1, obstacle 2 by 1 by 1.
		spawner.carPrefabs = new[] { Prefab ("Car", "CarPrefab", 2, 1.5f, 4, typeof(CarAI), typeof(MeshRenderer)) };
		spawner.coinPrefab = Prefab ("Coin", "CoinPrefab", 1, 1, 1, typeof(CoinHandler), typeof(rotaterScript), typeof(MeshRenderer));
		spawner.coinPrefab.GetComponent<CoinHandler> ()._speed = 100;
		spawner.magnetPrefab = Prefab ("Magnet", "MagnetPrefab", 1, 1, 1, typeof(MeshRenderer));
		spawner._obstacle = Prefab ("Obstacle", "ObstaclePrefab", 2, 1, 1, typeof(MeshRenderer));
		// Gives one spawn point per lane, at the lane's x and z 100, named Spawn plus the lane
		// name, such as SpawnLane0.
		spawner._SpawnPositionHolder = lanes.Select (l => Make ("Spawn" + l.name, null, new Vector3 (l.position.x, 0, 100))).ToArray ();
		spawner._carSpawnObjectHolder = cars;
		spawner._objectsSpawnObjectHolder = things;
		spawner.lanes = lanes;
		spawner._player = bike;
		// A 30 by 10 by 4 trigger at z -110, 20 units behind the bike's z of -90.
		Box (Make ("ExitVolume", null, new Vector3 (0, 0, -110), typeof(onExitDestroyObjects)), 30, 10, 4);
		Make ("Effect", null, Vector3.zero, typeof(DestroyAfterSetTime));

		var audio = Make ("AudioManager", null, Vector3.zero, typeof(AudioManager)).GetComponent<AudioManager> ();
		// Each sound is an AudioSource on its own child of the AudioManager object.
		Func<string, AudioSource> sound = n => Make (n, audio.gameObject, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource> ();
		audio._crashSound = sound ("CrashSound");
		audio._coinSound = sound ("CoinSound");
		audio._magnetSound = sound ("MagnetSound");
		audio._dotSound = sound ("DotSound");
		Make ("InternetCheck", null, Vector3.zero, typeof(InternetCheck));
		GameObject reticle = Make ("GazeReticle", null, Vector3.zero);
		// The reticle and its fill Image carry the tags cd and ir.
		reticle.tag = "cd";
		Make ("GazeFill", reticle, Vector3.zero, typeof(Image)).tag = "ir";

		var gpm = Make ("GamePlaymanager", null, Vector3.zero, typeof(GamePlaymanager)).GetComponent<GamePlaymanager> ();
		GameObject ui = Make ("UICanvas", null, Vector3.zero);
		gpm._countdownText = Make ("CountdownText", ui, Vector3.zero, typeof(Text)).GetComponent<Text> ();
		// PointsCanvas starts inactive, which also keeps the score panel and board under it
		// inactive in the hierarchy.
		gpm._PointsCanvas = Off (Make ("PointsCanvas", ui, Vector3.zero));
		gpm._scorepanel = Make ("ScorePanel", gpm._PointsCanvas, Vector3.zero);
		gpm._scoreBoard = Make ("ScoreBoard", gpm._scorepanel, Vector3.zero, typeof(Text));
		gpm._coinPointsCanvas = Off (Make ("CoinPointsCanvas", ui, Vector3.zero));
		gpm._coinBoard = Make ("CoinBoard", gpm._coinPointsCanvas, Vector3.zero, typeof(Text));
		gpm._magnetSlider = Off (Make ("MagnetSlider", ui, Vector3.zero, typeof(Slider))).GetComponent<Slider> ();
		gpm._reticleParent = Make ("ReticleParent", null, Vector3.zero);
		gpm._backPanel = Make ("BackPanel", null, Vector3.zero);
		gpm._playretryCanvas = Off (Make ("PlayRetryCanvas", null, Vector3.zero));
		// The play button's click calls the manager's PlayBtn, and the button sits under the
		// inactive PlayRetryCanvas.
		gpm._playButton = Button ("PlayButton", gpm._playretryCanvas, gpm.PlayBtn);
		gpm._playText = Make ("PlayText", gpm._playretryCanvas, Vector3.zero, typeof(Text));
		gpm._trafficRidertext = Make ("TrafficRiderText", gpm._playretryCanvas, Vector3.zero, typeof(Text));
		GameObject retry = Off (Make ("RetryCanvas", null, Vector3.zero));
		GameObject card = Make ("Scorecard", retry, Vector3.zero);
		// Makes seven inactive Text rows under Scorecard, then appends the Scorecard itself,
		// giving eight entries with the card last.
		gpm._scoreacardInfo = new[] { "DistanceLabel", "DistanceValue", "CoinsLabel", "CoinsValue", "TotalLabel", "TotalLine", "TotalValue" }.Select (e => Off (Make (e, card, Vector3.zero, typeof(Text)))).Append (card).ToArray ();
		gpm._retryButton = Off (Button ("RetryButton", retry, gpm.RestartGame));
		gpm._retrytext = Off (Make ("RetryText", retry, Vector3.zero, typeof(Text)));
		gpm._audioManager = audio;
		gpm._carSpawnHolder = cars;
		gpm._ObjectSpawnHolder = things;
		gpm._magnetInBike = magnetInBike;

		var detector = bike.GetComponent<CollisionDetector> ();
		detector._GVRReticlePointer = Off (Make ("GvrReticlePointer", null, Vector3.zero));
		detector._retryCanvas = retry;
		detector._gameplayManager = gpm;
		detector._audiomanager = audio;
		detector._UICanvas = ui;
	}

	/// <summary>
	/// The button object carries RectTransform, ButtonClickHandler and Button, and assigning
	/// onClick replaces any earlier handler.
	/// </summary>
	static GameObject Button (string name, GameObject parent, Action onClick)
	{
		GameObject go = Make (name, parent, Vector3.zero, typeof(RectTransform), typeof(ButtonClickHandler), typeof(Button));
		go.GetComponent<Button> ().onClick = onClick;
		return go;
	}

	/// <summary>An ad cube under its settings holder, with blank faces that stay hidden until shown.</summary>
	static GameObject Cube (string name, Vector3 position, CubeSettings.CubeMode mode, bool demo)
	{
		// The holder carries CubeSettings and the cube is its child. That is how the cube's
		// scripts reach the settings through GetComponentInParent, and how CubeSettings reaches
		// the event system through GetComponentInChildren.
		GameObject holder = Make (name + "Holder", null, position, typeof(CubeSettings));
		// Setting mode and demo after Make is in time, because Awake runs only once the whole
		// scene is built.
		holder.GetComponent<CubeSettings> ().cubeMode = mode;
		holder.GetComponent<CubeSettings> ().isDemo = demo;
		GameObject cube = Make (name, holder, position, typeof(AdvrEventSystem), typeof(CubeManager), typeof(AdManager), typeof(AdViewDetection),
			                    typeof(GazeButton), typeof(RotateAd), typeof(Animator), typeof(NotificationManager));
		var manager = cube.GetComponent<CubeManager> ();
		// Each face is a renderer child named after the cube plus Front, Side or Top, all at the
		// cube's position.
		Func<string, Renderer> face = n => Make (name + n, cube, position, typeof(MeshRenderer)).GetComponent<Renderer> ();
		manager.front = face ("Front");
		manager.side = face ("Side");
		manager.top = face ("Top");
		// The faces start hidden, and CubeManager.SetCubeVisible turns all three on.
		manager.front.enabled = manager.side.enabled = manager.top.enabled = false;
		// Blank 256 by 256 textures with names, so show prints "texture DefaultFront" and the like
		// once LoadDefaultCube applies them.
		manager.defaultFront = new Texture2D (256, 256) { name = "DefaultFront" };
		manager.defaultSide = new Texture2D (256, 256) { name = "DefaultSide" };
		manager.defaultTop = new Texture2D (256, 256) { name = "DefaultTop" };
		// The gaze loading bar starts inactive, and GazeButton fills it only while it is active.
		cube.GetComponent<GazeButton> ().loadingBar = Off (Make (name + "Bar", cube, position, typeof(Image))).GetComponent<Image> ();
		cube.GetComponent<Animator> ().AddClip ("hideTrigger", 1, "OnAdFailed");
		cube.GetComponent<Animator> ().AddClip ("notificationTrigger", 3, "Exit");
		// Notifications from this cube name the product of its own AdManager.
		cube.GetComponent<NotificationManager> ().adManager = cube.GetComponent<AdManager> ();
		// What an analytics listener would hear of the cube, printed.
		var events = cube.GetComponent<AdvrEventSystem> ();
		// Each event prints as [event], the cube name, the event and its value; a null value adds
		// nothing, so a loaded ad prints "[event] AdCube ad loaded " with a trailing space.
		Action<string, object> report = (e, v) => Console.WriteLine ("[event] " + name + " " + e + " " + v);
		events.OnAdLoaded += () => report ("ad loaded", null);
		events.OnAdFailed += () => report ("ad failed", null);
		events.OnPanoAdLoaded += url => report ("pano ad loaded", url);
		events.OnCubeGazeEnter += t => report ("gaze started", t);
		events.OnCubeGazeExit += t => report ("gaze ended", t);
		events.OnGazeClick += () => report ("gaze click", null);
		events.OnVideoStart += () => report ("video started", null);
		events.OnVideoEnded += t => report ("video ended", t);
		events.OnRewardFinished += () => report ("reward finished", null);
		// The screen child holds the video player that VideoCubeMode finds with
		// GetComponentInChildren; 5000 ms of playing takes 250 frames of 0.02 s.
		var video = Make (name + "Screen", cube, position, typeof(GvrVideoPlayerTexture)).GetComponent<GvrVideoPlayerTexture> ();
		video.videoURL = "videos/demo.mp4";
		video.totalDuration = 5000;
		// Returns the holder, not the cube, so callers reach the cube as child 0 or with
		// GetComponentInChildren.
		return holder;
	}

	static void AdCubeDemo ()
	{
		MainCamera (Vector3.zero);
		Make ("PlayBadge", null, new Vector3 (0, 2, 4), typeof(MeshRenderer)).GetComponent<Renderer> ().enabled = false;
		// Three cubes stand 4 units ahead: a video cube in the middle, a demo notification cube at
		// x -3 and a demo video cube at x 3.
		Cube ("AdCube", new Vector3 (0, 0, 4), CubeSettings.CubeMode.Video, false);
		Cube ("DemoCube", new Vector3 (-3, 0, 4), CubeSettings.CubeMode.Notification, true);
		// Child 0 of the holder is the cube itself, its only child, so AutoStartRewarded sits
		// beside the cube's scripts.
		Cube ("VideoCube", new Vector3 (3, 0, 4), CubeSettings.CubeMode.Video, true).transform.GetChild (0).gameObject.AddComponent<AutoStartRewarded> ();
		GameObject rewardDemo = Make ("RewardDemo", null, new Vector3 (0, -2, 2), typeof(RewardDemoScript));
		var reward = rewardDemo.GetComponent<RewardDemoScript> ();
		reward.menu = Make ("RewardMenu", rewardDemo, new Vector3 (0, -2, 2), typeof(MeshRenderer));
		// The reward cube, its holder and every child are marked as a prefab, so none of its
		// scripts receive messages in this scene.
		reward.rewardAd = Engine.Prefab (Cube ("RewardCube", Vector3.zero, CubeSettings.CubeMode.Video, false));
		Make ("SpawnCubes", null, Vector3.zero, typeof(SpawnCubes)).GetComponent<SpawnCubes> ().cube = Engine.Prefab (Make ("SpaceCube", null, Vector3.zero, typeof(MeshRenderer)));
	}

	static void InterstitialDemo ()
	{
		MainCamera (Vector3.zero);
		// This scene holds only a camera and one object carrying InterstitialVideoTest.
		Make ("InterstitialButton", null, new Vector3 (0, 0, 3), typeof(InterstitialVideoTest));
	}

	static void Interstitial ()
	{
		MainCamera (Vector3.zero);
		// The product cube is a demo notification cube two units below the button.
		GameObject product = Cube ("ProductCube", new Vector3 (0, -2, 4), CubeSettings.CubeMode.Notification, true);
		GameObject button = Make ("Button360", null, new Vector3 (0, 0, 3), typeof(MeshRenderer), typeof(GazeButton), typeof(NotificationManager), typeof(InterstitialConfig), typeof(ButtonConfig360));
		var config = button.GetComponent<ButtonConfig360> ();
		config.config = button.GetComponent<InterstitialConfig> ();
		config.buttonTriggeredTexture = new Texture2D (512, 256) { name = "Triggered360" };
		config.notificationManager = button.GetComponent<NotificationManager> ();
		// The button's notifications name the product of the cube's AdManager, found on the cube
		// under the holder.
		config.notificationManager.adManager = product.GetComponentInChildren<AdManager> ();
		// ButtonConfig360 keeps the bar as an object and GazeButton keeps it as an Image, but both
		// point at this same child.
		config.loadingBar = Make ("Button360Bar", button, new Vector3 (0, 0, 3), typeof(Image));
		button.GetComponent<GazeButton> ().loadingBar = config.loadingBar.GetComponent<Image> ();
		// A separate panel plays the pano video; 30000 ms of playing is 1500 frames.
		GameObject panel = Make ("VideoPanel", null, new Vector3 (0, 0, 5), typeof(GvrVideoPlayerTexture), typeof(PlayVideo));
		panel.GetComponent<PlayVideo> ().otherTopPanel = Make ("TopPanel", null, new Vector3 (0, 2, 5), typeof(MeshRenderer));
		panel.GetComponent<GvrVideoPlayerTexture> ().videoURL = "videos/pano.mp4";
		panel.GetComponent<GvrVideoPlayerTexture> ().totalDuration = 30000;
	}
}
