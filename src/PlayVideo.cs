/*
 * Starts and stops a video texture, hiding another top panel while the video plays.
 */
using UnityEngine;

public class PlayVideo : MonoBehaviour
{
	GvrVideoPlayerTexture playerControls;
	public GameObject otherTopPanel;
	public bool videoInitiated;


	void Awake()
	{
		// The player is fetched only on Android, and both methods use the same check, so other
		// platforms only toggle the panel.
		if (Application.platform == RuntimePlatform.Android)
			playerControls=GetComponent<GvrVideoPlayerTexture>();

	}


	void Start()
	{}

	void Update()
	{}

	public void StartVideo()
	{
		if (Application.platform == RuntimePlatform.Android)
			playerControls.Play();

		otherTopPanel.SetActive(false);


	}
	public void StopVideo()
	{
		if (Application.platform == RuntimePlatform.Android) {
			playerControls.Pause();
			// Rewinding here makes the next StartVideo play from the beginning.
			playerControls.CurrentPosition=0;
		}

		otherTopPanel.SetActive(true);
	}




}
