/*
 * Spins the object about its local z axis at _speed degrees per second.
 */
using UnityEngine;

public class rotaterScript : MonoBehaviour {

	public float _speed = 100f;
	void Start () {
	
	}
	

	void Update () {
		this.gameObject.transform.Rotate (new Vector3 (0, 0, 1) * Time.deltaTime * _speed);
	}
}
