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
		Engine.RunFor(2);
		Data.Coin = coin;
		Singleton<StageDataManager>.Instance.CurrentStage = stage;
		World.Load("StageScene");
		World.Run("wait 0.1");
	}

	// Stage 1's pairs lie side by side: tapping each pair clears it, then the result opens.
	static void ClearStage1()
	{
		World.Run("wait 0.1");
		for (int x = 1; x <= 4; x++)
			for (int z = 1; z <= 4; z++)
				World.Run("call Tile_" + x + "_" + z + " OnClick");
		Engine.RunFor(2);
	}

	static string Tiles()
	{
		return string.Join(",", Engine.Objects.Where(o => o.name.StartsWith("Tile_")).Select(o => o.name + o.GetComponent<UISprite>().spriteName));
	}

	[Fact]
	public void PairWithARouteIsRemovedAndScoredWhileAThreeTurnPairStays()
	{
		Play(2);
		World.Run("call Tile_1_1 OnClick", "call Tile_4_3 OnClick");
		Assert.True(Has("Tile_1_1") && Has("Tile_4_3"));
		World.Run("call Tile_1_1 OnClick", "call Tile_1_5 OnClick");
		Assert.False(Has("Tile_1_1") || Has("Tile_1_5"));
		Assert.Equal(RewardTables.PAIR_SCORE, Board.ScoreValue);
		Assert.Equal(1, Data.pairCount);
	}

	[Fact]
	public void ClearingSavesProgressAndThePickedBoxCreditsOnlyItsCoins()
	{
		Play(1);
		ClearStage1();
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		Assert.Equal(new[] { 3, 2, 1, 8 }, new[] { Data.stageClearGrades[0], Data.OpenStage, Data.stageCount, Data.Coin });

		World.Run("call RewardBox1 OnClick", "call RewardBox0 OnClick");
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		Assert.Equal(8 + int.Parse(GameObject.Find("RewardCoin1").GetComponent<UILabel>().text), Data.Coin);
	}

	[Fact]
	public void ItemsWithTooFewCoinsSpendNothingAndTimeStopsAtTheLimit()
	{
		Play(2, 5);
		string board = Tiles();
		World.Run("call StageSceneManager OnClickShuffle", "call MessageBox OnClickNo", "call StageSceneManager OnClickBomb", "call MessageBox OnClickNo");
		Assert.Equal(board, Tiles());
		Assert.Equal(5, Data.Coin);
		Assert.False(Board.IsBombMode);

		Data.Coin = 40;
		Engine.RunFor(5);
		World.Run("call StageSceneManager OnClickPause", "call StageSceneManager OnClickTimeup", "call StageSceneManager OnClickTimeup", "call PauseDialog OnClose");
		Assert.Equal(20, Data.Coin);
		Assert.False(Has("TimeupButton"));
		Assert.InRange(GameObject.Find("TimeProgressBar").GetComponent<UISprite>().fillAmount, 0.99f, 1f);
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
			Assert.Equal(play < 3, scene == null);
		}
		Assert.Equal(0, Data.gamePlayCount);
		World.Run("wait 0.5");
		Assert.True(scene == null && Has("Tile_1_1"));
	}

	[Fact]
	public void GameOverShowsTheCentreRetryAndNoRewardBoxes()
	{
		Play(1);
		Engine.RunFor(62);
		Assert.True(Has("GameOverText") && Has("CenterRetryButton") && Has("CloseButton"));
		Assert.False(Has("RewardBox0") || Has("RetryButton") || Has("Star1"));
	}
}
