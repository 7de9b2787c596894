using System;
using Achievements;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// MainSceneManager 
/// </summary>
public class MainSceneManager : MonoBehaviour {

    /// <summary>
    /// This is the scroll distance per stage used to focus the stage list.
    /// </summary>
    private const int SCROLL_SIZE = 122;

    public GoogleAnalyticsV3 googleAnalytics;
    public GameObject dialogsObject;
    public GameObject optionDialogPrefab;
    public GameObject shopDialogPrefab;
    public UIScrollView scrollView;
    public GameObject googlePlusButton;
    public GameObject gameControllerSprite;
    public UILabel coinLabel;
    public RewardDialog rewardDialog;
    public UILabel timeLabel;
    public UISpriteAnimation[] spriteAnmiations;
    public GameObject howToPlayDialogPrefab;
    public GameObject arrowObject;

	private bool isSignInMode;
    private static MainSceneManager instance;

	/// <summary>
	/// 보상박스 활성화 여부
	/// </summary>
	private bool isRewardEnabled;

    public static MainSceneManager Instance {
        get { return instance; }
        set { MainSceneManager.instance = value; }
    }

    [HideInInspector]
    public bool IsRewardEnabled {
        get { return isRewardEnabled; }
        set { this.isRewardEnabled = value; }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The static Instance points at the most recently awakened MainSceneManager. Nothing
        // clears it when the scene unloads.
        Instance = this;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        //로딩 화면 숨기기
        UIManager.Instance.HideLoading();

        //첫 화면이 구글로그인 화면 (타이틀화면앤 다르게한번만 로그인 되도록 ㅎ)
        if (Singleton<GlobalData>.Instance.IsFirstTitleSceneStart)
        {
            //로그인 중인 경우가 아니면 구글로그인은 다음 화면에서한다.
            if (Social.localUser.authenticated)
            {
                // Clearing the flag only after a confirmed sign-in means the progress report runs
                // once per session. It runs on the first main-scene start that finds the user
                // authenticated.
                Singleton<GlobalData>.Instance.IsFirstTitleSceneStart = false;
                Singleton<AchievementReporter>.Instance.ReportProgress();
            }
        }

		//배너 광고등장
        if (AdManager.Instance.BannerView != null)
        {
            AdManager.Instance.BannerView.Show();
        }

        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendScreenHit(googleAnalytics, "Main Scene");

		//화면 첫 set up
        SettingScene();

        // On the first main-scene start, the how-to-play dialog opens over the freshly set-up
        // scene.
        if (Singleton<LoginState>.Instance.IsFirstStartMainScene)
        {
            ShowHowToPlayDialog();
        }
    }

    /// <summary>
    /// OnApplicationPause this instance.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    void OnApplicationPause(bool pauseStatus)
    {
         // Unity calls this with true when the app is paused and false when it resumes. Sprite
         // animations stop and restart with it. RealTime.deltaTime is recorded at each transition.
         if (pauseStatus)
         {
            for (int i = 0; i < spriteAnmiations.Length; i++)
            {
                spriteAnmiations[i].Pause();
            }

            DeltaTime.Instance.deltaTimePaused = RealTime.deltaTime;
        }
        else
        {
            for (int i = 0; i < spriteAnmiations.Length; i++)
             {
                 spriteAnmiations[i].Play();
             }
             DeltaTime.Instance.deltaTimeResumed = RealTime.deltaTime;
         }
    }

    /// <summary>
    /// Ons the click shop button.
    /// </summary>
    public void OnClickShopButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();

        //상점 팝업 띄우기 
        GameObject shopDialogObject = NGUITools.AddChild(dialogsObject, shopDialogPrefab);
        shopDialogObject.transform.localPosition = Vector3.zero;
        ShopDialog shopDialog = shopDialogObject.GetComponent<ShopDialog>();
        // AddChild creates a new dialog on every click. The instance is destroyed through the
        // callback passed to Open, so it does not pile up.
        shopDialog.Open(() => shopDialog.Close(), () => Destroy(shopDialogObject), true);
    }

    /// <summary>
    /// Ons the click achievement button.
    /// </summary>
    public void OnClickAchievementButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendScreenHit(googleAnalytics, "Achievement Activity");
        //업적보기 클릭(Google Play Games 관련) 
        Singleton<GlobalData>.Instance.IsShowAchievement = true;

        //로그인 중인 경우 ( Google Play Games 관련)
        if (Social.localUser.authenticated)
        {
			// ShowAchievementUI only opens the UI while isSignInMode is false, so the flag must be
			// cleared before the call.
			isSignInMode = false;
            ShowAchievementUI(true);
        }
        else
        {
            Singleton<GlobalData>.Instance.IsShowAchievement = true;
            SignInGooglePlus(SignInCallBack);
        }
    }

    /// <summary>
    /// Ons the click ranking button.
    /// </summary>
    public void OnClickRankingButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendScreenHit(googleAnalytics, "Leaderboard Activity");
        //리더보드 클릭(Google Play Games 관련) 
        Singleton<GlobalData>.Instance.IsShowLeaderboard = true;

        //로그인 중인 경우 ( Google Play Games 관련)
        if (Social.localUser.authenticated)
        {
			// ShowLeaderboardUI only opens the UI while isSignInMode is false, so the flag must be
			// cleared before the call.
			isSignInMode = false;
            ShowLeaderboardUI(true);
        }
        else
        {
            Singleton<GlobalData>.Instance.IsShowLeaderboard = true;
            SignInGooglePlus(SignInCallBack);
        }
    }

    /// <summary>
    /// Ons the click reward.
    /// </summary>
    public void OnClickReward()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글 분석 
        Singleton<AnalyticsTracker>.Instance.SendScreenHit(googleAnalytics, "Reward Box Dialog");
        //보상상자 팝업 보여줌
        ShowRewardDialog();
    }

    /// <summary>
    /// Ons the click option button.
    /// </summary>
    public void OnClickOptionButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();

        //옵션 팝업 띄우기
        GameObject optionDialogObject = NGUITools.AddChild(dialogsObject, optionDialogPrefab);
        optionDialogObject.transform.localPosition = Vector3.zero;
        OptionDialog optionDialog = optionDialogObject.GetComponent<OptionDialog>();
        // Each click creates a fresh option dialog, which is destroyed through the callback passed
        // to Open.
        optionDialog.Open(() => optionDialog.Close(), () => Destroy(optionDialogObject), true, false);
    }

    /// <summary>
    /// 다른게임 보러가기 
    /// </summary>
    public void OnClickMoreGamesButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Platform", "MoreGames Button", null, 1L);
        //개발자 페이지로 이동 
        Application.OpenURL("market://search?q=pub:velrovo");
    }
    /// <summary>
    /// 공유하기 버튼 
    /// </summary>
    public void OnClickShareButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Platform", "Share Button", null, 1L);

        //공유하기 
        Singleton<GameManager>.Instance.PlatformUtil.ShareVia(Localization.Get("Common_Title") + " - https://play.google.com/store/apps/details?id=com.velrovo.shisenshoking");
    }

    /// <summary>
    /// 평가하기 
    /// </summary>
    public void OnClickCommentButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Platform", "Comment Button", null, 1L);
        //구글 플레이 스토어 상세페이지 
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.velrovo.shisenshoking");
    }

    /// <summary>
    /// Ons the click google plus button.
    /// </summary>
    public void OnClickGooglePlusButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Platform", "Google+ Button", null, 1L);
        //구글 로그인 
        SignInGooglePlus(SignInCallBack);
    }

    /// <summary>
    /// facebook 이동 버튼
    /// </summary>
    public void OnClickFacebookButton()
    {
        //버튼 효과
        Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
        //구글분석 
        Singleton<AnalyticsTracker>.Instance.SendEventHit(googleAnalytics, "Platform", "Facebook Button", null, 1L);
        //페이스북 페이지 이동 
        Application.OpenURL("https://www.facebook.com/velrovoplayen");
    }

    /// <summary>
    /// Sets the coin.
    /// </summary>
    /// <param name="coin">Coin.</param>
    public void SetCoin(int coin)
    {
        // "N0" prints a whole number with group separators for the current culture. For example,
        // 12345 prints as "12,345" under en-US.
        coinLabel.text = coin.ToString("N0");
    }

    /// <summary>
    /// Adds the coin.
    /// </summary>
    /// <param name="coin">Coin.</param>
    public void AddCoin(int coin)
    {
        // Coin is an int. In the default unchecked context, adding past int.MaxValue wraps to a
        // negative number.
        Singleton<GameDataManager>.Instance.GetGameData().Coin += coin;
        SetCoin(Singleton<GameDataManager>.Instance.GetGameData().Coin);
    }

    /// <summary>
    /// Sets the state of the google plus.
    /// </summary>
    public void SetGooglePlusState()
    {
        //로그인 상태이면 타이틀 게임컨트롤러 아이콘이, 로그인 중인 아니면 구글플러스 아이콘이 표시 
        if (Social.localUser.authenticated)
        {
            // Exactly one of the two objects is active at any time, chosen by the sign-in state.
            googlePlusButton.SetActive(false);
            gameControllerSprite.SetActive(true);
        }
        else
        {
            googlePlusButton.SetActive(true);
            gameControllerSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Settings the scene.
    /// </summary>
    void SettingScene()
    {
        //오픈된 스테이지 저장 
        Singleton<StageDataManager>.Instance.OpenStage = Singleton<GameDataManager>.Instance.GetGameData().OpenStage;
        // The leaderboard and achievement request flags are read here before being cleared below.
        // Each request is acted on once only, and only when the cloud-load flag is set.
        // Leaderboard wins if both flags are set.
        if (Singleton<GlobalData>.Instance.IsLoadedFromCloud)
        {
            //리더보드 보여주기 (Google Play Games 관련) 
            if (Singleton<GlobalData>.Instance.IsShowLeaderboard)
            {
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
            }
            else if (Singleton<GlobalData>.Instance.IsShowAchievement)
            {
                //업적 보여주기
                Social.ShowAchievementsUI();
            }
        }

        //변수 초기화들 
        isSignInMode = false;
        Singleton<GlobalData>.Instance.IsShowLeaderboard = false;
        Singleton<GlobalData>.Instance.IsShowAchievement = false;
        Singleton<GlobalData>.Instance.IsLoadedFromCloud = false;
        arrowObject.SetActive(false);

        //1초 마다 타이머 발동 
        Timer();
        InvokeTimer(true);

        //로그인 상태에 따른 버튼상태 설정 
        SetGooglePlusState();

        //음악 초기 설정 
        SetBGM();

        //배경음악 재생
        PlayBGM();

        //코인 표시
        SetCoin(Singleton<GameDataManager>.Instance.GetGameData().Coin);

        //현재 스테이지 저장상태에 따라 스크롤 뷰 작동과 focus
        if (Singleton<StageDataManager>.Instance.CurrentStage > 0)
        {
            if (Singleton<StageDataManager>.Instance.CurrentStage >= 3)
            {
                // Stages 3 and up scroll by SCROLL_SIZE per stage, offset by 456. For stage 5 this
                // gives y = -610 + 456 = -154 and clipOffset = 154. The panel position and
                // clipOffset must always stay exact opposites, or the clipped view and its content
                // drift apart.
                scrollView.panel.transform.localPosition = new Vector3(scrollView.panel.transform.localPosition.x
                                                                        , (-SCROLL_SIZE * Singleton<StageDataManager>.Instance.CurrentStage) + 456
                                                                       , scrollView.panel.transform.localPosition.z);
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x
                                                            ,(SCROLL_SIZE * Singleton<StageDataManager>.Instance.CurrentStage) - 456);
            }
            else
            {
                // Below stage 3 the list is pinned at 174 / -174, the same pairing of opposite
                // values.
                scrollView.panel.transform.localPosition = new Vector3(scrollView.panel.transform.localPosition.x
                                                                       , 174.0f
                                                                      , scrollView.panel.transform.localPosition.z);
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x
                                                           , -174.0f);
            }
        }
        else
        {
            // When no current stage is set (zero or less), the list focuses on OpenStage instead.
            // OpenStage is copied from game data at the top of this method, so that copy must
            // happen first.
            if (Singleton<StageDataManager>.Instance.OpenStage >= 3)
            {
                scrollView.panel.transform.localPosition = new Vector3(scrollView.panel.transform.localPosition.x
                                                                       , (-SCROLL_SIZE * Singleton<StageDataManager>.Instance.OpenStage) + 456
                                                                      , scrollView.panel.transform.localPosition.z);
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x
                                                          , (SCROLL_SIZE * Singleton<StageDataManager>.Instance.OpenStage) - 456);
            }
            else
            {
                scrollView.panel.transform.localPosition = new Vector3(scrollView.panel.transform.localPosition.x
                                                                       , 174.0f
                                                                      , scrollView.panel.transform.localPosition.z);
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x
                                                           , -174.0f);
            }
        }
    }

    /// <summary>
    /// Sets the BGM.
    /// Sound related
    /// </summary>
    void SetBGM()
    {
        //사운드 매니저가 선언 
        Framework.Sound.SoundManager.Instance.SetEnable(true);
        // SoundManager must be enabled and both clips registered before PlayBGM or any click sound
        // refers to them by key.
        Framework.Sound.SoundManager.Instance.AddClip("bgm_main", Resources.Load<AudioClip>(@"Assets/Sounds/Musics/bgm_main"));
        Framework.Sound.SoundManager.Instance.AddClip("common_click", Resources.Load<AudioClip>(@"Assets/Sounds/Sounds/common_click"));
    }

    /// <summary>
    /// Plays the Main BGM.
    /// </summary>
    void PlayBGM()
    {
        if (Singleton<SoundSettings>.Instance.IsPlayMusic)
        {
            Framework.Sound.SoundManager.Instance.PlayBGM("bgm_main");
        }
    }

    /// <summary>
    /// Google로 로그인 
    /// Google Play Games 관련
    /// </summary>
    void SignInGooglePlus(Action<bool> cb)
    {
        //구글로그인 중 
		isSignInMode = true;
        //플러그인 연결관련 
        Singleton<AnalyticsTracker>.Instance.RegisterAuthenticationCallback();
        //인증 
        if (!Social.localUser.authenticated)
        {
            // The callback is only passed through Authenticate. When the user is already signed
            // in, it does not run and isSignInMode stays true.
            Social.localUser.Authenticate(cb);
        }
    }

    /// <summary>
    /// 구글 로그인 callback
    /// </summary>
    /// <param name="value">If set to <c>true</c> object.</param>
    void SignInCallBack(bool value)
    {
        if(value)
        {
            GooglePlusSignIn();
        }
        else
        {
            Debug.Log("=========== GooglePlusSignin --- failure");
        }

        // The button icons are refreshed after both success and failure.
        SetGooglePlusState();
    }

    /// <summary>
    /// 구글로그인 성공 후 처리
    /// </summary>
    void GooglePlusSignIn()
    {
        Debug.Log("=========== GooglePlusSignin --- success");
        //클라우드 데이터 관련 
        Singleton<LoginState>.Instance.IsLoadCloudData = true;
        //강제로딩
        Singleton<LoginState>.Instance.ForceLoadCloudData = true;
        //클라우드에서 데이타 가지고 오기 
        Singleton<CloudDataManager>.Instance.LoadFromCloud(true);

        //업적 진행 보고
        Singleton<AchievementReporter>.Instance.ReportProgress();
    }



	/// <summary>
	/// 업적보기 
	/// </summary>
	/// <param name="value">결과값</param>
	void ShowAchievementUI(bool value)
	{
		//구글로그인 중이 아니면
		if (isSignInMode == false)
		{
			if (value)
			{
				//업적 보여주기 
				Social.ShowAchievementsUI();
			}
		}
	}

	/// <summary>
	/// 리더보드 보여주기
	/// </summary>
	/// <param name="value">결과값</param>
	void ShowLeaderboardUI(bool value)
	{
		//구글로그인 중이 아니면
		if (isSignInMode == false)
		{
			if (value)
			{
				//리더보드 보여주기 
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
			}
		}
	}

    /// <summary>
    /// Shows the reward dialog.
    /// </summary>
    void ShowRewardDialog()
    {
		//다이얼로그 보여주기 (확인 버튼) 
        rewardDialog.Open(() => { }, () => {
            // Closing the dialog hides the reminder arrow.
            arrowObject.SetActive(false);
        }, true);
    }

    /// <summary>
    /// Invokes the timer.
    /// </summary>
	/// <param name="value">시간 할것인지</param>
    void InvokeTimer(bool value)
    {
        if (value)
        {
            // The method is looked up by its string name, so renaming Timer stops the countdown
            // without any compile error.
            InvokeRepeating("Timer", 1.0f, 1.0f);
        }
        else
        {
            // CancelInvoke() with no arguments cancels every pending Invoke on this component, not
            // only Timer.
            CancelInvoke();
        }
    }

    /// <summary>
    /// 타이머
    /// </summary>
    void Timer()
    {
        //1. 첫 시작 -> 값이 0 이면 강제 셋팅 
        if (Singleton<GameDataManager>.Instance.GetGameData().rewardTimestamp == 0)
        {
            //1.1 리워드 가능 
            IsRewardEnabled = true;

            //1.2 라벨 초기화 
            timeLabel.text = "00:00";
            //1.3 알림상징 
            arrowObject.SetActive(true);
        }
        else
        {
            //2. 한참 계산한다.
            //2.1 지금시간
            DateTime now = DateTime.Now;
            //2.2 리워드 받은 시간 
            DateTime rewardTimestamp = Singleton<AnalyticsTracker>.Instance.TimestampToDateTime(Singleton<GameDataManager>.Instance.GetGameData().rewardTimestamp);
            //2.3 차이 
            TimeSpan gap = now.Subtract(rewardTimestamp);
            //2.4 60분 - 차이 = 남은 시간 , 만약, 값이 마이너스(-) 이면  3600 - "-" (마이너스) 값이 되어서 11:00 분 이상으로 나올수 있다. 
            double timeGap = 3600 - gap.TotalSeconds;
            // timeGap is 3600 minus the seconds elapsed since rewardTimestamp, so the box unlocks
            // one hour after it. If the stored timestamp is ahead of the device clock, the gap is
            // negative and timeGap goes above 3600, so the label can read 60:00 or more.
            int minute;
            int second;
            //3. 리워드 사용여부
            //3.1 남은 시간이 없으면 
            if (timeGap <= 0)
            {
                //3.1.1 리워드 사용가능 으로 바꾸고 
                IsRewardEnabled = true;
                //3.1.2 남은 시간을 0으로 표시함. 
                minute = 0;
                second = 0;
                // The arrow is re-shown on every tick while the reward is available. Hiding it
                // when the reward dialog closes only lasts until the next second.
                arrowObject.SetActive(true);
            }
            else
            {
                //3.2 리워드 사용가능 상태가 아님. 
                IsRewardEnabled = false;
                //3.2.1 분/초 표시함. 
                minute = (int)(timeGap / 60);
                // Whole minutes and leftover seconds of the remaining time. For example, 1830.7
                // seconds gives minute 30 and second 30, shown as "30:30".
                second = (int)(timeGap % 60);

                arrowObject.SetActive(false);
            }
            // Both fields are zero-padded to two digits. A minute value of 100 or more still
            // prints all of its digits.
            timeLabel.text = string.Format("{0:00}:{1:00}", minute, second);
            
            //표시한 라벨을 다이얼로그 창에도 넣어줌.
			if (RewardDialog.Instance != null)
			{
				// The dialog label is only mirrored while a RewardDialog instance exists. When
				// rewardTimestamp is 0, the dialog label is not updated at all.
				RewardDialog.Instance.timeLabel.text = timeLabel.text;
			}
            
        }
    } 
    /// <summary>
    /// Shows the how-to-play dialog.
    /// </summary>
    void ShowHowToPlayDialog()
    {
        //게임방법 팝업 띄우기
        GameObject howToPlayDialogObject = NGUITools.AddChild(dialogsObject, howToPlayDialogPrefab);
        howToPlayDialogObject.transform.localPosition = Vector3.zero;
        HowToPlayDialog howToPlayDialog = howToPlayDialogObject.GetComponent<HowToPlayDialog>();
        // The how-to-play dialog is created under dialogsObject and destroyed through the callback
        // passed to Open.
        howToPlayDialog.Open(() => howToPlayDialog.Close(), () => Destroy(howToPlayDialogObject), true, true);
    }
}
