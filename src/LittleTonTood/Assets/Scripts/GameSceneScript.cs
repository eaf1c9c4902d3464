/*
 * Runs one tile-stacking round as a singleton state machine. Start collects the tiles already in
 * the scene and enters Setup. Update then calls UpdateState every frame; in Normal it spawns a
 * pooled tile whenever every tracked tile has settled, raises the score from the settled count and
 * grants tokens. It ends the round when the lowest tile drops below deathHeight or a pool runs
 * out. Tiles call TileFlipped when they are thrown, which wakes the settled stack so that nothing
 * spawns until the stack rests again. End slows time to 0.1, and leaving End restores it to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameSceneScript : MonoBehaviour
{
	public enum EState
	{
		Invalid,
		Setup,
		IntroOnStart,
		Intro,
		Start,
		Normal,
		End,
	}

	/// <summary>
	/// tilePools is indexed by (int)currentTile, so this order must match the order of the pool
	/// array.
	/// </summary>
	public enum ETile
	{
		Normal,
		Bottle,
		Choc,
		Disco,
		Match,
		Present,
		Sandwich,
		Pizza,
	}

	public enum EShopItem
	{
		Item1 = 0,
		Item2 = 1,
		Item3 = 2,
		Item4 = 3,
		Item5 = 4,
		Item6 = 5,
		Item7 = 6,
		Item8 = 7,
	}

	public float deathHeight;
	/// <summary>
	/// Gap left beyond the stack's outer edge when a new tile is placed, before AwaitingFlip scales
	/// its position outward.
	/// </summary>
	public float flipTileDistance = 5.0f;

	[Header("Common")]
	public float timeBetweenEasyAndHard = 60.0f;
	/// <summary>
	/// Used as a modulus, so it must be non-zero. With 3, a token is granted when the score rises
	/// from 2, 5, 8 and so on.
	/// </summary>
	public int tokenEveryXScore = 3;

	[Header("Audio")]
	public AudioClip gameOverSound;
	public AudioClip flipSound;

	[Header("Pools")]
	public ObjectPoolScript[] tilePools;

	public Sprite tutorialSprite;

	public CameraScript gameCamera;

	List<TileScript> tiles = new List<TileScript>();

	/// <summary>
	/// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
	/// </summary>
	public static GameSceneScript instance { get; private set; }
	public TileScript baseTile { get; private set; }

	ETile currentTile = ETile.Normal;

	EState state = EState.Setup;

	float countdown = 0;
	int score;
	float time;
	bool gameOver;

	/// <summary>
	/// Limits the tutorial to the first entry into Start for this instance.
	/// </summary>
	bool firstPlay = true;

	protected void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	protected void Start()
	{
		SetState(EState.Setup);

		// Used as the x/z anchor for placing new tiles and for aiming throws.
		baseTile = FindObjectOfType<TileScript>();
		TileScript[] tilesInScene = FindObjectsOfType<TileScript>();

		foreach (TileScript tile in tilesInScene)
		{
			tiles.Add(tile);
		}
	}

	/// <summary>
	/// Returns Vector3.zero when the ray does not hit the plane.
	/// </summary>
	Vector3 GetPointOnPlaneFromRay(Plane plane, Ray ray)
	{
		float rayDistance;
		Vector3 point = Vector3.zero;
		if (plane.Raycast(ray, out rayDistance))
		{
			point = ray.GetPoint(rayDistance);
		}
		return point;
	}

	protected void Update()
	{
		UpdateState();
	}

	public void SetState(EState newState)
	{
		// Runs while state still holds the old value, so ExitState acts on the state being left.
		ExitState(newState);

		switch (newState)
		{
			case EState.Setup:
				// The config scene loads asynchronously, and Reset below still runs in this frame.
				if (ConfigCommonScript.instance == null)
				{
					// config must come first
					SceneManager.LoadSceneAsync("ConfigScene");
				}
				Reset();
				break;

			case EState.IntroOnStart:
			case EState.Intro:
            {
				Reset();

				// The 3-unit lift is applied on top of whatever position gameCamera.Reset left.
				gameCamera.transform.position += new Vector3(0.0f, 3.0f, 0.0f);

            }
				break;

			case EState.Start:
				score = 0;
				// Half a second of delay before Normal; UpdateState does not count it down while
				// the tutorial is shown.
				countdown = 0.5f;
                if (firstPlay && tutorialSprite != null)
                {
					firstPlay = false;
					GameControllerScript.instance.DisplayTutorial(tutorialSprite);
				}
				break;

			case EState.Normal:
				break;

			case EState.End:
				GameControllerScript.instance.SetTimeScale(0.1f);
				SFXControllerScript.instance.PlaySound(gameOverSound, 1.0f);
				break;
		}

		state = newState;
	}

	void UpdateState()
	{
		switch (state)
		{
			case EState.Setup:
				break;

			case EState.IntroOnStart:
			case EState.Intro:
				break;

			case EState.Start:
				{
                    if (!GameControllerScript.instance.IsTutorialDisplayed())
                    {
						countdown -= Time.deltaTime;

						if (countdown <= 0.0f)
						{
							SetState(EState.Normal);
						}
					}
				}
				break;

			case EState.Normal:
				{
					time += Time.deltaTime;
					HandleInput();

					CheckForGeneratingTile();

					// GetLowestTile reads tiles[0], so at least one tile must be tracked here.
					if (GetLowestTile().transform.position.y < deathHeight)
					{
						gameOver = true;
					}

					// The score is the settled count minus one and never goes down. For example,
					// with 4 settled tiles and a score of 2: 2 % 3 == 2 grants a token, and the
					// score becomes 3.
					if (score != Mathf.Max(NumberSettledTiles()  - 1, score))
					{
						if ((score % tokenEveryXScore) == (tokenEveryXScore - 1))
						{
							// The position is ignored by GenerateToken; only the text reaches
							// AwardTokens.
							instance.GenerateToken(Vector3.zero, string.Empty);
						}
						score = Mathf.Max(NumberSettledTiles() - 1, score);
					}

					// Checked after scoring, so the final settle still counts before End.
					if (gameOver)
					{
						SetState(EState.End);
					}
				}
				break;

			case EState.End:
				break;
		}

		UpdateCamera();
	}

	void ExitState(EState nextState)
	{
		switch (state)
		{
			case EState.IntroOnStart:
				break;

			case EState.Normal:
				break;

			case EState.End:
				GameControllerScript.instance.SetTimeScale( 1.0f );
				break;
		}
	}

	public void GenerateToken(Vector3 position, string text)
	{
		GameControllerScript.instance.AwardTokens(1, text);
	}

	void HandleInput()
	{

	}

	void CheckForGeneratingTile()
	{
		// One tile that is awaiting a flip or moving blocks spawning, so at most one new tile
		// waits at a time. An empty list counts as static.
		bool bStaticTiles = true;

		foreach (TileScript tile in tiles)
		{
			if (!tile.IsSettled())
			{
				bStaticTiles = false;
				break;
			}
		}

		if (bStaticTiles)
		{
			GenerateTile();
		}
	}

	bool nextCubeRight = true;
	void GenerateTile()
	{
		// A null result means the pool has no free object, which ends the round.
		GameObject tileObj = tilePools[(int)currentTile].GetFreeObject(false);

		if (!tileObj)
		{
			gameOver = true;
			return;
		}

		// Measured before the new tile is added and, by default, only over Settled and Fixed
		// tiles.
		Bounds fullBounds = GetStackBounds();

		TileScript tile = tileObj.GetComponent<TileScript>();
		tile.Reset();

		tiles.Add(tile);

		// Sides alternate between the +x edge and the -z edge. For example, with base x 0, stack
		// center x 0, extent 0.5 and distance 5, the tile goes to x 5.5 at y 0.
		if (nextCubeRight)
		{
			tile.transform.position = new Vector3(baseTile.transform.position.x, 0.0f, baseTile.transform.position.z) + new Vector3(fullBounds.center.x + fullBounds.extents.x + flipTileDistance, 0, 0);
			tile.transform.rotation = Quaternion.identity;
		}
		else
		{
			tile.transform.position = new Vector3(baseTile.transform.position.x, 0.0f, baseTile.transform.position.z) + new Vector3(0, 0, fullBounds.center.z - fullBounds.extents.z - flipTileDistance);
			tile.transform.rotation = Quaternion.AngleAxis(-90, Vector3.up);
		}

		tile.SetState( TileScript.EState.AwaitingFlip );
		nextCubeRight = !nextCubeRight;
	}

	/// <summary>
	/// A default Bounds is centered at the origin with zero size, so the result always contains the
	/// origin, even when no tile is included.
	/// </summary>
	public Bounds GetStackBounds(bool includeSettled = true, bool includeFixed = true, bool includeAwaitingFlip = false, bool includeFlipping = false)
	{
		Bounds returnBounds = new Bounds();

		foreach (TileScript tile in tiles)
		{
			bool bInclude = false;

			switch (tile.state)
			{
				case TileScript.EState.Settled:
					if (includeSettled)
					{
						bInclude = true;
					}
					break;

				case TileScript.EState.Fixed:
					if (includeFixed)
					{
						bInclude = true;
					}
					break;

				case TileScript.EState.AwaitingFlip:
					if (includeAwaitingFlip)
					{
						bInclude = true;
					}
					break;

				case TileScript.EState.Moving:
					if (includeFlipping)
					{
						bInclude = true;
					}
					break;
			}

			if (bInclude)
			{
				returnBounds.Encapsulate(tile.boxCollider.bounds);	
			}
		}
		return returnBounds;
	}

    void UpdateCamera()
    {
	}

	public void TileFlipped(TileScript tileFlipped)
    {
		// Fixed tiles are left alone; only settled ones are woken, so CheckForGeneratingTile waits
		// until they settle again.
		SFXControllerScript.instance.PlaySound(flipSound, 0.05f);

		foreach (TileScript tile in tiles)
		{
			if (tile.state == TileScript.EState.Settled)
			{
				tile.SetState(TileScript.EState.Moving);
			}
		}
	}

	/// <summary>
	/// Counts Fixed tiles too, because IsSettled accepts both Fixed and Settled.
	/// </summary>
	int NumberSettledTiles()
    {
		int count = 0;
		foreach (TileScript tile in tiles)
		{
			if (tile.IsSettled())
			{
				count += 1;
			}
		}

		return count;
	}

	public TileScript GetHighestTile(bool onlyStatic = false)
	{
		// Starts from tiles[0] whatever the filter is, and throws on an empty list.
		TileScript highest = tiles[0];
		foreach (TileScript tile in tiles)
		{
			if (!onlyStatic || tile.IsSettled())
			{
				if (tile.transform.position.y > highest.transform.position.y)
				{
					highest = tile;
				}
			}
		}
		return highest;
	}
	
	public TileScript GetLowestTile(bool onlyStatic = false)
	{
		TileScript lowest = tiles[0];
		foreach (TileScript tile in tiles)
		{
			if (!onlyStatic || tile.IsSettled())
			{
				if (tile.transform.position.y < lowest.transform.position.y)
				{
					lowest = tile;
				}
			}
		}
		return lowest;
	}

	public EState GetState()
	{
		return state;
	}

	void Reset()
	{
		time = 0.0f;
		gameOver = false;

		gameCamera.Reset();

		// The list is rebuilt from the TileScripts that FindObjectsOfType finds after the pools
		// are released. nextCubeRight is reset, so the first spawn goes on the +x side.
		foreach (ObjectPoolScript pool in tilePools)
		{
			pool.ReleaseAllObjects();
		}

		tiles.Clear();

		nextCubeRight = true;

		TileScript[] tilesInScene = FindObjectsOfType<TileScript>();

		foreach (TileScript tile in tilesInScene)
		{
			tiles.Add(tile);
		}
	}

	public void SetGameOver()
	{
		gameOver = true;
	}

	public int Score()
	{
		return score;
	}

	public float GetGameTime()
	{
		return time;
	}

	public void ShopItemActive(string itemID)
	{
		// Null, empty or unknown ids fall back to Normal. The choice applies from the next
		// GenerateTile.
		if (string.IsNullOrEmpty(itemID) || itemID.CompareTo("shopitem1") == 0)
		{
			currentTile = ETile.Normal;
		}
		else if (itemID.CompareTo("shopitem2") == 0)
        {
			currentTile = ETile.Bottle;
		}
		else if (itemID.CompareTo("shopitem3") == 0)
		{
			currentTile = ETile.Choc;
		}
		else if (itemID.CompareTo("shopitem4") == 0)
		{
			currentTile = ETile.Disco;
		}
		else if (itemID.CompareTo("shopitem5") == 0)
		{
			currentTile = ETile.Match;
		}
		else if (itemID.CompareTo("shopitem6") == 0)
		{
			currentTile = ETile.Present;
		}
		else if (itemID.CompareTo("shopitem7") == 0)
		{
			currentTile = ETile.Sandwich;
		}
		else if (itemID.CompareTo("shopitem8") == 0)
		{
			currentTile = ETile.Pizza;
		}
		else
        {
			currentTile = ETile.Normal;
		}
	}

	public bool IsGameOver()
	{
		// True only once the state is End, not as soon as the gameOver flag is set.
		return state == EState.End;
	}

	public float Difficulty()
    {
		// time only grows in Normal and is cleared by Reset. For example, with a setting of 60, 30
		// seconds gives 0.5.
		return Mathf.Clamp(time / timeBetweenEasyAndHard, 0.0f, 1.0f);
	}
}
