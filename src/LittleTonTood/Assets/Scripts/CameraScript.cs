/*
 * Records the object's position at Awake so Reset can put it back there.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
	Vector3 startPosition;

	protected void Awake()
	{
		startPosition = transform.position;
	}

	public void Reset()
	{
		transform.position = startPosition;
	}
}
