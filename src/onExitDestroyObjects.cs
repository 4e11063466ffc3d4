/*
 * Destroys spawned cars, coins, magnets, obstacles and ramps that enter this trigger, first
 * stopping any iTween animation on a car.
 */
using UnityEngine;

public class onExitDestroyObjects : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("CarPrefab") || other.CompareTag ("CoinPrefab") || other.CompareTag ("MagnetPrefab") || other.CompareTag ("ObstaclePrefab") || other.CompareTag ("RampPrefab")) {
			if(other.CompareTag ("CarPrefab"))
			{
				iTween.Stop(other.gameObject);
			}
			Destroy (other.gameObject);
		}
	}
}
