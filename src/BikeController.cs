/*
 * Moves the player bike on a four-lane road in two ways: arrow keys step it one lane at a time
 * with an iTween value tween on x, and device tilt slides it sideways continuously. Input is read
 * only while MoveRoadBlockHolder._allowMovement is set. A lane step clears a per-direction flag
 * that its coroutine restores 0.8 seconds later. _tweenTime is static, reset to 2.5 by Start, and
 * shortened by MoveRoadBlockHolder as the road speeds up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class BikeController : BaseController
{

	/// <summary>
	/// Lane index from 0 (leftmost) to 3; Start puts the bike in lane 2, and each arrow-key step
	/// changes it by one.
	/// </summary>
	public int _currentLane;
	public Transform[] lanes = new Transform[4];
	private Vector3 _tempVector = new Vector3(0, 0, 0);
	private Vector3 _tempPosition = new Vector3(0, 0, 0);
	private int _tempi = 0;

	public float _turnSensitivity = 1f;
	private Vector3 _turnVector = new Vector3(0, 0, 0);

	public static float _tweenTime = 0;
	#region only unity

	public float testVariable;

	void Start ()
	{		
		_tweenTime = 2.5f;
		_currentLane = 2;
		transform.position = lanes [_currentLane].position;
		_isLeftPossible = _isRightPossible = true;
		_tempVector = new Vector3 (2, 0, 0);
		_tempi = 0;
		_turnVector = new Vector3 (0, 0, 0);
	}

	void FixedUpdate ()
	{
		
		if (!MoveRoadBlockHolder._allowMovement)
			return;
		
		// GetKey is true on every physics step the key is held. The flag checked in turnLeft and
		// turnRight stops this from moving more than one lane per 0.8 seconds.
		if (Input.GetKey (KeyCode.LeftArrow))
		{
			turnLeft ();
		}
		if (Input.GetKey (KeyCode.RightArrow))
		{
			turnRight ();
		}
		if (Input.GetKeyDown (KeyCode.UpArrow))
		{
			MoveFast ();
		}
		if (Input.GetKeyDown (KeyCode.DownArrow))
		{
			MoveSlow ();
		}
		if (Input.GetKeyUp (KeyCode.LeftArrow))
		{
			MoveStraight ();
		}
		if (Input.GetKeyUp (KeyCode.RightArrow))
		{
			MoveStraight ();
		}
		if (Input.GetKeyUp (KeyCode.UpArrow))
		{
			MoveNormal ();
		}
		if (Input.GetKeyUp (KeyCode.DownArrow))
		{
			MoveNormal ();
		}


		// Tilt bands by size: below 0.1 ends the step, 0.1 to 0.2 uses a quarter of xSpeed, 0.2 to
		// 0.8 uses half, and 0.8 or more uses all of it, each multiplied by the tilt. For example,
		// xSpeed 8 and tilt -0.5 give 4 * -0.5 = -2 for turnPlayerLeft.
		float tilt = Input.acceleration.x;

		if(tilt>-0.1f && tilt<0.1f){
				return;
		}
		else if(tilt<-0.1f && tilt>-0.2f){
			this.turnPlayerLeft ((xSpeed/4)*tilt);	
		}else if(tilt<=-0.2f && tilt>-0.8f){
			this.turnPlayerLeft ((xSpeed/2)*tilt);	
		}else if(tilt<=-0.8f){
			this.turnPlayerLeft (xSpeed*tilt);	
		}else if(tilt>0.1f && tilt<0.2f){
			this.turnPlayerRight ((xSpeed/4)*tilt);	
		}else if(tilt>=0.2 && tilt<0.8f){
			this.turnPlayerRight ((xSpeed/2)*tilt);	
		}else if(tilt>=0.8f){
			this.turnPlayerRight (xSpeed*tilt);	
		}


	}

	void turnPlayerLeft(float turn){
		// Tilt drift is bounded at x = -6 here and +6 in turnPlayerRight. The check runs before
		// the move, so it judges the position from the last step.
		if (transform.position.x < -6)
			return;
		
		_turnVector.x = turn * _turnSensitivity;
		this.transform.Translate (_turnVector);
		// The signed turn is kept in speed.x, which ChangeBikeRotation reads to choose the lean
		// direction.
		speed.x = turn;
	}

	void turnPlayerRight(float turn){
		if (transform.position.x > 6)
			return;

		_turnVector.x = turn * _turnSensitivity;
		this.transform.Translate (_turnVector);
		speed.x = turn;
	}

	void ChangeBikeRotation ()
	{
		// Positive speed.x leans toward -maxAngle about z, negative speed.x leans toward
		// +maxAngle, and zero eases back upright. Each call covers only a fraction, rotationSpeed
		// * deltaTime, of the remaining rotation.
		if (speed.x > 0) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, -maxAngle), Time.deltaTime * rotationSpeed);
		} else if (speed.x < 0) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, maxAngle), Time.deltaTime * rotationSpeed);
		} else {

			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * rotationSpeed);
		}
	}

	void turnLeft ()
	{
		_tempi = 0;

		if (!_isLeftPossible || _currentLane == 0)
		{
			Debug.Log("Left NOT Called");
			return;
		}
		Debug.Log("Left Called");
		_isLeftPossible = false;
		_currentLane--;
		speed.x = 1;
		// _currentLane is already updated, so slideLeft tweens toward the new lane's x.
		StartCoroutine("slideLeft");
	}

	void turnRight ()
	{
		_tempi = 0;
		if (!_isRightPossible || _currentLane == 3)
			return;
		_isRightPossible = false;
		_currentLane++;
		speed.x = -1;
		StartCoroutine("slideRight");
	}

	void MoveFast ()
	{
	}

	void MoveSlow ()
	{
	}

	void MoveStraight ()
	{
	}
	void MoveNormal ()
	{
	}

	IEnumerator slideLeft ()
	{
		float _tmpPos = gameObject.transform.position.x;
		Debug.Log("SlideLeft");
		// ValueTo eases a number from the current x to the target lane's x over _tweenTime and
		// passes each value to updateFromValue.
		iTween.ValueTo (gameObject, iTween.Hash (
			"from", _tmpPos,
			"to", lanes [_currentLane].position.x,
			"onupdate", "updateFromValue",
			"time", _tweenTime,
			"easetype", iTween.EaseType.easeOutExpo
		));
		// The flag returns after a fixed 0.8 seconds, whatever the length of _tweenTime.
		yield return new WaitForSeconds (.8f);
		_isLeftPossible = true;
	}

	IEnumerator slideRight ()
	{
		float _tmpPos = gameObject.transform.position.x;
		Debug.Log("Slideright");
		iTween.ValueTo (gameObject, iTween.Hash (
			"from", _tmpPos,
			"to", lanes [_currentLane].position.x,
			"onupdate", "updateFromValue",
			"time", _tweenTime,
			"easetype", iTween.EaseType.easeOutExpo
		));
		yield return new WaitForSeconds (.8f);
		_isRightPossible = true;
	}

	public void updateFromValue (float newValue)
	{
		// Every tween update also sets y to 0 and z to -90.
		gameObject.transform.position = new Vector3 (newValue, 0, -90);
	}
	#endregion
}
