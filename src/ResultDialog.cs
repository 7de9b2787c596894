using UnityEngine;
using System;
using System.Collections;
using Achievements;

public class ResultDialog : MonoBehaviour
{
	public UILabel stageLabel;
	public UILabel scoreLabel;
	public UILabel coinLabel;
	public UILabel recordLabel;
	public GameObject ClearGameText;
	public GameObject GameOverText;
	public GameObject[] starSprite;
	public GameObject dialog;
	public GameObject retryButton;
	public GameObject centerRetryButton;
	public GameObject nextStageButton;
	public GameObject[] rewardBoxes;
	public GameObject rewardConfirmButton;
	public GameObject closeButton;
	public GameObject[] arrowObjects;
	
	BoardManager boardManager;
	Action closeDelegate;
	
	bool isClearGame = false;

	#region Properties
	public static ResultDialog Instance { get; set; }
	
	[HideInInspector]
	public bool IsOpened { get; set; }
	
	[HideInInspector]
	public bool IsRewardBoxOpened { get; set; }
	#endregion
	
	#region MonoBehaviour functions
	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
		
		boardManager = GameObject.FindGameObjectWithTag("Board").GetComponent<BoardManager>();
	}
	#endregion
	
	#region Public functions
	public void Open(Action onOk, Action onClose, bool isClearGame, bool isShowTouchBlock = true)
	{
		IsOpened = true;
		Singleton<GlobalData>.Instance.GameResultProcess = GameResultProcessType.None;
		dialog.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		LeanTween.scale(dialog.gameObject, new Vector2(1f,1f), 0.5f).setEase (LeanTweenType.easeOutElastic);
		
		closeDelegate = onClose;
		transform.position = Vector3.zero;
		gameObject.SetActive(true);
		Transform t = gameObject.transform.FindChild ("TouchBlock");
		t.gameObject.SetActive (isShowTouchBlock);

		// close button, reward button은 무조건 사라짐.
		closeButton.SetActive(false);
		rewardConfirmButton.SetActive(false);
		centerRetryButton.SetActive(false);
		retryButton.SetActive (false);
		nextStageButton.SetActive (false);

		HideOpenRewardBoxes();
		HideStarGrades();

		// clear game이면,
		if(isClearGame) {
			StartCoroutine(ShowOpenRewardBoxCoroutine());
			StartCoroutine(ShowGetStarCoroutine());
			
		}
		
		this.isClearGame = isClearGame;
		
		if(isClearGame) {
			ClearGameText.SetActive(true);
			GameOverText.SetActive(false);
		}
		else {
			for(int i = 0; i < 3; ++i) {
				starSprite[i].SetActive(false);
			}
			
			ClearGameText.SetActive(false);
			GameOverText.SetActive(true);
		}
		
		ShowResultScores();
		
		if(!isClearGame) {
			HideOpenRewardBoxes();
			ShowCommandButton();
		}
	}
	
	private IEnumerator ShowGetStarCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		if(boardManager.StageClearGrade > 0)
		{
			Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(starSprite[0].GetComponent<UISprite>(),new Vector3(3f, 3f, 1f), 0.5f, 0);
			if(boardManager.StageClearGrade > 1)
			{
				LeanTween.delayedCall(0.5f, () =>{ 
					Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(starSprite[1].GetComponent<UISprite>(),new Vector3(3f, 3f, 1f), 0.5f, 0);
					if(boardManager.StageClearGrade > 2)
					{
						LeanTween.delayedCall(0.5f, () =>{ 
							Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(starSprite[2].GetComponent<UISprite>(),new Vector3(3f, 3f, 1f), 0.5f, 0);
						});
					}
				});
				    
			}
		}
	}
	
	private void ShowResultScores()
	{
		stageLabel.text = Singleton<StageDataManager>.Instance.CurrentStage.ToString();
		scoreLabel.text = boardManager.ScoreValue.ToString("N0");
		coinLabel.text = boardManager.RewardCoinValue.ToString("N0");
		
		int min = (int)(boardManager.RealPlayTime / 60f);
		int sec = (int)(boardManager.RealPlayTime % 60f);   
		
		string result = string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec);
		
		recordLabel.text = result;
	}
	
	// Close Dialog
	private void CloseDialog()
	{
		// close 함수 실행
		closeDelegate();
		
		gameObject.SetActive(false);
		IsOpened = false;
	}
	
	public void OnRetry()
	{
		Singleton<AnalyticsTracker>.Instance.OnCheckAdShow();
		CloseDialog ();
		
		if(AdManager.Instance.Interstitial != null)
		{
			if(AdManager.Instance.Interstitial.IsLoaded()) // AD가 가져오지 못한 상태이면, 그냥 넘어감.
			{
				if(Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount >= 3 )
				{
					// 3회 플레이하였으면,
					Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount = 0; // 초기화
					Singleton<GlobalData>.Instance.GameResultProcess = GameResultProcessType.RetryStage;
					AdManager.Instance.ShowInterstitial(null);
				}
				else
				{
					StageSceneManager.Instance.Retry();
				}
			}
			else
			{
				StageSceneManager.Instance.Retry();
			}
		}
		else
		{
			StageSceneManager.Instance.Retry();
		}
	}
	
	public void OnNextStage()
	{
		Singleton<AnalyticsTracker>.Instance.OnCheckAdShow();
		CloseDialog ();
		
		Singleton<StageDataManager>.Instance.CurrentStage++;
		
		if(AdManager.Instance.Interstitial != null)
		{
			if(AdManager.Instance.Interstitial.IsLoaded()) // AD가 가져오지 못한 상태이면, 그냥 넘어감.
			{
				if(Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount >= 3 )
				{
					// 3회 플레이하였으면,
					Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount = 0; // 초기화
					Singleton<GlobalData>.Instance.GameResultProcess = GameResultProcessType.NextStage;
					AdManager.Instance.ShowInterstitial(null);
				}
				else
				{
					StageSceneManager.Instance.Retry();
				}
			}
			else
			{
				StageSceneManager.Instance.Retry();
			}
		}
		else
		{
			StageSceneManager.Instance.Retry();
		}
	}
	
	public void OnClose() 
	{
		Singleton<AnalyticsTracker>.Instance.OnCheckAdShow();
		UIManager.Instance.ShowLoading();
		Singleton<CloudDataManager>.Instance.SaveToCloud();

		CloseDialog();
		Debug.Log("======================= gamePlayCount : " + Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount);

		if(AdManager.Instance.Interstitial != null)
		{
			if(AdManager.Instance.Interstitial.IsLoaded()) // AD가 가져오지 못한 상태이면, 그냥 넘어감.
			{
				if(Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount >= 3 )
				{

					// 3회 플레이하였으면,
					Debug.Log("======================= gamePlayCount 2: " + Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount);
					Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount = 0; // 초기화
					Debug.Log("======================= gamePlayCount 3: " + Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount);
					Singleton<GlobalData>.Instance.GameResultProcess = GameResultProcessType.MoveToMainMenu;
					UIManager.Instance.ShowLoading();
					AdManager.Instance.ShowInterstitial(null);
				}
				else
				{
					Application.LoadLevelAsync("MainScene");
				}
			}
			else
			{
				Application.LoadLevelAsync("MainScene");
			}
		}
		else
		{
			Application.LoadLevelAsync("MainScene");
		}

	}
	
	public void HideStarGrades()
	{
		for(int i = 0; i < 3; ++i)
		{
			starSprite[i].SetActive(false);
		}
	}
	
	public void ShowCommandButton()
	{
		Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(closeButton.GetComponent<UISprite>(), 0.5f, 0);
		
		if(isClearGame)
		{
			centerRetryButton.SetActive (false);
			if(Singleton<StageDataManager>.Instance.CurrentStage < Singleton<StageDataManager>.Instance.StageListData.stages.Length)
			{
				Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(retryButton.GetComponent<UISprite>(), 0.5f, 0);
			}
			else
			{
				Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(centerRetryButton.GetComponent<UISprite>(), 0.5f, 0);
			}
			if(Singleton<StageDataManager>.Instance.CurrentStage < Singleton<StageDataManager>.Instance.StageListData.stages.Length)
			{
				
				Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(nextStageButton.GetComponent<UISprite>(), 0.5f, 0);
			}
		}
		else
		{
			retryButton.SetActive (false);
			Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(centerRetryButton.GetComponent<UISprite>(), 0.5f, 0);
		}
	}
	
	public void ShowOpenRewardBox(int boxNumber)
	{
		IsRewardBoxOpened = true;
		int[] resultCoinCount = Singleton<AnalyticsTracker>.Instance.GetRandomCoinCount(
			RewardTables.RewardPerfectClearCoinRatio[boardManager.StageClearGrade-1],
			RewardTables.RewardClearCoinRatio[boardManager.StageClearGrade-1]);
		for(int i = 0; i < 3; ++i)
		{
			rewardBoxes[i].GetComponent<ScaleAnimation>().enabled = false;
			arrowObjects[i].SetActive (false);
			rewardBoxes[i].GetComponent<RewardBox>().SetCoin(resultCoinCount[i]*10);
			rewardBoxes[i].GetComponent<RewardBox>().OpenBox (boxNumber);
		}
		
		Singleton<AnalyticsTracker>.Instance.EffectSoundPlayer(rewardConfirmButton.GetComponent<UISprite>(), 0.5f, 0);
	}
	
	private IEnumerator ShowOpenRewardBoxCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 3; ++i)
		{
			rewardBoxes[i].GetComponent<ScaleAnimation>().enabled = true;
			arrowObjects[i].SetActive (true);
			rewardBoxes[i].GetComponent<UISprite>().spriteName = "common_rewardbox_"+boardManager.StageClearGrade.ToString("00");
			rewardBoxes[i].GetComponent<UIButton>().normalSprite = "common_rewardbox_"+boardManager.StageClearGrade.ToString("00");
			rewardBoxes[i].GetComponent<UIButton>().pressedSprite = "common_rewardbox_"+boardManager.StageClearGrade.ToString("00");
			rewardBoxes[i].SetActive(true);
		}
	}
	
	private void HideOpenRewardBoxes()
	{
		for(int i = 0; i < 3; ++i)
		{
			arrowObjects[i].SetActive (false);
			rewardBoxes[i].SetActive(false);
		}
	}
	#endregion

	// 리워드 보상 받기 클릭시
	public void OnClickRewardConfirmButton()
	{
		// reward창 닫음.
		HideOpenRewardBoxes();
		rewardConfirmButton.SetActive(false);
		ShowCommandButton();

		// app store rate 설정
		// rate 했으면 리턴.
		if(Singleton<LoginState>.Instance.appStoreRate) return;
			
		++Singleton<LoginState>.Instance.rewardPerfectClearCount;
		if(Singleton<LoginState>.Instance.rewardPerfectClearCount % 10 == 0)
		{
			if(Singleton<LoginState>.Instance.rewardPerfectClearCount > 30)
			{
				Singleton<LoginState>.Instance.appStoreRate = true;
			}
			else
			{
				// rate 다이얼로그 출력.
				MessageBox.Instance.Open(
					MessageBoxType.YesNo,
					Localization.Get("Common_RateGame"),
					null,
					RateGame,
					NoRateGame,
					Vector3.zero);
			}
		}
	}
	
	// app store rate dialog의 ok버튼을 누른 경우
	private static void RateGame()
	{
		// webbrowser로 AppStore 띄움.
		Singleton<LoginState>.Instance.appStoreRate = true;
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);

		#if UNITY_EDITOR
		
		#elif UNITY_IOS
		Application.OpenURL("itms-apps://itunes.apple.com/app/idAPP_STORE_ID");
		#elif UNITY_ANDROID
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.tilepuzzle");
		#endif
		if(StageSceneManager.Instance != null)
		{
			Singleton<AnalyticsTracker>.Instance.SendEventHit(StageSceneManager.Instance.googleAnalytics, "Result Dialog", "Rate Game", null, 1);
		}
	}
	
	// app store rate diaog의 no 버튼을 누른 경우
	private static void NoRateGame()
	{
	}
		
}
