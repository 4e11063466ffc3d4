/*
 * Leaves the interstitial by loading the scene stored in InterstitialAdData.ReturnScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InterstitialConfig : MonoBehaviour {

	public void ExitInterstitial () {
		SceneManager.LoadScene (InterstitialAdData.ReturnScene);
	}
}
