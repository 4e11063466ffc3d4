/*
 * Handles a traffic car's sideways lane changes with iTween and settles overlaps with other cars
 * through triggers. Touching another car sends this car back to _myLane. While the overlap lasts,
 * a movable car pushes the other car forward once per entry; otherwise the other car is destroyed.
 */
using UnityEngine;

public class CarAI : MonoBehaviour {

	public bool _isMoveable = false;
	bool _canForwardPlace = false;

	public Transform _myLane, _availableLane;


	// Update is called once per frame
	void Update () {

		bool _tempBool = Random.Range(0,50) == 3;
		if(_tempBool) _tempBool = false;
		
	}

	public void ChangeLane()
	{
		// Nothing happens unless both lanes are assigned. The move is along local x and takes one
		// second.
		if(_myLane!=null && _availableLane!=null)
		{
			Debug.LogError("changelane : "+gameObject.name+", available : "+_availableLane.position.x);
			iTween.MoveTo(gameObject, iTween.Hash("x", _availableLane.position.x, "islocal", true,"time", 1, "easetype", iTween.EaseType.linear));
        }
	}

	void returnToLane()
	{
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("x", _myLane.position.x, "islocal", true,"time", 0.5f, "easetype", iTween.EaseType.linear));		
	}
    
    void OnTriggerEnter(Collider other ){
        if(other.CompareTag("CarPrefab")){
            returnToLane();
        }
	 	 // Set on any trigger entry, not only cars, and cleared by the first forward push, so each
	 	 // entry allows at most one push.
	 	 _canForwardPlace = true;
    }
    
    void OnTriggerStay(Collider other ){
        if(other.CompareTag("CarPrefab")){
            iTween.Stop(gameObject);
            if(_canForwardPlace && _isMoveable)
            {
	 	        _canForwardPlace = false;
            	// Moves the other car 2 units further along z.
            	other.transform.position = other.transform.position + new Vector3(0f,0f,2f);
            }else{
			    Destroy(other.gameObject);
            }
        }
    }    
}
