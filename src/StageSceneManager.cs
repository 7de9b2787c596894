using UnityEngine;
using System.Collections;
using Framework.Sound;
using System.Collections.Generic;
using JsonFx.Json;
using Achievements;

/// <summary>
/// 스테이지 장면 매니저 컴포넌트.
/// </summary>
public class StageSceneManager : MonoBehaviour {
	public GoogleAnalyticsV3 googleAnalytics;
	public UILabel scoreLabel;
	public UILabel stageLabel;
	public UILabel coinLabel;
	public GameObject[] gradeCutoffs;
	public GameObject timeProgressBar;
	public ResultDialog resultDialog;
	public PauseDialog pauseDialog;
	public UIButton timeupButton;
	public GameObject shopDialogPrefab;
	public GameObject hudObject;

	private BoardManager boardMgr;
	private bool isShufflingInCoroutine;
	
	/// <summary>
	/// 스테이지 장면 매니저의 인스턴스.
	/// </summary>
	public static StageSceneManager Instance
	{
		get; set;
	}
	
	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		// The last instance to wake replaces this static reference, so a scene reload through
		// Retry points it at the new manager.
		Instance = this;
		Singleton<LoginState>.Instance.skipToStageScene = false;
		// The scene needs an object tagged "Board" that has a BoardManager, or this line throws
		// before Start runs.
		boardMgr = GameObject.FindGameObjectWithTag("Board").GetComponent<BoardManager>();
	}
	
	/// <summary>
	/// 시작
	/// </summary>
	void Start()
	{
		// 상태를 Ready로.
		boardMgr.StageState.State = StateController.ControllerState.Idle;

		// 배너==null 방지
		if (AdManager.Instance.BannerView != null)
			AdManager.Instance.BannerView.Hide();

		// Googl Analytics.
		Singleton<AnalyticsTracker>.Instance.SendScreenHit(googleAnalytics, "Stage Scene");
		
		Init();
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	void Update()
	{
		// 전면 광고가 닫혔다면, 다음 씬을 로드한다.
		if (Singleton<GlobalData>.Instance.IsInterstitialAdClosed)
		{
			// The flag is cleared before the scene load starts, so the load is triggered only once
			// and not again on later frames.
			Singleton<GlobalData>.Instance.IsInterstitialAdClosed = false;
			ProcessNextScene();
		}
	}
	
	// 마지막 OnApplicationPause 에서 pause 호출했는데 안멈추는 경우가 종종있음.
	// legacy에 의하면 마지막 OnApplicationPause 에서는 protected method를 invoke하지 마라고 나옴.
	void OnApplicationPause(bool pauseStatus)
	{
		// Only going to the background pauses the game. On return the pause dialog stays open
		// until the player closes it.
		if (pauseStatus)
		{
			// 일시 정지.
			if (boardMgr.StageState.State == StateController.ControllerState.Active)
				OnClickPause();
		}
	}

	/// <summary>
	/// 힌트 버튼 클릭시.
	/// </summary>
	public void OnClickHint()
	{
		// While the hint is active or a tile is held, extra taps cost nothing.
		if (boardMgr.IsHintMode || boardMgr.IsTileObjectDown)
		{
			return;
		}
	
		// 찾기 쉬운 블록에 힌트 줌.
		// 코인이 없으면 상점 이동으로 !
		if (!IsEnoughCoin(RewardTables.HINT_COIN_DECREASE))
			return;
		
		// 코인 소모.
		AddCoin(-RewardTables.HINT_COIN_DECREASE);
		
		Framework.Sound.SoundManager.Instance.PlayOneShot("stage_item_use");
		boardMgr.EnableHintMode();

		Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Stage Scene", "Hint Item Button", null , 1);
	}

	/// <summary>
	/// 일시정지 버튼 클릭시.
	/// </summary>
	public void OnClickPause()
	{
		if (boardMgr.StageState.State != StateController.ControllerState.Active)
			return;
		if (boardMgr.IsTileObjectDown)
			return;

		Singleton<AnalyticsTracker>.Instance.LogPauseEvent();

		// 다이얼로그 띄우기.
		pauseDialog.Open(() => {}, () => {}, true);

	}
	
	/// <summary>
	/// 코인 버튼 클릭시,
	/// </summary>
	/// <param name="parent"></param>
	public void OnClickCoin(GameObject parent)
	{
		// 상점 다이얼로그 띄우기.
		Singleton<AnalyticsTracker>.Instance.LogPauseEvent();
		
		GameObject shopDialogObject = NGUITools.AddChild(parent, shopDialogPrefab);		
		shopDialogObject.transform.localPosition = Vector3.zero;
		
		ShopDialog shopDialog = shopDialogObject.GetComponent<ShopDialog>();
		
		// 일시정지.
		Pause();
		
		// Both ways of closing the shop set the board to Active, whatever state it had before.
		shopDialog.Open(() => {
			shopDialog.Close();
			boardMgr.StageState.State = StateController.ControllerState.Active;
		}, () => {
			Destroy(shopDialogObject);
			boardMgr.StageState.State = StateController.ControllerState.Active;
		}, true);
	}
	
	/// <summary>
	/// 셔플 버튼 클릭시.
	/// </summary>
	public void OnClickShuffle()
	{
		// This flag covers the whole coroutine, including the half-second wait, so rapid taps
		// start no second shuffle.
		if (isShufflingInCoroutine)
			return;
		
		StartCoroutine(ShuffleCo());
	}
	
	IEnumerator ShuffleCo()
	{
		isShufflingInCoroutine = true;
		
		if (boardMgr.IsShuffling || boardMgr.IsTileObjectDown)
		{
			// Wait one frame before clearing the flag, even when the shuffle is refused.
			yield return null;
		}
		else
		{
			if (IsEnoughCoin(RewardTables.SHUFFLE_COIN_DECREASE))
			{
				// Set before the shuffle starts, so the board check above rejects further shuffles
				// until the flag is cleared.
				boardMgr.IsShuffling = true;
				
				Framework.Sound.SoundManager.Instance.PlayOneShot("stage_item_use");
				Framework.Sound.SoundManager.Instance.PlayOneShot("stage_block_shuffle");
				boardMgr.ShuffleBlockBoard(1, true);
				
				Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Stage Scene", "Shuffle Item Button", null , 1);
			}
									
			// The cooldown also runs when coins are short.
			yield return new WaitForSeconds(0.5f);
		}
		
		isShufflingInCoroutine = false;
	}
	
	/// <summary>
	/// 폭탄 버튼 클릭시.
	/// </summary>
	public void OnClickBomb()
	{
		if (boardMgr.IsBombMode || boardMgr.IsTileObjectDown)
		{
			return;
		}
	
		// Coins are spent only after the check passes. The save then keeps the purchase.
		if (IsEnoughCoin(RewardTables.BOMB_COIN_DECREASE))
		{
			Framework.Sound.SoundManager.Instance.PlayOneShot("stage_item_use");
			boardMgr.EnableBombMode();
			AddCoin(-RewardTables.BOMB_COIN_DECREASE);
			
			Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		
			Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Stage Scene", "Bomb Item Button", null , 1);
		}
	}

	/// <summary>
	/// 시간조절 버튼 클릭시.
	/// </summary>
	public void OnClickTimeup()
	{
		if (boardMgr.IsTileObjectDown)
			return;
		// When time can no longer grow, the button is hidden for the rest of this scene.
		if (!boardMgr.IsTimeIncreasable()) {
			timeupButton.gameObject.SetActive(false);
			return;
		}

		// 시간 조절 가능한 경우만 사용 가능.
		if (IsEnoughCoin(RewardTables.TIME_COIN_DECREASE))
		{
			Framework.Sound.SoundManager.Instance.PlayOneShot("stage_item_use");
			boardMgr.IncreaseRemainTime(10f);
			AddCoin(-RewardTables.TIME_COIN_DECREASE);
			
			Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		
			Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Stage Scene", "Time Item Button", null , 1);
		}
	}
	
	/// <summary>
	/// 결과 다이얼로그를 연다.
	/// </summary>
	/// <param name="isClearGame">게임에서 승리했는지 여부.</param>
	public void OpenResultDialog(bool isClearGame)
	{
		resultDialog.Open(() => {}, () => {}, isClearGame, true);
	}

	/// <summary>
	/// 점수를 지정한다.
	/// </summary>
	/// <param name="score">점수.</param>
	public void SetScore(double score)
	{
		// "N0" rounds to a whole number with group separators, e.g. 1234567.8 becomes "1,234,568"
		// in en-US culture.
		scoreLabel.text = score.ToString("N0");
	}

	/// <summary>
	/// 스테이지 값을 지정한다.
	/// </summary>
	/// <param name="stage">스테이지.</param>
	public void SetStage(int stage)
	{
		stageLabel.text = stage.ToString();
	}

	/// <summary>
	/// 코인 값을 지정한다.
	/// </summary>
	/// <param name="coin">코인.</param>
	public void SetCoin(int coin)
	{
		coinLabel.text = coin.ToString("N0");
	}

	/// <summary>
	/// 코인 값을 추가한다.
	/// </summary>
	/// <param name="coin">코인.</param>
	public void AddCoin(int coin)
	{
		// The total is clamped at zero. With 30 coins, AddCoin(-50) leaves 0, not -20.
		if (Singleton<GameDataManager>.Instance.GetGameData().Coin + coin < 0)
			Singleton<GameDataManager>.Instance.GetGameData().Coin = 0;
		else
			Singleton<GameDataManager>.Instance.GetGameData().Coin += coin;
		
		SetCoin(Singleton<GameDataManager>.Instance.GetGameData().Coin);
	}

	/// <summary>
	/// 스테이지를 재시작한다.
	/// </summary>
	public void Retry()
	{
		// 상태를 Ready로.
		boardMgr.StageState.State = StateController.ControllerState.Idle;
		
		// 로딩 표시.
		UIManager.Instance.ShowLoading();
		
		// Reloading this scene runs Awake and Init again, which reads the stage data anew.
		Application.LoadLevelAsync("StageScene");
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	void Init()
	{
		isShufflingInCoroutine = false;
	
		// 사운드 초기화.
		InitSounds();
		
		// BGM.
		PlayBGM();
		
		// 파일 로드.
		Singleton<StageDataManager>.Instance.LoadStageFile(Singleton<StageDataManager>.Instance.StageListData.stages[Singleton<StageDataManager>.Instance.CurrentStage - 1].stageFilename);

		// 시간 바 밑에 표시선 그리기.
		float progressWidth = timeProgressBar.GetComponent<UISprite>().localSize.x;
		
		// The gradeCutoffs marker array must be at least as long as the stage's cutoff list.
		for (int i = 0; i < Singleton<StageDataManager>.Instance.StageData.gradeCutoffs.Length; i++)
		{
			// Each cutoff is a percent of the bar's width, measured from the left edge at
			// -width/2. Width 400 and cutoff 25 give a margin of 100, so x = -100.
			float margin = progressWidth * Singleton<StageDataManager>.Instance.StageData.gradeCutoffs[i] * 0.01f;
			gradeCutoffs[i].transform.localPosition = new Vector3(-(progressWidth * 0.5f) + margin, gradeCutoffs[i].transform.localPosition.y, gradeCutoffs[i].transform.localPosition.z);
		}

		SetCoin(Singleton<GameDataManager>.Instance.GetGameData().Coin);
	}

	/// <summary>
	/// 사운드를 초기화하자.
	/// </summary>
	void InitSounds()
	{
		SoundManager.Instance.SetEnable(true);

		// Music.
		SoundManager.Instance.AddClip("bgm_stage", Resources.Load<AudioClip>("Assets/Sounds/Musics/bgm_stage"));

		// Sounds
		SoundManager.Instance.AddClip("common_click", Resources.Load<AudioClip>("Assets/Sounds/Sounds/common_click"));
		// These keys must match the names passed to PlayOneShot. Resources.Load paths are relative
		// to a Resources folder and return null when nothing is found.
		SoundManager.Instance.AddClip("stage_block_click", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_click"));
		SoundManager.Instance.AddClip("stage_block_match", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_match"));
		SoundManager.Instance.AddClip("stage_block_not_match", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_not_match"));
		SoundManager.Instance.AddClip("stage_block_destroy", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_destroy"));
		SoundManager.Instance.AddClip("stage_block_shuffle", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_shuffle"));
		SoundManager.Instance.AddClip("stage_block_turnover", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_block_turnover"));
		SoundManager.Instance.AddClip("stage_bomb", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_bomb"));
		SoundManager.Instance.AddClip("stage_clear", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_clear"));
		SoundManager.Instance.AddClip("stage_danger", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_danger"));
		SoundManager.Instance.AddClip("stage_fever_trigger", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_fever_trigger"));
		SoundManager.Instance.AddClip("stage_game_over", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_game_over"));
		SoundManager.Instance.AddClip("stage_game_over_voice", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_game_over_voice"));
		SoundManager.Instance.AddClip("stage_game_start_voice", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_game_start_voice"));
		SoundManager.Instance.AddClip("stage_item_use", Resources.Load<AudioClip>("Assets/Sounds/Sounds/stage_item_use"));
	}

	/// <summary>
	/// BGM을 플레이한다.
	/// </summary>
	void PlayBGM()
	{
		if (Singleton<SoundSettings>.Instance.IsPlayMusic)
		{
			Framework.Sound.SoundManager.Instance.PlayBGM("bgm_stage");
		}
	}

	/// <summary>
	/// 골드가 충분한지 여부.
	/// </summary>
	/// <returns><c>true</c> if this instance is enough coin the specified coin; otherwise, <c>false</c>.</returns>
	/// <param name="coin">Coin.</param>
	bool IsEnoughCoin(int coin)
	{
		// An exact balance passes: 20 coins against a cost of 20 leaves 0.
		if (Singleton<GameDataManager>.Instance.GetGameData().Coin - coin >= 0)
			return true;

		// When coins run short, this pauses the board and asks about the shop. "Yes" opens the
		// shop, which resumes the game on close. "No" resumes it directly. Callers get false and
		// must not spend.
		boardMgr.StageState.State = StateController.ControllerState.Paused;

		// 경고 모드.
		Vector3 pos = Vector3.zero;
		
		MessageBox.Instance.Open(MessageBoxType.YesNo, Localization.Get("Stage_GoldIsNotEnough"),
		                         null, () => {
										OpenShopDialog();
								} , () => {
										boardMgr.StageState.State = StateController.ControllerState.Active;
								} , pos);
		return false;
	}
	
	/// <summary>
	/// 상점 다이얼로그를 연다.
	/// </summary>
	void OpenShopDialog()
	{
		// 상점 다이얼로그 띄우기.
		GameObject shopDialogObject = NGUITools.AddChild(hudObject, shopDialogPrefab);		
		shopDialogObject.transform.localPosition = Vector3.zero;
		
		ShopDialog shopDialog = shopDialogObject.GetComponent<ShopDialog>();
		
		Pause();
		
		shopDialog.Open(() => {
				shopDialog.Close();
				Play();
			}, () => {
				Destroy(shopDialogObject);
				Play();
			}, true);
	}
	
	/// <summary>
	/// 게임 씬을 일시정지 상태로 만든다.
	/// </summary>
	void Pause()
	{
		// Play sets it back to Active.
		boardMgr.StageState.State = StateController.ControllerState.Paused;
	}
	
	/// <summary>
	/// 게임 씬을 실행 상태로 만든다.
	/// </summary>
	void Play()
	{
		boardMgr.StageState.State = StateController.ControllerState.Active;
	}
	
	/// <summary>
	/// 다음 장면을 호출한다.
	/// </summary>
	void ProcessNextScene()
	{
		// Any other result value does nothing.
		switch (Singleton<GlobalData>.Instance.GameResultProcess)
		{
			case GameResultProcessType.NextStage:
				// break이 의도된 것.
			case GameResultProcessType.RetryStage:
				// Both next and retry reload this scene. Which stage loads depends on
				// CurrentStage.
				Retry();
				break;
				
			case GameResultProcessType.MoveToMainMenu:
				Application.LoadLevelAsync("MainScene");
				break;
		}
	}
}
