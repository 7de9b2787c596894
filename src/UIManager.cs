using UnityEngine;
using Achievements;

public class UIManager
    : MonoBehaviour
{
	//---------------------------------------------------------------------
	//	環境構造体
	//---------------------------------------------------------------------
	public GameObject loadingPanel;

	//---------------------------------------------------------------------
	//	Properties
	//---------------------------------------------------------------------
	public static UIManager Instance { get; set; }


	//---------------------------------------------------------------------
	//	Monobehaviourコールバック
	//---------------------------------------------------------------------
	private void Awake()
	{
		UIManager.Instance = this;
	}

	private void Update()
	{
		this.UpdateInputKey();
	}


	//---------------------------------------------------------------------
	//	ローディング表示
	//---------------------------------------------------------------------
	public void ShowLoading()
	{
		this.loadingPanel.SetActive(true);
	}

	public void HideLoading()
	{
		this.loadingPanel.SetActive(false);
	}


	//---------------------------------------------------------------------
	//	メッセージボックス表示
	//---------------------------------------------------------------------
	public void ShowMessageBox()
	{
		var position = default(Vector3);

		MessageBox.Instance.Open(
			MessageBoxType.OK, string.Empty,
			delegate
			{
			},
			null, null, position
		);
	}


	//---------------------------------------------------------------------
	//	フレーム更新
	//---------------------------------------------------------------------
	private void UpdateInputKey()
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (MessageBox.Instance != null) {
					if (MessageBox.Instance.IsOpened) {
						if (AdManager.Instance.MediumBannerView != null) {
							AdManager.Instance.MediumBannerView.Hide();
						}

						if (MainSceneManager.Instance != null) {
							if (AdManager.Instance.BannerView != null) {
								AdManager.Instance.BannerView.Show();
							}
						}

						MessageBox.Instance.Close();
						return;
					}
				}

				if (HowToPlayDialog.Instance != null) {
					if (HowToPlayDialog.Instance.IsOpened) {
						HowToPlayDialog.Instance.OnClose();
						return;
					}
				}

				if (OptionDialog.Instance != null) {
					if (OptionDialog.Instance.IsOpened) {
						OptionDialog.Instance.OnClose();
						return;
					}
				}

				if (ShopDialog.Instance != null) {
					if (ShopDialog.Instance.IsOpened) {
						ShopDialog.Instance.OnClose();
						return;
					}
				}

				if (PauseDialog.Instance != null) {
					if (PauseDialog.Instance.IsOpened) {
						PauseDialog.Instance.OnClose();
						return;
					}
				}

				if (RewardDialog.Instance != null) {
					if (RewardDialog.Instance.IsOpened) {
						RewardDialog.Instance.OnClose();
						return;
					}
				}

				if (ResultDialog.Instance != null) {
					if (ResultDialog.Instance.IsOpened) {
						ResultDialog.Instance.OnClose();
						return;
					}
				}

				if (StageSceneManager.Instance != null) {
					StageSceneManager.Instance.OnClickPause();
				}
				else if (TitleSceneManager.Instance != null) {
					Application.LoadLevelAsync("MainScene");
				}
				else {
					var pos = new Vector3(0, -180.0f, 0);

					if (AdManager.Instance.BannerView != null) {
 						AdManager.Instance.BannerView.Hide();
					}

					if (AdManager.Instance.MediumBannerView != null) {
 						AdManager.Instance.MediumBannerView.Show();
					}

					MessageBox.Instance.Open(
						MessageBoxType.YesNo, Localization.Get("Common_QuitTheGame"), null,
						delegate {
							Singleton<AnalyticsTracker>.Instance.OnClickQuit();
						},
						delegate {
							if (AdManager.Instance.MediumBannerView != null) {
								AdManager.Instance.MediumBannerView.Hide();
							}

							if (AdManager.Instance.BannerView != null) {
								AdManager.Instance.BannerView.Show();
							}
						},
						pos
					);
				}
			}
		}
#endif
	}


	//---------------------------------------------------------------------
	//	ログコールバック設定
	//---------------------------------------------------------------------
	private void SetLogCallback()
	{
		Application.RegisterLogCallback(this.OnLog);
	}

	private void OnLog(string logString, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) {
			var position = default(Vector3);

			MessageBox.Instance.Open(
				MessageBoxType.OK, logString + "\n" + stackTrace,
				delegate
				{
				},
				null, null, position
			);
		}
	}
}
