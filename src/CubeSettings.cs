using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings of one ad cube, on the cube's parent. Get() gives the ad unit and template that every
/// cube requests.
/// </summary>
public class CubeSettings : MonoBehaviour {

	public enum CubeMode { Video, Notification, DEMO }

	public class AdSettings {
		public string NativeAdUnitId = "vr-cube";
		public string TemplateId = "vr-cube-template";
	}

	static readonly AdSettings adSettings = new AdSettings ();

	public CubeMode cubeMode;
	public bool isDemo;
	public bool isReward;
	public GameObject googleAnalytics;
	public List<GameObject> objectsToHide = new List<GameObject> ();

	public static AdSettings Get () {
		return adSettings;
	}

	void Awake () {
		// Subscribed here, before anyone who spawned the cube, so the objects are back when they hear
		// the end.
		AdvrEventSystem eventSystem = GetComponentInChildren<AdvrEventSystem> ();
		eventSystem.OnRewardFinished += ShowObjects;
		eventSystem.OnAdFailed += ShowObjects;
	}

	void Start () {
		// Hidden while the cube's ad is on.
		foreach (GameObject o in objectsToHide)
			o.SetActive (false);
	}

	void ShowObjects () {
		foreach (GameObject o in objectsToHide)
			o.SetActive (true);
	}
}
