using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 상점 다이얼로그. 코인 상품을 IABManager로 구매한다.
/// </summary>
public class ShopDialog : MonoBehaviour
{
	Action onClose;

	public static ShopDialog Instance { get; set; }

	[HideInInspector]
	public bool IsOpened { get; set; }

	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock)
	{
		this.onClose = onClose;
		IsOpened = true;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		onClose();
		gameObject.SetActive(false);
		IsOpened = false;
	}

	public void OnClose()
	{
		Close();
	}

	// 상품 버튼 (IABManager.ProductIds의 순번).
	public void OnClickProduct(int index)
	{
		Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
		IABManager.Purchase(IABManager.ProductIds[index]);
	}
}
