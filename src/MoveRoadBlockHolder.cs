/*
 * Scrolls a holder of six road blocks toward the camera and reuses them. When the front block
 * passes z = -150, it is moved 60 units ahead of the back block and both indices advance around
 * the ring. Each reuse, and the countdown's first request, sets _changeLeadBlock so the next
 * FixedUpdate fetches the new front and back children and replaces the back block's scenery. Speed
 * rises each second while movement is on and is shared through static fields.
 */
using UnityEngine;

public class MoveRoadBlockHolder : MonoBehaviour
{
    /// <summary>
    /// The shared movement flag read by every mover and by the score. The countdown sets it, and a
    /// crash clears it.
    /// </summary>
    public static bool _allowMovement;
    public static bool _changeLeadBlock;

	public float _speed;
	public static float _currentZSpeed;

    Transform _FirstroadblockObject, _LastRoadblockObject;
    /// <summary>
    /// The % 6 and the value 5 tie these indices to six children, numbered 0 to 5.
    /// </summary>
    int i, _firstBlockIndex, _lastBlockIndex;
    Vector3 _tempVector3, _distanceVector;
    public int _typesOfTerrainCount = 5;

	public GameObject[] _residential;
	public GameObject[] _forest;
	public GameObject[] _corporateArea;
	public GameObject[] _urban;
	public GameObject[] _bridge;


	float _additionSpeed;
	GameObject _lastRoadblockGameObject,_oldGrassGameObject,_newGrassGameObject;
	int _countRemaining ;
	GameObject[] _currentTerrain;
	int _randTerrain;

    void Start()
    {
        _allowMovement = false;
        _firstBlockIndex = 0;
        _lastBlockIndex = 5;
		_distanceVector = new Vector3 (0, 0, 60);
		// The first speed raise comes after 5 seconds, then one follows every second.
		InvokeRepeating ("increaseSpeed", 5f, 1);
		_additionSpeed = 0.99f;
		_tempVector3 = new Vector3 (0, 0, -_speed);
		_countRemaining = -1;
    }

    void FixedUpdate()
    {
		if(_changeLeadBlock){
			_FirstroadblockObject = transform.GetChild (_firstBlockIndex);
			_LastRoadblockObject = transform.GetChild (_lastBlockIndex);
			_changeLeadBlock = false;
			shiftSideEnvironment ();
		}

        if (_allowMovement)
        {
            transform.Translate(_tempVector3 * Time.deltaTime);
            // The countdown sets _changeLeadBlock three seconds before it turns on movement, so
            // the block references are filled first.
            if (_FirstroadblockObject.transform.position.z < -150)
            {
				_FirstroadblockObject.transform.position = _LastRoadblockObject.transform.position + _distanceVector;
                // Trace: with front 0 and back 5, one reuse gives front 1 and back 0, so the block
                // just moved becomes the back one.
                _firstBlockIndex = (_firstBlockIndex + 1) % 6;
                _lastBlockIndex = _firstBlockIndex - 1;
                if (_lastBlockIndex == -1) _lastBlockIndex = 5;
                _changeLeadBlock = true;
            }
        }
    }

	void increaseSpeed(){
		// The speed is published before it is raised, so _currentZSpeed stays one tick behind
		// _speed.
		_currentZSpeed = _speed;
		if( _allowMovement)
		{
			// Adds 0.495 each second with no cap. The same 0.99 factor shortens the bike's lane
			// tween, for example from 2.5 to 2.475.
			_speed += _additionSpeed * .5f;
			BikeController._tweenTime = BikeController._tweenTime * _additionSpeed;
			_tempVector3.z = -_speed;
			_tempVector3.x = _tempVector3.y = 0;
		}
	}

	void shiftSideEnvironment(){
		_lastRoadblockGameObject = _LastRoadblockObject.gameObject;

		// Child 1 of a block is its scenery piece, replaced each time that block becomes the back
		// one.
		_oldGrassGameObject = _lastRoadblockGameObject.transform.GetChild (1).gameObject;

		if (_countRemaining <= 0) {
			_currentTerrain = selectTerrain ();


			// A bridge lasts one block and other terrains last 2 to 4, since the int Random.Range
			// excludes its upper bound.
			if (_randTerrain == 5) {  //.. bridge
				_countRemaining = 1;
				
			}else {
				_countRemaining = Random.Range (2, 5);
			}
		}

		Destroy(_oldGrassGameObject);

		// Spawned at the block's position and parented to it, so it scrolls with the road.
		_newGrassGameObject = Instantiate(_currentTerrain[Random.Range (0, _currentTerrain.Length )], _lastRoadblockGameObject.transform.position,Quaternion.identity);
		_countRemaining--;
		_newGrassGameObject.transform.SetParent(_lastRoadblockGameObject.transform);
		
	}

	GameObject[] selectTerrain(){
		// The upper bound is excluded, so with the default of 5 the range is 1 to 5, bridge included.
		_randTerrain = Random.Range (1, _typesOfTerrainCount + 1);
		Debug.Log (_randTerrain);
		switch (_randTerrain) {
		case 1:
			return _residential;
		case 2:
			return _forest;
		case 3:
			return _corporateArea;
		case 4:
			return _urban;
		case 5:
			return _bridge;
		default:
			return new GameObject[0];
		}
	}

}
