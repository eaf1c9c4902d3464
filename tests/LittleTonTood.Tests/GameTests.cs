/*
 * Drives the game through Player's typed commands and checks states, score, tokens, pools and
 * logged sounds. Each test rebuilds the scene through BuildScene, because objects, time, input and
 * the console are static shared state, which is also why the tests run one at a time. Log routes
 * the console to a buffer, where the stub writes its sound and scene-load requests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Starts play: the first-round intro, start, a tap that hides the tutorial, then one second of
	/// play.
	/// </summary>
	static readonly string[] round = { "state IntroOnStart", "state Start", "tap", "wait 1" };
	/// <summary>
	/// 1280 px in 0.5 s is 1280 / 1920 / 0.5, about 1.33 screen heights a second, and the tests use
	/// it as a swipe that lands the tile.
	/// </summary>
	const string landingSwipe = "swipe 1280 0.5";

	static GameSceneScript Play(params string[] commands)
	{
		foreach (string command in commands)
		{
			Player.Run(command);
		}
		return GameSceneScript.instance;
	}

	static GameSceneScript StartRound()
	{
		Player.BuildScene();
		return Play(round);
	}

	/// <summary>
	/// Single also asserts that exactly one tile awaits a flip, and throws otherwise.
	/// </summary>
	static TileScript AwaitingTile() => GameObject.FindObjectsOfType<TileScript>().Single(tile => tile.state == TileScript.EState.AwaitingFlip);

	static StringWriter Log()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		return log;
	}

	[Fact]
	public void SetupAsksForTheConfigSceneOnlyWithoutConfigAndStacksTheBaseTile()
	{
		StringWriter log = Log();
		GameSceneScript game = Player.BuildScene();
		Assert.DoesNotContain("ConfigScene", log.ToString());
		// The base tile is a 1-unit box centred at the origin, so its top is at 0.5.
		Assert.Equal(0.5f, game.GetStackBounds().max.y);

		GameObject.Destroy(ConfigCommonScript.instance.gameObject);
		Play("state Setup");
		Assert.Contains("LoadSceneAsync ConfigScene", log.ToString());
	}

	[Fact]
	public void TheTutorialHoldsOnlyTheFirstRoundUntilATap()
	{
		GameSceneScript game = Player.BuildScene();
		Play("state IntroOnStart", "state Start", "wait 1");
		Assert.True(GameControllerScript.instance.IsTutorialDisplayed());
		Assert.Equal(GameSceneScript.EState.Start, game.GetState());

		Play("tap", "wait 1");
		Assert.Equal(GameSceneScript.EState.Normal, game.GetState());

		Play("state Intro", "state Start", "wait 1");
		Assert.False(GameControllerScript.instance.IsTutorialDisplayed());
		Assert.Equal(GameSceneScript.EState.Normal, game.GetState());
	}

	[Fact]
	public void ASwipeUpFlipsTheTileOntoTheStackAndScores()
	{
		StringWriter log = Log();
		GameSceneScript game = StartRound();
		TileScript tile = AwaitingTile();
		Assert.Equal("Normal(Clone)", tile.gameObject.name);
		Assert.Equal(5.5f, tile.transform.position.x, 2);

		// A downward swipe and a 20 px one, which is under the 50 px minimum, must both leave the
		// tile waiting.
		Play("swipe -1280 0.5", "swipe 20 0.5", "wait 3");
		Assert.Equal(TileScript.EState.AwaitingFlip, tile.state);
		Assert.DoesNotContain("PlayOneShot Flip", log.ToString());

		Play(landingSwipe, "wait 3");
		Assert.Same(tile, game.GetHighestTile(true));
		// One 1-unit tile on the base top at 0.5 reaches 1.5.
		Assert.Equal(1.5f, tile.HighestPosition().y, 2);
		Assert.Equal(1, game.Score());
		Assert.Contains("PlayOneShot Flip", log.ToString());
		Assert.Equal(-5.5f, AwaitingTile().transform.position.z, 2);
	}

	[Fact]
	public void TheThirdPointAwardsAToken()
	{
		GameSceneScript game = StartRound();
		Play(landingSwipe, "wait 3", landingSwipe, "wait 3");
		Assert.Equal(0, GameControllerScript.instance.tokens);

		Play(landingSwipe, "wait 3");
		Assert.Equal(3, game.Score());
		Assert.Equal(1, GameControllerScript.instance.tokens);
	}

	[Fact]
	public void AFallSetGameOverOrAnEmptyPoolEndTheRoundAndIntroStartsAfresh()
	{
		GameSceneScript game = Player.BuildScene();
		float cameraStart = game.gameCamera.transform.position.y;
		Play(round);
		// 100 px over 1 s is about 0.05 screen heights a second, far below the landing swipe, and
		// this swipe ends the round.
		Play(landingSwipe, "wait 3", "swipe 100 1", "wait 3");
		Assert.Equal(GameSceneScript.EState.End, game.GetState());
		Assert.Equal(0.1f, Time.timeScale);

		Play("state Intro");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(0.5f, game.GetStackBounds().max.y);
		Assert.Equal(cameraStart + 3.0f, game.gameCamera.transform.position.y);

		Play("state Start", "wait 1");
		game.SetGameOver();
		Play("wait 0.1");
		Assert.Equal(GameSceneScript.EState.End, game.GetState());

		Play("state Intro");
		// Taking every object without growing leaves the first pool with none free for the next
		// round.
		for (int i = 0; i < game.tilePools[0].size; i++)
		{
			game.tilePools[0].GetFreeObject(false);
		}
		Play("state Start", "wait 1");
		Assert.Equal(GameSceneScript.EState.End, game.GetState());
	}

	[Fact]
	public void TheShopPicksThePoolOfItsItemAndNormalOtherwise()
	{
		Player.BuildScene();
		Play("shop shopitem3");
		Play(round);
		Assert.Equal("Choc(Clone)", AwaitingTile().gameObject.name);

		Play("shop shopitem99", landingSwipe, "wait 3");
		Assert.Equal("Normal(Clone)", AwaitingTile().gameObject.name);

		Play("shop shopitem8", "shop", landingSwipe, "wait 3");
		Assert.Equal("Normal(Clone)", AwaitingTile().gameObject.name);
	}

	[Fact]
	public void DifficultyRisesWithGameTimeAndStopsAtOne()
	{
		GameSceneScript game = StartRound();
		Play("wait 29.5");
		// InRange leaves room for float drift in the frame-by-frame time.
		Assert.InRange(game.Difficulty(), 0.49f, 0.51f);

		Play("wait 60");
		Assert.Equal(1.0f, game.Difficulty());
	}
}
