/*
 * OpenBox always shows this box's coin amount. Only the box whose index equals the picked number
 * switches to the open sprite, credits its coins and saves. OnClick asks ResultDialog to open the
 * boxes with this index, unless a box has already been opened.
 */
using UnityEngine;
using Achievements;

/// <summary>
/// 결과창의 보상 상자. 고른 상자의 코인만 지급된다.
/// </summary>
public class RewardBox : MonoBehaviour {
	public int index;
	public UILabel coinLabel;

	int coin;

	public void SetCoin(int coin) {
		this.coin = coin;
	}

	public void OpenBox(int pickedBoxNumber) {
		coinLabel.text = coin.ToString("N0");
		if (index != pickedBoxNumber)
			return;
		GetComponent<UISprite>().spriteName = "common_rewardbox_open";
		StageSceneManager.Instance.AddCoin(coin);
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
	}

	public void OnClick() {
		if (!ResultDialog.Instance.IsRewardBoxOpened)
			ResultDialog.Instance.ShowOpenRewardBox(index);
	}
}
