/*
 * Spins the coin around its up axis every frame, and while GamePlaymanager._hasMagnet is set and
 * the player is within 10 units, moves it toward the player's magnet child at 80 units per second.
 */
using UnityEngine;

public class CoinHandler : MonoBehaviour {

	public int _speed;
	Transform player;
	Transform magnet;
	// Use this for initialization
	void Start () {
	
	}

	void Awake(){
		// Both lookups are by name in Awake, so Update depends on them.
		player = GameObject.Find ("biker_1").transform;   
		magnet = player.FindChild ("Magnet_inBike");
	}
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up*Time.deltaTime*_speed);

		// Range is measured to the player, but the coin moves toward the magnet.
		if (GamePlaymanager._hasMagnet && Vector3.Distance(transform.position, player.position)<=10f) {
			transform.position = Vector3.MoveTowards(transform.position, magnet.position, 80f*Time.deltaTime);
		}
	}
}
