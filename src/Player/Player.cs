// The start: builds the game scene in code, as the scene file would, and runs it by typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// A fixed step of one sixtieth of a second; waits and swipes are rounded to whole frames of
	/// it.
	/// </summary>
	public const float frameTime = 1.0f / 60.0f;

	public static GameSceneScript BuildScene()
	{
		// Destroys every object of an earlier build and resets the time scale, so each call starts
		// a fresh game.
		Host.Restart();
		List<GameObject> scene = new List<GameObject>();

		// Objects start inactive, so adding components runs no Awake; only active ones join the
		// list that is switched on at the end.
		GameObject Make(string name, bool active = true)
		{
			GameObject obj = new GameObject(name);
			obj.SetActive(false);
			if (active)
			{
				scene.Add(obj);
			}
			return obj;
		}

		GameObject Tile(string name, bool active)
		{
			GameObject tile = Make(name, active);
			tile.AddComponent<Rigidbody>();
			tile.AddComponent<BoxCollider>();
			tile.AddComponent<TileScript>();
			return tile;
		}

		Make("ConfigCommon").AddComponent<ConfigCommonScript>();
		Make("GameController").AddComponent<GameControllerScript>().tutorialImage = Make("Tutorial", false).AddComponent<Image>();
		GameObject sfx = Make("SFXController");
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<SFXControllerScript>();
		GameObject camera = Make("Camera");
		camera.transform.position = new Vector3(0.0f, 5.0f, -10.0f);
		Tile("Base", true);

		GameObject gameObj = Make("GameScene");
		gameObj.AddComponent<SwipeDetectionScript>();
		GameSceneScript game = gameObj.AddComponent<GameSceneScript>();
		game.gameCamera = camera.AddComponent<CameraScript>();
		game.tutorialSprite = new Sprite();
		game.flipSound = new AudioClip { name = "Flip" };
		game.gameOverSound = new AudioClip { name = "GameOver" };
		game.deathHeight = -5.0f;
		// One pool per ETile value, each cloning an inactive tile named after its kind, as in
		// Normal(Clone); size is set before the pool wakes, so its Awake makes 30 clones.
		game.tilePools = Enum.GetValues<GameSceneScript.ETile>().Select(kind =>
		{
			ObjectPoolScript pool = Make(kind + "Pool").AddComponent<ObjectPoolScript>();
			pool.prefab = Tile(kind.ToString(), false);
			pool.size = 30;
			return pool;
		}).ToArray();

		// Awake now runs in creation order, after all the fields above are set, and the frame that
		// follows sends Start and a first Update.
		scene.ForEach(obj => obj.SetActive(true));
		Host.Frame(frameTime);
		return game;
	}

	public static void Wait(float seconds)
	{
		// 1 s gives 60 frames and 0.1 s gives 6; game time grows by each frame times the time
		// scale.
		for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
		{
			Host.Frame(frameTime);
		}
	}

	/// <summary>
	/// Presses at the origin for one frame, then rises in equal steps and releases on the last one:
	/// swipe 1280 0.5 is 30 steps of about 42.7 px, 0.5 s from press to release at time scale 1.
	/// </summary>
	public static void Swipe(float pixels, float seconds)
	{
		// At least one step, so a tap is a press and then a release on the next frame at the same
		// spot.
		int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
		Input.mousePosition = Vector3.zero;
		Input.mouseHeld = true;
		Host.Frame(frameTime);
		for (int i = 1; i <= frames; i++)
		{
			Input.mousePosition = new Vector3(0.0f, pixels * i / frames, 0.0f);
			Input.mouseHeld = i < frames;
			Host.Frame(frameTime);
		}
	}

	public static string Run(string line)
	{
		GameSceneScript game = GameSceneScript.instance;
		// Unknown or empty commands return a message without stepping time; a missing or
		// non-numeric argument throws.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture, so 0.5 parses the same under any locale.
		float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault())
		{
			case "state":
				if (!Enum.TryParse(words[1], out GameSceneScript.EState state))
				{
					return "unknown state " + words[1];
				}
				game.SetState(state);
				break;

			case "tap":
				Swipe(0.0f, 0.0f);
				break;

			case "swipe":
				Swipe(Number(1), Number(2));
				break;

			case "shop":
				game.ShopItemActive(words.ElementAtOrDefault(1));
				break;

			case "wait":
				Wait(Number(1));
				break;

			default:
				return "unknown command " + line;
		}

		TileScript top = game.GetHighestTile(true);
		return FormattableString.Invariant($"state={game.GetState()} score={game.Score()} tokens={GameControllerScript.instance.tokens} time={game.GetGameTime():0.00} difficulty={game.Difficulty():0.00} top={top.gameObject.name} height={top.HighestPosition().y:0.00}");
	}

	public static void Main()
	{
		BuildScene();
		for (string line = Console.ReadLine(); line != null && line != "quit"; line = Console.ReadLine())
		{
			Console.WriteLine(Run(line));
		}
	}
}
