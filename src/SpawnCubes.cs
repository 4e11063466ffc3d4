using UnityEngine;

public class SpawnCubes : MonoBehaviour {

	public GameObject cube;
	// Use this for initialization
	void Start () {

		for (int i =0; i <200; i++) {

			// Places 200 cubes at random points on a sphere of radius 80 around the world origin.
			Vector3 position = Random.onUnitSphere * 80;
			Instantiate (cube,position, Quaternion.identity);
		}
	
	}

	// Update is called once per frame
	void Update () {
		
	}
}
