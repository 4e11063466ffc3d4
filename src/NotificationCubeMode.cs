/*
 * Cube mode that shows a notification. Enter shows the badge, stops the spin so the cube turns to
 * face the camera, fires the animator trigger, resets the loading bar and calls
 * NotificationManager. Exit reverses these steps and, in demo mode, hands control back to
 * VideoCubeMode. For a reward cube, Exit reports completion and then destroys the cube.
 */
using UnityEngine;

public class NotificationCubeMode : MonoBehaviour, ICubeMode {

	public GameObject notification;
	private bool isCubeNotifModeActive;

	CubeSettings cubeSettings;
	CubeManager cubeManager;
	AdvrEventSystem eventSystem;

	/// <summary>
	/// The trigger hash is computed once, so SetTrigger needs no string lookup on each call.
	/// </summary>
	int notificationHash = Animator.StringToHash ("notificationTrigger");

	void Awake()
	{

		cubeSettings = GetComponentInParent<CubeSettings> ();
		cubeManager = GetComponent<CubeManager> ();
		eventSystem = GetComponent<AdvrEventSystem> ();


	}

	void Start () {
		// This overwrites any badge assigned in the inspector, and Enter and Exit need it to be
		// found.
		notification =GameObject.Find("PlayBadge");
	}
	
	void Update () {
		
	}

	public void InitDemoMode()
	{
		
	}

	public void Enter()
	{
		if (cubeSettings.cubeMode == CubeSettings.CubeMode.DEMO)
			cubeManager.cubeMode = this;

		isCubeNotifModeActive = true;
		//switch on the texture on the cube
		notification.GetComponent<MeshRenderer>().enabled = true;

		GetComponent<RotateAd> ().stopRotation ();
		GetComponent<Animator>().SetTrigger (notificationHash);

		//Reseting the laoding bar
		GetComponent<GazeButton>().SetLoadingBar(false);


		GetComponent<NotificationManager> ().Notify ();
	}

	public void Exit()
	{
		isCubeNotifModeActive = false;
		//switch off the texture on the cube
		notification.GetComponent<MeshRenderer>().enabled = false;

		GetComponent<RotateAd> ().startRotation ();

		//Reseting the laoding bar
		GetComponent<GazeButton>().SetLoadingBar(false);

		if (cubeSettings.cubeMode == CubeSettings.CubeMode.DEMO)
			cubeManager.cubeMode = GetComponent<VideoCubeMode> ();

		if (cubeSettings.isReward) {
			eventSystem.NotifyRewardCompleted ();
			Destroy (gameObject);
		}
	}


	public bool IsActive()
	{
		return isCubeNotifModeActive;
	}
}
