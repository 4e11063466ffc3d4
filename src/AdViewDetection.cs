/*
 * Tracks how the user looks at the ad cube and starts its cube mode. Awake collects sibling
 * components. Start turns the parent toward the camera, starts a stopwatch that times the first
 * look, and wires mode entry either to a gaze click or, for reward cubes, directly to the
 * ad-loaded event. Gaze enter and exit report timings through the event system and pause or resume
 * the cube's rotation.
 */
using UnityEngine;
using System.Diagnostics;
using GoogleMobileAds.Api;

public class AdViewDetection : MonoBehaviour, IGvrGazeResponder {

    private CubeSettings cubeSettings;
    private CubeManager cubeManager;
    AdvrEventSystem eventSystem;

    private bool isGazingAt = false;
    private bool isAdLoaded = false;
    Stopwatch cubeGazeStopWatch;
    Stopwatch cubeFirstViewStopWatch;
    Quaternion originalRotation;
	// Use this for initialization
	void Start () {
        cubeGazeStopWatch = new Stopwatch();
        cubeFirstViewStopWatch = new Stopwatch();
        cubeFirstViewStopWatch.Start();

        FaceUser();
        if (!cubeSettings.isReward)
        {
            GetComponent<GazeButton>().SetClickCallback(HandleGazeClick);
        }
        else
        {
            // Reward cubes enter their mode as soon as the ad loads, with no gaze needed.
            eventSystem.OnAdLoaded += HandleGazeClick;
        }

        if (cubeSettings.googleAnalytics == null)
        {
            UnityEngine.Debug.Log("VR Ads: Analytics not configured correctly.");
        }

        eventSystem.OnAdLoaded += delegate ()
        {
            isAdLoaded = true;
        };
    }
	
    void Awake()
    {
        cubeSettings = GetComponentInParent<CubeSettings>();
        cubeManager = GetComponent<CubeManager>();
        UnityEngine.Debug.Log("Starting VR Ads SDK v5.5b");
        eventSystem = GetComponent<AdvrEventSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (cubeManager.cubeMode == null)
            return;
        // On every frame that an idle, loaded, non-reward cube is being looked at, rotation stays
        // stopped and the loading bar stays shown.
        if (!cubeManager.cubeMode.IsActive() && !cubeSettings.isReward && isAdLoaded && isGazingAt)
        {
            ResetRotation();
        }
    }

    private void HandleGazeClick()
    {
        if (cubeManager.cubeMode.IsActive())
            return;
        cubeManager.cubeMode.Enter();
        eventSystem.NotifyGazeClick();
    }

    private void ResetRotation()
    {
        GetComponent<GazeButton>().OnGazeEnter(); //Reset progress bar
        GetComponent<RotateAd>().stopRotation();
        GetComponent<GazeButton>().SetLoadingBar(true);
    }
    public void FaceUser()
    {
        //Resetting main transform
        transform.parent.LookAt(Camera.main.transform.position);
        // LookAt aims the parent's forward axis at the camera, the 180 degree turn points it away,
        // and the child's local rotation is cleared.
        transform.parent.Rotate(Vector3.up, 180);
        transform.localRotation = Quaternion.identity;
    }

    public void OnGazeEnter()
    {
        isGazingAt = true;
        // The first-view stopwatch runs from Start until the first gaze, so only the first entry
        // reports elapsed milliseconds; later entries report -1.
        bool firstView = cubeFirstViewStopWatch.IsRunning;
        if (firstView)
        {
            cubeFirstViewStopWatch.Stop();
            eventSystem.NotifyGazeStarted(cubeFirstViewStopWatch.ElapsedMilliseconds);
            cubeFirstViewStopWatch.Reset();
        }
        if (!cubeManager.cubeMode.IsActive() && isAdLoaded)
        {
            if (!firstView)
                GetComponent<AdvrEventSystem>().NotifyGazeStarted(-1);
            cubeGazeStopWatch.Start();
        }
        if (cubeManager.cubeMode == null)
        {
            UnityEngine.Debug.Log("VR Ads: Configuration error. Please check your Native Ad Unit ID.");
        }
    }

    public void OnGazeExit()
    {
        isGazingAt = false;
        if (cubeManager.cubeMode.IsActive())
            return;

        GetComponent<GazeButton>().ResetLoadingBar();
        GetComponent<GazeButton>().OnGazeExit();

        // Reports how many milliseconds this gaze lasted, counted from the enter that started the
        // stopwatch, then resets it for the next gaze.
        cubeGazeStopWatch.Stop();
        eventSystem.NotifyGazeExit(cubeGazeStopWatch.ElapsedMilliseconds);
        cubeGazeStopWatch.Reset();

        GetComponent<RotateAd>().startRotation();
        GetComponent<GazeButton>().SetLoadingBar(false);
    }

    public void OnGazeTrigger()
    {
        if (cubeManager.cubeMode.IsActive() || cubeSettings.isReward)
            return;

        GetComponent<GazeButton>().OnGazeTrigger();
    }
}
