using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gaze button: gazing fills the loading bar over fillTime seconds, and a full bar clicks once
/// until the bar is reset.
/// </summary>
public class GazeButton : MonoBehaviour, IGvrGazeResponder {

	public delegate void GazeAction ();

	public event GazeAction OnGazeFinished;

	public Image loadingBar;
	public float fillTime = 2f;
	GazeAction clickCallback;
	bool isFilling;

	public void SetClickCallback (GazeAction callback) {
		clickCallback = callback;
	}

	void Update () {
		if (!isFilling)
			return;
		loadingBar.fillAmount += Time.deltaTime / fillTime;
		if (loadingBar.fillAmount == 1)
			Finish ();
	}

	void Finish () {
		isFilling = false;
		loadingBar.fillAmount = 1;
		if (clickCallback != null)
			clickCallback ();
		if (OnGazeFinished != null)
			OnGazeFinished ();
	}

	public void OnGazeEnter () {
		// The bar fills only while it is shown, and not again once full.
		if (loadingBar.gameObject.activeSelf && loadingBar.fillAmount < 1)
			isFilling = true;
	}

	public void OnGazeExit () {
		isFilling = false;
	}

	public void OnGazeTrigger () {
		Finish ();
	}

	public void SetLoadingBar (bool state) {
		loadingBar.gameObject.SetActive (state);
		isFilling = isFilling && state;
	}

	public void ResetLoadingBar () {
		loadingBar.fillAmount = 0;
	}
}
