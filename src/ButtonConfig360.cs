/*
 * Ends a 360 interstitial once its gaze button fills: it notifies, shows the triggered texture,
 * then exits four seconds later.
 */
using UnityEngine;

public class ButtonConfig360 : MonoBehaviour {

    public InterstitialConfig config;
    public Texture buttonTriggeredTexture;
    public NotificationManager notificationManager;
    public GameObject loadingBar;
	void Start () {

        GetComponent<GazeButton>().OnGazeFinished += On360ButtonPressed;
	}

    void On360ButtonPressed()
    {
        loadingBar.SetActive(false);
        notificationManager.Notify();
        GetComponent<Renderer>().material.mainTexture = buttonTriggeredTexture;
        // Width follows the texture's aspect; 512 by 256 gives a ratio of 2, so a height of 0.5
        // makes the width 1.
        float ratio = buttonTriggeredTexture.width * 1.0f / (buttonTriggeredTexture.height * 1.0f);
        Vector3 newScale = transform.localScale;
        newScale.x = newScale.y * ratio;
        transform.localScale = newScale;
        // Invoked by name, so renaming PostButtonPressed breaks it.
        Invoke("PostButtonPressed", 4f);
    }

    void PostButtonPressed()
    {
        config.ExitInterstitial();
    }
}
