/*
 * Moves one stacking tile through the states Fixed, AwaitingFlip, Moving and Settled. A spawned
 * tile slides in from five times its spawn position. It is thrown on an upward swipe while the
 * game is in Normal, aimed at the top of the highest settled tile above the base tile, and then
 * reports the flip to GameSceneScript. A moving tile settles after a timer once it sleeps or is
 * above y 0, and it goes back to Moving whenever that test fails. Awake caches the Rigidbody and
 * BoxCollider before its first SetState, which uses the Rigidbody.
 */
using UnityEngine;

public class TileScript : MonoBehaviour
{
	public enum EState
	{
		Invalid,
		Fixed,
		AwaitingFlip,
		Moving,
		Settled,
	}

	public EState state { get; private set; }

	SwipeDetectionScript swipeDetection;

	float time;

	Vector3 destPoint;
	Vector3 startPoint;
	float lerpT;

	public Rigidbody rBody { get; private set; }
	public BoxCollider boxCollider { get; private set; }

	float flipTime = 1.0f;
	float swipeSpeedSensitivity = 0.6f;
	float swipeScale = 0.75f;
	float maxSettleTime = 0.5f;
	float maxFreezeTime = 1.5f;

	/// <summary>
	/// Each unit of height adds 0.03 s of flight. A 4-unit climb gives 1.0 + 0.12 = 1.12 s.
	/// </summary>
	float throwTimeMultiplier = 0.03f;

	protected void Awake()
	{
		rBody = GetComponent<Rigidbody>();
		boxCollider = GetComponent<BoxCollider>();

		SetState( EState.Fixed );
	}

    protected void Start()
    {
		swipeDetection = GameSceneScript.instance.GetComponent<SwipeDetectionScript>();
    }

    void Update()
    {
        UpdateState();
	}

	public void SetState(EState newState)
    {
		switch (newState)
        {
			case EState.Fixed:
				rBody.isKinematic = true;
				break;

			case EState.AwaitingFlip:
				{
					destPoint = transform.position;
					// The position is scaled from the world origin, so a tile placed at (5.5,0,0)
					// starts at (27.5,0,0).
					startPoint = destPoint * 5.0f;
					transform.position = startPoint;
					lerpT = 0;
					rBody.isKinematic = true;
				}
				break;

			case EState.Moving:
				// The tile waits 1.5 s before its first settle test.
				time = flipTime + maxSettleTime;
				rBody.isKinematic = false;
				break;

			case EState.Settled:
				time = maxFreezeTime;
				rBody.isKinematic = false;
				break;
		}

		state = newState;
    }
   
	private void UpdateState()
    {
		switch (state)
        {
			case EState.AwaitingFlip:
				{
					if (lerpT < 1)
					{
						// Advances 2 per second, so the slide lasts 0.5 s, with smoothstep easing.
						lerpT = Mathf.Clamp(lerpT + Time.deltaTime*2, 0.0f, 1.0f);
						transform.position = Vector3.Lerp(startPoint, destPoint, Mathf.SmoothStep(0.0f, 1.0f, lerpT));
					}

					if (GameSceneScript.instance.GetState() == GameSceneScript.EState.Normal)
					{
						if (swipeDetection.lastSwipeDirection == SwipeDetectionScript.ESwipe.Vector)
						{
							if (swipeDetection.lastSwipeVector.y > 0.0f)
							{
								// Snaps to the rest position so the throw starts there even if the
								// slide had not finished.
								transform.position = destPoint;
								SetState(EState.Moving);
								// SetState(Moving) runs first so the body is non-kinematic before
								// its velocity is set.
								CalculateFlipVelocity();

								GameSceneScript.instance.TileFlipped(this);
							}
						}
					}
				}
				break;

			case EState.Moving:
				{
					time -= Time.deltaTime;
					if (time <= 0.0f)
					{
						if (TestSettling())
						{
							SetState(EState.Settled);
						}
					}
				}
				break;

			case EState.Settled:
				{
					time -= Time.deltaTime;
					// Because TestSettling fails outside Normal, every settled tile returns to
					// Moving once the game leaves Normal.
					if (!TestSettling())
					{
						SetState(EState.Moving);
					}
				}
				break;
		}
    }

	private void CalculateFlipVelocity()
    {
		// This works out to 0.6 + 0.4 × speed × 0.75. A swipe speed of 2 gives 1.2.
		float multiplier = Mathf.Lerp(swipeDetection.lastSwipeSpeed * swipeScale, 1.0f, swipeSpeedSensitivity);
		if (Debug.isDebugBuild && Input.GetKey(KeyCode.P))
        {
			multiplier = 1.1f;
		}

		TileScript highestTile = GameSceneScript.instance.GetHighestTile(true);
		Vector3 highestPosition = highestTile.HighestPosition();
		// Aims at the base tile's column, at the height of the top of the highest settled tile.
		highestPosition.x = GameSceneScript.instance.baseTile.transform.position.x;
		highestPosition.z = GameSceneScript.instance.baseTile.transform.position.z;
		Vector3 lowestPosition = LowestPosition();
		rBody.velocity = MathsExtentionScript.GetVelocityForProjectileConstantTime(lowestPosition, highestPosition, flipTime + throwTimeMultiplier * (highestPosition.y - lowestPosition.y), Physics.gravity);
		rBody.velocity *= multiplier;

		// The tile spins about z when its travel is mostly along x, otherwise about x, turning
		// half a revolution over flipTime.
		if (Mathf.Abs(rBody.velocity.x) > Mathf.Abs(rBody.velocity.z))
		{
			rBody.angularVelocity = new Vector3(0.0f, 0.0f, Mathf.PI / flipTime);
		}
		else
        {
			rBody.angularVelocity = new Vector3(Mathf.PI / flipTime, 0.0f, 0.0f);
		}
    }

	private bool TestSettling()
    {
		if (GameSceneScript.instance.GetState() != GameSceneScript.EState.Normal)
		{
			return false;
		}

		// A tile counts as settled if it is sleeping or above y 0. An awake tile at or below 0
		// does not count.
		if (rBody.IsSleeping())
        {
			return true;
        }
		else if (transform.position.y > 0.0f)
        {
			return true;
        }

		return false;
    }

	public bool IsSettled()
    {
		return state == EState.Fixed || state == EState.Settled;
    }

	public bool IsFlipping()
    {
		return state == EState.Moving;
    }

	public void Reset()
    {
		SetState(EState.Fixed);
    }

	public Vector3 HighestPosition()
    {
		// Uses the world-space collider extents, so the result is the collider's height above the
		// transform.
		return transform.position + new Vector3(0.0f, boxCollider.bounds.extents.y, 0.0f);
    }

	public Vector3 LowestPosition()
    {
		return transform.position + new Vector3(0.0f, -boxCollider.bounds.extents.y, 0.0f);
	}
}
