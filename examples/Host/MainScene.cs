using Achievements;
using UnityEngine;

public static partial class Scenes
{
	// The main menu: `call MainSceneManager OnClickShopButton` (OnClickOptionButton, OnClickReward, OnClickMoreGamesButton,
	// OnClickShareButton, OnClickCommentButton, OnClickFacebookButton, OnClickGooglePlusButton, OnClickAchievementButton,
	// OnClickRankingButton); `call Stage_3 OnClick` starts stage 3 if open; `call RewardDialog OnClickReward` claims the
	// hourly reward; in the opened dialogs `call ShopDialog(Clone) OnClickProduct 0`, `call OptionDialog(Clone) OnClickMusic`
	// (OnClickSound), `call <dialog> OnClose`; `call MessageBox OnClickOk` (OnClickYes, OnClickNo).
	static partial void BuildMainScene()
	{
		var ui = Build.Add<UIManager>("UIManager");
		ui.loadingPanel = Build.Obj("LoadingPanel", ui.gameObject);
		AddMessageBox(ui.gameObject);

		var main = Build.Add<MainSceneManager>("MainSceneManager", ui.gameObject);
		main.googleAnalytics = Build.Add<GoogleAnalyticsV3>("GoogleAnalytics");
		main.dialogsObject = Build.Obj("Dialogs", ui.gameObject);

		main.optionDialogPrefab = Build.Prefab("OptionDialog");
		var option = main.optionDialogPrefab.AddComponent<OptionDialog>();
		option.musicLabel = Build.Label("MusicSwitch", main.optionDialogPrefab);
		option.soundLabel = Build.Label("SoundSwitch", main.optionDialogPrefab);
		main.shopDialogPrefab = Build.Prefab("ShopDialog");
		main.shopDialogPrefab.AddComponent<ShopDialog>();
		main.howToPlayDialogPrefab = Build.Prefab("HowToPlayDialog");
		main.howToPlayDialogPrefab.AddComponent<HowToPlayDialog>();

		main.rewardDialog = Build.Add<RewardDialog>("RewardDialog", main.dialogsObject);
		main.rewardDialog.timeLabel = Build.Label("RewardTimeLabel", main.rewardDialog.gameObject);
		main.timeLabel = Build.Label("TimeLabel", ui.gameObject);
		main.arrowObject = Build.Obj("RewardArrow", ui.gameObject);
		main.coinLabel = Build.Label("CoinLabel", ui.gameObject);
		main.googlePlusButton = Build.Obj("GooglePlusButton", ui.gameObject);
		main.gameControllerSprite = Build.Obj("GameControllerSprite", ui.gameObject);
		main.spriteAnmiations = new[] { Build.Add<UISpriteAnimation>("CharacterAnimation", ui.gameObject) };

		main.scrollView = Build.Add<UIScrollView>("StageList", ui.gameObject);
		main.scrollView.gameObject.AddComponent<UIPanel>();
		int stages = Singleton<StageDataManager>.Instance.StageListData.stages.Length;
		for (int i = 1; i <= stages; i++)
			Build.Add<StageButton>("Stage_" + i, main.scrollView.gameObject).stage = i;
	}

	// The message box every scene with a UIManager has: `call MessageBox OnClickOk` (OnClickYes, OnClickNo).
	public static MessageBox AddMessageBox(GameObject parent)
	{
		var box = Build.Add<MessageBox>("MessageBox", parent);
		box.textLabel = Build.Label("MessageText", box.gameObject);
		box.okButton = Build.Obj("OkButton", box.gameObject);
		box.yesButton = Build.Obj("YesButton", box.gameObject);
		box.noButton = Build.Obj("NoButton", box.gameObject);
		return box;
	}
}
