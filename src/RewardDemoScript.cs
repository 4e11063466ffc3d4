/*
 * On a click, spawns a reward cube with the menu hidden, and turns its own child renderer green
 * when the reward finishes.
 */
using UnityEngine;

public class RewardDemoScript : MonoBehaviour {

	bool adActive;
	public GameObject rewardAd;
	public GameObject menu;
	GameObject cloneAd;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// adActive blocks further spawns until OnAdFinished clears it.
		if (Input.GetMouseButtonDown (0)  && !adActive ) {
			adActive = true;
			// This flag is set on the prefab itself, so the clone and every later instance are
			// also reward cubes.
			rewardAd.GetComponent<CubeSettings> ().isReward = true;

			cloneAd = Instantiate(rewardAd, new Vector3(0.0f,0.6f,1.627f), Quaternion.identity);
			cloneAd.GetComponent<CubeSettings> ().objectsToHide.Add (menu);


			cloneAd.GetComponentInChildren<AdvrEventSystem>().OnRewardFinished += OnAdFinished;

		}
	}

	void OnAdFinished()
	{

		adActive = false;
		GetComponentInChildren<Renderer> ().material.color = Color.green;

	}

}
