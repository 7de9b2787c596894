/*
 * Drives the main menu through World scripts: each test reaches MainScene by the launch and the
 * title back key, then issues calls, key presses and waits. It checks the shared GameData, labels
 * found by object name and the printed log. The options test relaunches on the same data path to
 * see that the switches stay off.
 */
using System;
using System.Linq;
using Achievements;
using Billing;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	// Launch, then the title's back key goes to the main menu.
	static GameData StartMain(string path = null)
	{
		World.ToMainMenu(path);
		Assert.Equal("MainScene", Engine.LoadedScene);
		return Singleton<GameDataManager>.Instance.GetGameData();
	}

	/// <summary>
	/// GameObject.Find returns only an active object, so this throws if the label is absent or
	/// hidden.
	/// </summary>
	static string Text(string label)
	{
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	[Fact]
	public void HourlyRewardIsClaimedOnceAndTheTimerCountsDown()
	{
		var data = StartMain();
		World.Run("wait 1");
		Assert.True(MainSceneManager.Instance.IsRewardEnabled);
		Assert.Equal("00:00", Text("TimeLabel"));
		Assert.NotNull(GameObject.Find("RewardArrow"));

		World.Run("call MainSceneManager OnClickReward", "call RewardDialog OnClickReward", "wait 1");
		Assert.Equal(RewardDialog.REWARD_COIN, data.Coin);
		Assert.Equal(RewardDialog.REWARD_COIN.ToString("N0"), Text("CoinLabel"));
		// The claim time is stored as Unix seconds and must fall within five seconds before now.
		Assert.InRange(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - data.rewardTimestamp, 0, 5);
		// Both 59:ss and 60:00 pass, so the check holds whichever side of a second boundary the
		// clock is on.
		Assert.Matches(@"^(59:\d\d|60:00)$", Text("TimeLabel"));
		Assert.Null(GameObject.Find("RewardArrow"));

		World.Run("call MainSceneManager OnClickReward", "call RewardDialog OnClickReward");
		Assert.Equal(RewardDialog.REWARD_COIN, data.Coin);
	}

	[Fact]
	public void OnlyAPaidPurchaseAddsCoins()
	{
		var data = StartMain();
		World.Run("call MainSceneManager OnClickShopButton", "call ShopDialog(Clone) OnClickProduct 0");
		Assert.Equal(0, data.Coin);
		Assert.True(MessageBox.Instance.IsOpened);

		// Paying is switched on only around the second attempt, and the finally turns it off so
		// later tests see unpaid purchases again.
		BillingPlugin.PayForTests(true);
		try
		{
			World.Run("call MessageBox OnClickOk", "call ShopDialog(Clone) OnClickProduct 0");
		}
		finally
		{
			BillingPlugin.PayForTests(false);
		}
		Assert.Equal(500, data.Coin);
		Assert.Equal("500", Text("CoinLabel"));
		Assert.False(MessageBox.Instance.IsOpened);
	}

	[Fact]
	public void MusicAndSoundSwitchedOffStopTheMusicAndStayOffAfterANewLaunch()
	{
		string path = World.Fresh();
		StartMain(path);
		World.Run("call HowToPlayDialog(Clone) OnClose", "call MainSceneManager OnClickOptionButton");
		Assert.Contains("Sound stopped bgm_main", World.Logged("call OptionDialog(Clone) OnClickMusic", "call OptionDialog(Clone) OnClickSound"));
		Assert.Equal("OFF OFF", Text("MusicSwitch") + " " + Text("SoundSwitch"));
		World.Run("call OptionDialog(Clone) OnClose");

		// A new launch on the same path must print no sound line, showing the saved switches keep
		// the music from starting.
		Assert.DoesNotContain("Sound ", World.ToMainMenu(path, "call MainSceneManager OnClickOptionButton"));
		Assert.Equal("OFF OFF", Text("MusicSwitch") + " " + Text("SoundSwitch"));
	}

	// More games, share, comment and Facebook, in that order; the share carries the title and
	// the store address that the comment button opens.
	[Fact]
	public void LinkButtonsOpenTheirAddresses()
	{
		StartMain();
		string[] opened = World.Logged("call MainSceneManager OnClickMoreGamesButton", "call MainSceneManager OnClickShareButton", "call MainSceneManager OnClickCommentButton", "call MainSceneManager OnClickFacebookButton")
			.Split('\n').Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8).Trim()).ToArray();
		Assert.Equal(4, opened.Length);
		Assert.StartsWith("market://search?q=pub:", opened[0]);
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", opened[2]);
		Assert.Equal("intent:#Intent;action=android.intent.action.SEND;type=text/plain;S.android.intent.extra.TEXT=" + Uri.EscapeDataString(Localization.Get("Common_Title") + " - " + opened[2]) + ";end", opened[1]);
		Assert.StartsWith("https://www.facebook.com/", opened[3]);
	}

	[Fact]
	public void HowToPlayOpensOnTheFirstStartOnly()
	{
		StartMain();
		Assert.True(HowToPlayDialog.Instance.IsOpened);
		World.Run("call HowToPlayDialog(Clone) OnClose");
		World.Load("MainScene");
		World.Run("wait 0.1");
		// Compared with == rather than Assert.Null, since the engine's overloaded equality also
		// counts a destroyed dialog as null.
		Assert.True(HowToPlayDialog.Instance == null);
	}

	[Fact]
	public void OnlyAnOpenStageStarts()
	{
		StartMain();
		// Stage 2 is not open yet, so clicking it must leave the menu loaded.
		World.Run("call Stage_2 OnClick", "wait 0.1");
		Assert.Equal("MainScene", Engine.LoadedScene);

		World.Run("call Stage_1 OnClick");
		Assert.Equal("StageScene", Engine.LoadedScene);
		Assert.Equal(1, Singleton<StageDataManager>.Instance.CurrentStage);
	}

	[Fact]
	public void BackKeyClosesTheMessageBoxFirstThenTheDialogs()
	{
		StartMain();
		// One escape closes only the message box, leaving the shop and the first-run help open;
		// two more close both dialogs.
		World.Run("call MainSceneManager OnClickShopButton", "call ShopDialog(Clone) OnClickProduct 0", "key escape");
		Assert.False(MessageBox.Instance.IsOpened);
		Assert.True(ShopDialog.Instance.IsOpened);
		Assert.True(HowToPlayDialog.Instance.IsOpened);

		World.Run("key escape", "key escape");
		Assert.True(HowToPlayDialog.Instance == null);
		Assert.True(ShopDialog.Instance == null);
	}

	[Fact]
	public void BackKeyOnTheMainMenuAsksToQuitAndYesQuits()
	{
		StartMain();
		World.Run("call HowToPlayDialog(Clone) OnClose", "key escape", "call MessageBox OnClickNo");
		Assert.False(Engine.QuitRequested);

		World.Run("key escape");
		Assert.Equal(Localization.Get("Common_QuitTheGame"), Text("MessageText"));
		World.Run("call MessageBox OnClickYes");
		Assert.True(Engine.QuitRequested);
	}
}
