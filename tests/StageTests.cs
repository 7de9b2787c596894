/*
 * Plays real stages through scene commands and checks removal, scoring, the match line, saving,
 * rewards, items, the interstitial and game over. Play resets the world, launches the game, sets
 * the coins and the stage, then loads the stage scene. The helpers tap tiles, read the match
 * line's pieces or every tile's sprite, and clear stage 1. Data is fetched on every access, so
 * values read after LoadGameDataFile come from the reloaded data.
 */
using System.Linq;
using Achievements;
using UnityEngine;
using Xunit;

public class StageTests
{
	static GameData Data { get { return Singleton<GameDataManager>.Instance.GetGameData(); } }
	static BoardManager Board { get { return GameObject.FindGameObjectWithTag("Board").GetComponent<BoardManager>(); } }
	static bool Has(string name) { return GameObject.Find(name) != null; }

	// Launches the game, then opens the stage with that many coins.
	static void Play(int stage, int coin = 0)
	{
		World.Fresh();
		World.Load("Loader");
		// Coins and the current stage are set only after the launch has run for 2 s, just before
		// the stage scene loads.
		Engine.RunFor(2);
		Data.Coin = coin;
		Singleton<StageDataManager>.Instance.CurrentStage = stage;
		World.Load("StageScene");
		World.Run("wait 0.1");
	}

	// Stage 1's pairs lie side by side: tapping each pair clears it, then the result opens.
	// Returns what the commands given right after the last pair printed.
	static string ClearStage1(params string[] rightAfter)
	{
		World.Run("wait 0.1");
		// Taps all 16 tiles row by row, so each pair of taps is (1,2), then (3,4), and so on.
		for (int row = 1; row <= 4; row++)
			for (int column = 1; column <= 4; column++)
				World.Run("call Tile_" + row + "_" + column + " OnClick");
		string log = World.Logged(rightAfter);
		Engine.RunFor(2);
		return log;
	}

	// Taps a pair and returns the match line's pieces, from the first tile to the second.
	static Transform[] Line(string first, string second)
	{
		World.Run("call " + first + " OnClick", "call " + second + " OnClick");
		// The pieces are read right after the second tap and before the 0.2 s wait.
		Transform[] pieces = GameObject.Find("MatchPath").transform.Cast<Transform>().ToArray();
		World.Run("wait 0.2");
		return pieces;
	}

	static string Names(Transform[] pieces)
	{
		// Strips the "(Clone)" suffix Unity adds to instantiated objects, leaving the prefab
		// names.
		return string.Join(",", pieces.Select(p => p.name.Replace("(Clone)", "")));
	}

	static string Tiles()
	{
		// Name plus sprite for every tile, so a shuffle or a removal changes the string.
		return string.Join(",", Engine.Objects.Where(o => o.name.StartsWith("Tile_")).Select(o => o.name + o.GetComponent<UISprite>().spriteName));
	}

	[Fact]
	public void PairWithARouteIsRemovedAndScoredWhileAThreeTurnPairStays()
	{
		Play(2);
		// Tile_1_1 and Tile_4_3 would need three turns, so both stay; Tile_1_1 with Tile_1_5 is
		// joined, scoring PAIR_SCORE and one pair.
		World.Run("call Tile_1_1 OnClick", "call Tile_4_3 OnClick");
		Assert.True(Has("Tile_1_1") && Has("Tile_4_3"));
		World.Run("call Tile_1_1 OnClick", "call Tile_1_5 OnClick");
		Assert.False(Has("Tile_1_1") || Has("Tile_1_5"));
		Assert.Equal(RewardTables.PAIR_SCORE, Board.ScoreValue);
		Assert.Equal(1, Data.pairCount);
	}

	// x runs across the screen and z down it; PathManager's pieces name the sides they join.
	[Fact]
	public void TheMatchLineRunsAlongTheRouteWithPiecesFacingTheWayItGoes()
	{
		Play(1);
		// Neighbouring tiles give just two head pieces, each facing the other tile.
		Assert.Equal("PathRightHeadLine,PathLeftHeadLine", Names(Line("Tile_1_3", "Tile_1_4")));

		Play(2);
		Line("Tile_1_1", "Tile_1_5");
		Line("Tile_1_2", "Tile_1_6");
		Vector3 start = GameObject.Find("Tile_2_1").transform.position, end = GameObject.Find("Tile_2_6").transform.position;
		// With row 1 partly cleared, the line climbs two rows, runs across and comes down: ten
		// pieces, with rows 72 units apart in y and columns 60 apart in x, so line[2] sits at
		// start + (0, 144) and line[3] at start + (60, 144).
		Transform[] line = Line("Tile_2_1", "Tile_2_6");
		Assert.Equal("PathTopHeadLine,PathVLine,PathRightBottomLine,PathHLine,PathHLine,PathHLine,PathHLine,PathLeftBottomLine,PathVLine,PathTopHeadLine", Names(line));
		Assert.Equal(new[] { start, start + new Vector3(0f, 72f, 0f), start + new Vector3(0f, 144f, 0f), start + new Vector3(60f, 144f, 0f), end },
			new[] { line[0].position, line[1].position, line[2].position, line[3].position, line[9].position });
	}

	[Fact]
	public void ClearingSavesProgressAndThePickedBoxCreditsOnlyItsCoins()
	{
		Play(1);
		ClearStage1();
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		// Clearing stage 1 from 0 coins saves grade 3, opens stage 2, counts one cleared stage and
		// leaves 8 coins.
		Assert.Equal(new[] { 3, 2, 1, 8 }, new[] { Data.stageClearGrades[0], Data.OpenStage, Data.stageCount, Data.Coin });

		// Box 1 is picked first, so only RewardCoin1's amount is added to the 8; the second pick
		// adds nothing.
		World.Run("call RewardBox1 OnClick", "call RewardBox0 OnClick");
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		Assert.Equal(8 + int.Parse(GameObject.Find("RewardCoin1").GetComponent<UILabel>().text), Data.Coin);
	}

	[Fact]
	public void ItemsWithTooFewCoinsSpendNothingAndTimeStopsAtTheLimit()
	{
		Play(2, 5);
		string board = Tiles();
		// With 5 coins the shuffle prompt is declined and the bomb is refused, so the board, the
		// coins and bomb mode stay unchanged.
		World.Run("call StageSceneManager OnClickShuffle", "call MessageBox OnClickNo", "call StageSceneManager OnClickBomb", "key escape");
		Assert.Equal(board, Tiles());
		Assert.Equal(5, Data.Coin);
		Assert.False(Board.IsBombMode);

		Data.Coin = 40;
		Engine.RunFor(5);
		// Of 40 coins only 20 are spent across the two time-up taps, the button is gone
		// afterwards, and the time bar reads at least 0.99 full.
		World.Run("call StageSceneManager OnClickPause", "call StageSceneManager OnClickTimeup", "call StageSceneManager OnClickTimeup", "call PauseDialog OnClose");
		Assert.Equal(20, Data.Coin);
		Assert.False(Has("TimeupButton"));
		Assert.InRange(GameObject.Find("TimeProgressBar").GetComponent<UISprite>().fillAmount, 0.99f, 1f);
	}

	// Hint and shuffle find no tiles after the last pair; with the coins then short, the box's
	// No sets the board Active during the clear effect, and the stage stays cleared.
	[Fact]
	public void ItemsAfterTheLastPairNeitherThrowNorHangAndAClearedStageStaysCleared()
	{
		// Coins cover exactly one hint and one shuffle.
		Play(1, RewardTables.HINT_COIN_DECREASE + RewardTables.SHUFFLE_COIN_DECREASE);
		string log = ClearStage1("call StageSceneManager OnClickHint", "call StageSceneManager OnClickShuffle", "wait 0.3", "call StageSceneManager OnClickHint", "call MessageBox OnClickNo");
		Assert.DoesNotContain("Exception", log);
		// Running 60 s past the clear shows that the clear is kept and no game over follows.
		Engine.RunFor(60);
		Assert.True(Has("ClearGameText"));
		Assert.False(Has("GameOverText"));
	}

	[Fact]
	public void EveryThirdPlayShowsTheInterstitialBeforeTheNextScene()
	{
		Play(1);
		StageSceneManager scene = null;
		for (int play = 1; play <= 3; play++)
		{
			ClearStage1();
			scene = StageSceneManager.Instance;
			World.Run("call ResultDialog OnRetry");
			// A destroyed Unity object compares equal to null: on plays 1 and 2 the old scene is
			// gone at once, while on play 3 it stays while the interstitial shows, and the play
			// count is back to 0.
			Assert.Equal(play < 3, scene == null);
		}
		Assert.Equal(0, Data.gamePlayCount);
		World.Run("wait 0.5");
		Assert.True(scene == null && Has("Tile_1_1"));
	}

	[Fact]
	public void GameOverShowsTheCentreRetryAndNoRewardBoxesAndCreditsTheCoinsItShows()
	{
		Play(1);
		World.Run("call Tile_1_1 OnClick", "call Tile_1_2 OnClick");
		// One pair scores PAIR_COIN, then 62 s runs out the timer; the coin shown and the saved
		// coins both equal that one pair's coin.
		Engine.RunFor(62);
		Assert.True(Has("GameOverText") && Has("CenterRetryButton") && Has("CloseButton"));
		Assert.False(Has("RewardBox0") || Has("RetryButton") || Has("Star1"));
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		Assert.Equal(new[] { RewardTables.PAIR_COIN, RewardTables.PAIR_COIN }, new[] { int.Parse(GameObject.Find("ResultCoin").GetComponent<UILabel>().text), Data.Coin });
	}
}
