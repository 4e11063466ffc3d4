/*
 * Central event hub for one ad cube: components raise notifications through its Notify methods,
 * and other code subscribes to the matching public events. Each Notify method invokes its event
 * only when it has subscribers, so raising one with no listeners does nothing instead of throwing.
 */
using UnityEngine;

public class AdvrEventSystem : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public delegate void RewardAction();
    public delegate void AdLoadedAction();
    public delegate void PanoAdLoadedAction(string URL);
    public delegate void AdLoadFailedAction();
    public delegate void SkipAction(long firstSkipTime);
    public delegate void GazeEnterAction(long firstGazeTime);
    public delegate void GazeExitAction(long gazeTime);
    public delegate void VideoAction();
    public delegate void GazeClickAction();
    public delegate void VideoAutoCloseAction();
    public delegate void InstallAction(long currentPosition, long firstInstallTime);
    public delegate void VideoEndedAction(long watchTime);

    /// <summary>
    /// Events are multicast and run in subscription order on the caller's stack; a handler that
    /// throws stops the ones after it.
    /// </summary>
    public event RewardAction OnRewardFinished;
    public event AdLoadedAction OnAdLoaded;
    /// <summary>
    /// Receives a panoramic ad's video URL; the ad manager raises this instead of setting up
    /// textures.
    /// </summary>
    public event PanoAdLoadedAction OnPanoAdLoaded;
    public event AdLoadFailedAction OnAdFailed;
    public event SkipAction OnSkipClicked;
    /// <summary>
    /// Receives the milliseconds from the cube's Start to the first gaze, or -1 for later gazes.
    /// </summary>
    public event GazeEnterAction OnCubeGazeEnter;
    /// <summary>
    /// Receives how many milliseconds a single gaze lasted.
    /// </summary>
    public event GazeExitAction OnCubeGazeExit;
    public event VideoAction OnVideoStart;
    public event GazeClickAction OnGazeClick;
    public event VideoAutoCloseAction OnVideoAutoClose;
    public event InstallAction OnInstall;
    public event VideoEndedAction OnVideoEnded;

    public void NotifyAdLoaded()
    {
        // The null check covers the no-subscriber case; every Notify method follows this pattern.
        if (OnAdLoaded != null)
        {
            OnAdLoaded();
        }
    }

    public void NotifyPanoAdLoaded(string URL)
    {
        if (OnPanoAdLoaded != null)
        {
            OnPanoAdLoaded(URL);
        }
    }

    public void NotifyVideoAutoClose()
    {
        if (OnVideoAutoClose != null)
        {
            OnVideoAutoClose();
        }
    }

    public void NotifyGazeClick()
    {
        if (OnGazeClick != null)
        {
            OnGazeClick();
        }
    }

    public void NotifyRewardCompleted()
    {
        if (OnRewardFinished != null)
        {
            OnRewardFinished();
        }
    }

    public void NotifyGazeStarted(long firstGazeTime)
    {
        if (OnCubeGazeEnter != null)
        {
            OnCubeGazeEnter(firstGazeTime);
        }
    }

    public void NotifyVideoStarted()
    {
        if (OnVideoStart != null)
        {
            OnVideoStart();
        }
    }

    public void NotifyGazeExit(long gazeTime)
    {
        if (OnCubeGazeExit != null)
        {
            OnCubeGazeExit(gazeTime);
        }
    }

    public void NotifySkipClicked(long firstSkipTime)
    {
        if (OnSkipClicked != null)
        {
            OnSkipClicked(firstSkipTime);
        }
    }

    /// <summary>
    /// Arguments are passed through unchanged, and the caller sets their units.
    /// </summary>
    public void NotifyInstallClick(long currentPosition, long firstInstallTime){
        if(OnInstall != null){
            OnInstall(currentPosition, firstInstallTime);
        }
    }

    public void NotifyVideoEnded(long watchTime){
        if(OnVideoEnded != null){
            OnVideoEnded(watchTime);
        }
    }

    public void NotifyAdLoadFailed()
    {
        if (OnAdFailed != null)
        {
            OnAdFailed();
        }
    }

}
