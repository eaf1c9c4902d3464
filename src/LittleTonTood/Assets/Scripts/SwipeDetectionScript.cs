/*
 * Clears lastSwipeDirection every frame, so it reads Vector only on the frame the left button is
 * released more than minSwipeDistance pixels from where it was pressed. The vector and the speed,
 * in screen heights per second, persist until the next swipe: 1280 px in 0.5 s on a 1920 px screen
 * gives about 1.33.
 */
using UnityEngine;

public class SwipeDetectionScript : MonoBehaviour
{
	public enum ESwipe
	{
		None,
		Vector,
	}

	public float minSwipeDistance = 50.0f;

	public ESwipe lastSwipeDirection { get; private set; }
	public Vector2 lastSwipeVector { get; private set; }
	public float lastSwipeSpeed { get; private set; }

	Vector2 startPosition;
	float startTime;

	protected void Update()
	{
		lastSwipeDirection = ESwipe.None;

		if (Input.GetMouseButtonDown(0))
		{
			startPosition = Input.mousePosition;
			startTime = Time.time;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Vector2 swipe = (Vector2)Input.mousePosition - startPosition;

			if (swipe.magnitude > minSwipeDistance)
			{
				lastSwipeDirection = ESwipe.Vector;
				lastSwipeVector = swipe;
				lastSwipeSpeed = swipe.magnitude / Screen.height / (Time.time - startTime);
			}
		}
	}
}
