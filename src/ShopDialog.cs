using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 상점 다이얼로그. 코인 상품을 IABManager로 구매한다.
/// </summary>
public class ShopDialog : Dialog<ShopDialog>
{
	public void Open(Action onOk, Action onClose, bool isShowTouchBlock)
	{
		Show(onClose);
	}

	// 상품 버튼 (IABManager.ProductIds의 순번).
	public void OnClickProduct(int index)
	{
		Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
		IABManager.Purchase(IABManager.ProductIds[index]);
	}
}
