using UnityEngine;

/// <summary>
/// Movement state of a rider; SpawnManager reads it through GetComponent&lt;BaseController&gt;.
/// </summary>
public class BaseController : MonoBehaviour {

	public Vector3 speed;
	public float xSpeed;
	public float maxAngle;
	public float rotationSpeed;
	protected bool _isLeftPossible, _isRightPossible;
}
