/*
 * Records this demo scene as the return target, then loads the interstitial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InterstitialVideoTest : MonoBehaviour {


	public void LoadVideoAd () {

		InterstitialAdData.ReturnScene = "InterstitialDemoScene";
		SceneManager.LoadScene ("InterstitialScene");



	}
}
