using UnityEngine;
using System.Collections;

public class DestroyAfterSetTime : MonoBehaviour {

	// Use this for initialization
	public float _destroyTime = 5f;
	void Start () {
		StartCoroutine ("destroyGameObject"); 
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator destroyGameObject (){
		// The object is destroyed _destroyTime plus 2 seconds after Start; with the default that
		// is 7 s.
		yield return new WaitForSeconds (_destroyTime);
		Destroy (gameObject, 2f);
	}
}
