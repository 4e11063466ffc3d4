using UnityEngine;

/// <summary>
/// A cube state that plays the ad's video on the cube and closes by itself when the video ends.
/// </summary>
public class VideoCubeMode : MonoBehaviour, ICubeMode {

	private bool isCubeVideoModeActive;
	GvrVideoPlayerTexture videoPlayer;

	CubeSettings cubeSettings;
	CubeManager cubeManager;
	AdvrEventSystem eventSystem;

	void Awake()
	{
		cubeSettings = GetComponentInParent<CubeSettings> ();
		cubeManager = GetComponent<CubeManager> ();
		eventSystem = GetComponent<AdvrEventSystem> ();
		videoPlayer = GetComponentInChildren<GvrVideoPlayerTexture> ();
	}

	void Update () {
		if (isCubeVideoModeActive && videoPlayer.CurrentPosition >= videoPlayer.totalDuration) {
			eventSystem.NotifyVideoEnded (videoPlayer.CurrentPosition);
			Exit ();
		}
	}

	public void InitAdData(string videoUrl)
	{
		videoPlayer.videoURL = videoUrl;
	}

	public void Enter()
	{
		// The manager tracks this as the current mode only in DEMO mode.
		if (cubeSettings.cubeMode == CubeSettings.CubeMode.DEMO)
			cubeManager.cubeMode = this;

		isCubeVideoModeActive = true;
		videoPlayer.CurrentPosition = 0;
		videoPlayer.Play ();

		GetComponent<RotateAd> ().stopRotation ();
		GetComponent<GazeButton>().SetLoadingBar(false);
		eventSystem.NotifyVideoStarted ();
	}

	public void Exit()
	{
		isCubeVideoModeActive = false;
		videoPlayer.Pause ();

		GetComponent<RotateAd> ().startRotation ();

		// In DEMO mode, leaving this mode hands control over to the notification mode.
		if (cubeSettings.cubeMode == CubeSettings.CubeMode.DEMO)
			cubeManager.cubeMode = GetComponent<NotificationCubeMode> ();

		if (cubeSettings.isReward) {
			eventSystem.NotifyRewardCompleted ();
			Destroy (gameObject);
		}
	}

	public bool IsActive()
	{
		return isCubeVideoModeActive;
	}
}
