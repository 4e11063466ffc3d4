/*
 * Moves an object toward negative z while MoveRoadBlockHolder._allowMovement is set, at its own
 * speed. The speed rises each second after the first 5 and stops rising once it reaches 35. Each
 * raise adds half of a factor that starts at 0.99 and shrinks by 1% per raise, so steps begin at
 * 0.495 and taper off.
 */
using UnityEngine;

public class MoveZAxis : MonoBehaviour
{
	public float speed;
    
    Vector3 _tempVector;
	float _additionSpeed;
	public bool _allowMove;

    void Start()
    {
        _tempVector = new Vector3(0, 0, 0);
		InvokeRepeating ("increaseSpeed", 5f, 1);
		_additionSpeed = 0.99f;
		_tempVector.z = -speed;
    }

    void FixedUpdate()
    {
	 	_allowMove = MoveRoadBlockHolder._allowMovement;
        if (_allowMove)
        {
			transform.Translate(_tempVector  * Time.deltaTime);
        }
    }

	void increaseSpeed(){
		if( MoveRoadBlockHolder._allowMovement && speed < 35)
		{
			speed += _additionSpeed * .5f;
			_additionSpeed = _additionSpeed * .99f;
			_tempVector.z = -speed;
		}
	}
}
