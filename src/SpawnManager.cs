/*
 * Spawns cars, coins, magnets and obstacles on a road with lanes. Start places three rows of cars
 * plus random obstacles. Once MoveRoadBlockHolder allows movement, Update starts a single
 * coroutine that waits a shrinking interval and calls AddTrafficObjects until movement stops. Cars
 * are parented under the car holder and other objects under the objects holder, with positions
 * taken from _SpawnPositionHolder and indexed by the inherited lanes array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : GamePlaymanager {

	//OBSTACLE PREFABS
	public GameObject[] carPrefabs;
	public float trafficCarsDelay = 250f;
	
	//ANCHOR OBJECTS
	public GameObject [] _SpawnPositionHolder;
	public GameObject _carSpawnObjectHolder;

	//SPAWNS
	public GameObject _objectsSpawnObjectHolder;
	public GameObject coinPrefab;
	public GameObject magnetPrefab;
	public GameObject _obstacle;
	public GameObject _ramp;

	//SPAWN_PARAMETERS
	bool hasMagnet;
	Vector3 _tempCoinVector;
	float _decreaseFactor;
	float _spawnTime;



	Vector3 _deltaVector;
	Vector3 _deltaEuler;
	Vector3 _initialDeltaVector;
	bool _firstRun;

	void Awake()
	{
		_firstRun = true;
	}



	void Start () {
		hasMagnet = false;									
		_tempCoinVector = new Vector3(0f, 0f, 2f);
		_decreaseFactor = 0.008f;							
		_spawnTime = 2.5f;
		

		_deltaVector = new Vector3(0f, 1.2f, 10f);
		_deltaEuler = new Vector3(0f, 180f, 0f);
		_initialDeltaVector = new Vector3(0f, 0f, 10f);
		initialCarSpawns ();
	}
	


	void Update () {
		// _firstRun never returns to true, so the coroutine starts only once and is not restarted
		// after movement stops.
		if (_firstRun == true && MoveRoadBlockHolder._allowMovement==true) {
			_firstRun = false;
			StartCoroutine("GenerateTrafficObjects");
		}		
	}

	IEnumerator GenerateTrafficObjects()
	{
		yield return new WaitForSeconds(1f);
		while (MoveRoadBlockHolder._allowMovement==true) {
			float sec = trafficCarsDelay / _player.GetComponent<BaseController>().speed.z;
			// The interval shrinks by 0.8% per wave above 1.25 s (2.5 becomes 2.48), by 0.4% above
			// 1 s and by 0.1% above 0.75 s, and stays fixed at 0.75 s or below.
			if(_spawnTime > 1.25f)
			{
				_spawnTime = _spawnTime - (_spawnTime * _decreaseFactor);
			}
			else if(_spawnTime > 1f)
			{
				_spawnTime = _spawnTime - (_spawnTime * _decreaseFactor * 0.5f);
			}
			else if(_spawnTime > 0.75f)
			{
				_spawnTime = _spawnTime - (_spawnTime * 0.001f);	
			}

			yield return new WaitForSeconds(_spawnTime);
			AddTrafficObjects();
		}
	}



	void AddTrafficObjects()
	{
		int laneCount = 0;
		bool spawnedObject_Coin = false;
		bool spawnedObject_ObstacleBlock =false;
		bool spawnedObject_Ramp = false;
		for (int count = 0; count < 3; count++) {
			for (int i=0; i<lanes.Length; i++) {
				bool rndBool = Random.Range (0, 2) == 1;
				// laneCount counts cars across all three passes, so one call spawns at most
				// lanes.Length cars; a lane that wins the roll after the cap falls through to the
				// coin and obstacle rolls.
				if (rndBool == true && laneCount < lanes.Length) {
					laneCount ++ ;
					Vector3 _initialDeltaVector_CarVariation = _deltaVector;
					_initialDeltaVector_CarVariation.y = 0f;
					// Lane i is pushed a further 10*i along z, staggering cars by lane, and each pass a
					// further 10 so that one lane's cars of two passes do not overlap; y is then
					// forced to 1.2.
					Vector3 _deltaVector_CarVariation = _deltaVector*i;
					_deltaVector_CarVariation.y = 1.2f;
					// For lane 1, pass 2, the code subtracts (0,1.2,10), (0,0,10) and (0,0,20), so
					// the car sits 40 back along z and 1.2 down.
					GameObject car = Instantiate (carPrefabs[Random.Range(0, carPrefabs.Length)], _SpawnPositionHolder[i].transform.position -_deltaVector_CarVariation -_initialDeltaVector_CarVariation -_initialDeltaVector * count, Quaternion.identity);
					car.GetComponent<CarAI>()._myLane = _SpawnPositionHolder[i].transform;
					// The last lane falls back to the previous anchor only when i - 1 is above
					// zero.
					if(i+1 < lanes.Length)
					{
						car.GetComponent<CarAI>()._availableLane = _SpawnPositionHolder[i+1].transform;
					}
					else if(i-1 >0)
					{
						car.GetComponent<CarAI>()._availableLane = _SpawnPositionHolder[i-1].transform;
					}
					car.transform.SetParent(_carSpawnObjectHolder.transform);
					car.transform.eulerAngles = _deltaEuler;
					// With gravity off and rotation, y and z frozen, physics can move a car only
					// along x.
					car.AddComponent<Rigidbody>();
					car.GetComponent<Rigidbody>().useGravity = false;
	 				car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
					car.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionY;
					car.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;

				}
				else if (spawnedObject_Coin == false) {
					// A 1-in-5 roll places 5 to 10 coins 2 units apart along z, at most once per
					// call.
					bool rndInstantiate_BoolCoin = Random.Range(0,5) == 3;
					if(rndInstantiate_BoolCoin == true)
					{
						spawnedObject_Coin =true;
						int coinCount = Random.Range(5, 11);
						for(int _c=0; _c <coinCount; _c ++)
						{
							GameObject coin = Instantiate (coinPrefab, _SpawnPositionHolder[i].transform.position + _tempCoinVector * _c, Quaternion.identity);
							coin.transform.SetParent(_objectsSpawnObjectHolder.transform);
						}
					}
					else if(hasMagnet == false)
					{					
						// A failed coin roll while no magnet exists uses up the coin slot for this
						// call and tries a 1-in-31 magnet roll instead.
						spawnedObject_Coin = true;
						bool rndInstantiate_BoolMagnet = Random.Range(0,31) == 15;
						if(rndInstantiate_BoolMagnet == true)
						{
							hasMagnet = true;
							GameObject magnet = Instantiate(magnetPrefab, _SpawnPositionHolder[i].transform.position, Quaternion.Euler(-90f,0f,0f));
							magnet.transform.SetParent(_objectsSpawnObjectHolder.transform);
						}
					}
				}else if(spawnedObject_ObstacleBlock == false){
					// At most one obstacle per call, placed at y 0.5 after a 1-in-2 roll.
					bool rndInstantiate_BoolObstacle = Random.Range(0,2) == 1;
					if(rndInstantiate_BoolObstacle == true)
					{
						spawnedObject_ObstacleBlock=true;
						Vector3 ObstacleInstantiatePosition = _SpawnPositionHolder[i].transform.position;
						ObstacleInstantiatePosition.y = 0.5f;
						GameObject obstacle = Instantiate(_obstacle, ObstacleInstantiatePosition, Quaternion.identity);
						obstacle.transform.SetParent(_objectsSpawnObjectHolder.transform);
					}

				}
			}
		}
	}


	void initialCarSpawns()
	{
		int laneCount = 0;
		
		// Rows 1 to 3 each allow up to lanes.Length - 2 cars; row 1 sits at (0,-1.2,-20) from each
		// anchor.
		for (int count = 1; count < 4; count++) 
		{
			laneCount = 0;

			for (int i=0; i<lanes.Length; i++) 
			{
				bool rndBool = Random.Range (0, 2) == 1;
				if (rndBool == true && laneCount < lanes.Length - 2) {
					laneCount ++ ;
					GameObject car = Instantiate (carPrefabs[Random.Range(0, carPrefabs.Length)], _SpawnPositionHolder[i].transform.position - _initialDeltaVector * count - _deltaVector, Quaternion.identity);
					car.transform.SetParent(_carSpawnObjectHolder.transform);
					car.transform.eulerAngles = _deltaEuler;
					car.AddComponent<Rigidbody>();
					car.GetComponent<Rigidbody>().useGravity = false;
					car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
					car.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionY;
					car.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
				}
			}
			bool rndObstacleBool = Random.Range(0,3) == 1;
			if(rndObstacleBool == true)
			{
				// The row number doubles as an anchor index, so _SpawnPositionHolder needs at
				// least four entries.
				Vector3 ObstacleInstantiatePosition = _SpawnPositionHolder[count].transform.position;
				ObstacleInstantiatePosition.y = 0.5f;
				GameObject obstacle = Instantiate(_obstacle, ObstacleInstantiatePosition, Quaternion.identity);
				obstacle.transform.SetParent(_objectsSpawnObjectHolder.transform);
			}
		}
	}
	

	
}
