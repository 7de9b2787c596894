using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 게임방법 다이얼로그. 메인 화면 첫 시작에만 열린다.
/// </summary>
public class HowToPlayDialog : MonoBehaviour
{
	Action onClose;

	public static HowToPlayDialog Instance { get; set; }

	[HideInInspector]
	public bool IsOpened { get; set; }

	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock, bool isFirstStart)
	{
		this.onClose = onClose;
		transform.position = Vector3.zero;
		IsOpened = true;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		Singleton<LoginState>.Instance.IsFirstStartMainScene = false;
		onClose();
		gameObject.SetActive(false);
		IsOpened = false;
	}

	public void OnClose()
	{
		Close();
	}
}
