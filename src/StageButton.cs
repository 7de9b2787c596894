using UnityEngine;
using Achievements;

/// <summary>
/// 스테이지 목록의 버튼. 열린 스테이지만 시작한다.
/// </summary>
public class StageButton : MonoBehaviour
{
	public int stage;

	public void OnClick()
	{
		if (stage > Singleton<StageDataManager>.Instance.OpenStage)
			return;

		Singleton<StageDataManager>.Instance.CurrentStage = stage;
		UIManager.Instance.ShowLoading();
		Application.LoadLevelAsync("StageScene");
	}
}
