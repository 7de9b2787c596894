/*
 * Builds the stage scene's object tree by hand, with UIManager as the root. It holds the message
 * box and the board, which gets its tile and effect prefabs and a PathManager. The HUD carries the
 * StageSceneManager with its labels, time bar and buttons, and beside it sit the pause dialog and
 * the result dialog with three reward boxes. Each component is added before its fields are filled
 * with references to the objects made here. Object names matter, because the host's commands find
 * objects by name and PauseDialog finds the board by its tag.
 */
using UnityEngine;

public static partial class Scenes
{
	// A stage: `call Tile_1_1 OnClick` taps a tile; `call StageSceneManager OnClickHint` (OnClickShuffle, OnClickBomb,
	// OnClickTimeup, OnClickPause, OnClickCoin) the HUD buttons; `call PauseDialog OnClose` resumes; the result:
	// `call RewardBox0 OnClick` (1, 2), `call ResultDialog OnClickRewardConfirmButton` (OnRetry, OnNextStage, OnClose).
	static partial void BuildStageScene()
	{
		var ui = Build.Add<UIManager>("UIManager");
		ui.loadingPanel = Build.Obj("LoadingPanel", ui.gameObject);
		// Starts inactive, so the `show` command does not list it.
		ui.loadingPanel.SetActive(false);

		AddMessageBox(ui.gameObject);

		var board = Build.Add<BoardManager>("Board", ui.gameObject);
		// PauseDialog.Awake looks up the BoardManager through this tag.
		board.gameObject.tag = "Board";
		board.tilePrefab = Build.Prefab("Tile");
		board.tilePrefab.AddComponent<UISprite>();
		board.tilePrefab.AddComponent<TileObject>();
		board.clearEffectPrefab = EffectPrefab("ClearEffect");
		board.gameOverEffectPrefab = EffectPrefab("GameOverEffect");
		var path = board.gameObject.AddComponent<PathManager>();
		path.uiRoot = ui.gameObject;
		path.scale = 1f;
		Build.Obj("MatchPath", board.gameObject);
		Build.Add<ParticleManager>("ParticleManager").TileDestroyEffectPrefab = EffectPrefab("TileDestroyEffect");
		Build.Add<EffectSpawner>("EffectSpawner");

		var hud = Build.Obj("HUD", ui.gameObject);
		// StageSceneManager sits under HUD, so `show` prints it as
		// UIManager/HUD/StageSceneManager, while `call` still finds it by its bare name.
		var stage = Build.Add<StageSceneManager>("StageSceneManager", hud);
		stage.googleAnalytics = Build.Add<GoogleAnalyticsV3>("GoogleAnalytics");
		stage.hudObject = hud;
		stage.stageLabel = Build.Label("StageLabel", hud);
		stage.scoreLabel = Build.Label("ScoreLabel", hud);
		stage.coinLabel = Build.Label("CoinLabel", hud);
		var bar = Build.Add<UISprite>("TimeProgressBar", hud);
		bar.localSize = new Vector2(400f, 20f);
		stage.timeProgressBar = bar.gameObject;
		// The two cutoff markers are children of the bar, printed as
		// UIManager/HUD/TimeProgressBar/GradeCutoff1 and GradeCutoff2.
		stage.gradeCutoffs = new[] { Build.Obj("GradeCutoff1", bar.gameObject), Build.Obj("GradeCutoff2", bar.gameObject) };
		stage.timeupButton = Build.Add<UIButton>("TimeupButton", hud);
		stage.shopDialogPrefab = Build.Prefab("ShopDialog");
		stage.shopDialogPrefab.AddComponent<ShopDialog>();
		stage.pauseDialog = Build.Add<PauseDialog>("PauseDialog", ui.gameObject);

		var result = Build.Add<ResultDialog>("ResultDialog", ui.gameObject);
		var r = result.gameObject;
		Build.Obj("TouchBlock", r);
		result.dialog = Build.Obj("Dialog", r);
		result.stageLabel = Build.Label("ResultStage", r);
		result.scoreLabel = Build.Label("ResultScore", r);
		result.coinLabel = Build.Label("ResultCoin", r);
		result.recordLabel = Build.Label("ResultRecord", r);
		result.ClearGameText = Build.Obj("ClearGameText", r);
		result.GameOverText = Build.Obj("GameOverText", r);
		// The three stars are kept in order, Star1 at index 0.
		result.starSprite = new[] { ResultSprite("Star1", r), ResultSprite("Star2", r), ResultSprite("Star3", r) };
		result.retryButton = ResultSprite("RetryButton", r);
		result.centerRetryButton = ResultSprite("CenterRetryButton", r);
		result.nextStageButton = ResultSprite("NextStageButton", r);
		result.rewardConfirmButton = ResultSprite("RewardConfirmButton", r);
		result.closeButton = ResultSprite("CloseButton", r);
		result.rewardBoxes = new GameObject[3];
		result.arrowObjects = new GameObject[3];
		// Box i is given index i, the same slot it takes in rewardBoxes. RewardBox.OnClick sends
		// that index to ResultDialog, and OpenBox pays only the box whose index equals the picked
		// number, so the two numbers must agree.
		for (int i = 0; i < 3; i++)
		{
			var reward = Build.Add<RewardBox>("RewardBox" + i, r);
			reward.index = i;
			reward.coinLabel = Build.Label("RewardCoin" + i, reward.gameObject);
			// OpenBox sets spriteName on this UISprite when the box is picked, so the component
			// must be present.
			reward.gameObject.AddComponent<UISprite>();
			reward.gameObject.AddComponent<UIButton>();
			reward.gameObject.AddComponent<ScaleAnimation>();
			result.rewardBoxes[i] = reward.gameObject;
			result.arrowObjects[i] = Build.Obj("Arrow" + i, r);
		}
		stage.resultDialog = result;
	}

	/// <summary>
	/// Result buttons and stars are plain UISprite objects, and the dialog's fields store their
	/// GameObjects.
	/// </summary>
	static GameObject ResultSprite(string name, GameObject parent)
	{
		return Build.Add<UISprite>(name, parent).gameObject;
	}

	// An effect prefab whose animation sends DestroyObjectEvent to its AnimationManager after a second.
	static GameObject EffectPrefab(string name)
	{
		var prefab = Build.Prefab(name);
		var clip = new AnimationClip();
		// The event time is in seconds of clip time, so every effect built here sends its event
		// one second into its clip.
		clip.AddEvent(new AnimationEvent { time = 1f, functionName = "DestroyObjectEvent" });
		prefab.AddComponent<Animation>().clip = clip;
		prefab.AddComponent<Framework.Animation.AnimationManager>();
		return prefab;
	}
}
