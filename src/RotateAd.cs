/*
 * Spins the object about its up axis. When stopped, it eases the object until its forward axis
 * points away from the main camera.
 */
using UnityEngine;

public class RotateAd : MonoBehaviour {

	float rotateSpeed = 6;
	float resetDamping = 0.05f;
	bool isRotating = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (isRotating) {
			transform.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
		} else {

			Vector3 forward = transform.position-Camera.main.transform.position;

			// Each frame, Slerp by 0.05 covers 5% of the remaining angle, so the turn slows near
			// the target and its speed depends on frame rate.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation(forward),resetDamping);

		}
	}

	public void stopRotation()
	{
		isRotating = false;

	} 

	public void startRotation()
	{
		isRotating = true;

	}
}
