using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 보상상자 다이얼로그. 한 시간마다 코인을 준다.
/// </summary>
public class RewardDialog : Dialog<RewardDialog>
{
	public const int REWARD_COIN = 100;

	public UILabel timeLabel;

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock)
	{
		Show(onClose);
	}

	// 보상 받기: 받을 수 있을 때만 코인 지급, 받은 시간 저장 (타이머가 60:00부터 다시 시작).
	public void OnClickReward()
	{
		Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
		if (!MainSceneManager.Instance.IsRewardEnabled)
			return;

		MainSceneManager.Instance.IsRewardEnabled = false;
		MainSceneManager.Instance.AddCoin(REWARD_COIN);
		Singleton<GameDataManager>.Instance.GetGameData().rewardTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		Close();
	}
}
