using UnityEngine;
using System;
using Achievements;

/// <summary>
/// 게임방법 다이얼로그. 메인 화면 첫 시작에만 열린다.
/// </summary>
public class HowToPlayDialog : Dialog<HowToPlayDialog>
{
	public void Open(Action onOk, Action onClose, bool isShowTouchBlock, bool isFirstStart)
	{
		Show(onClose);
	}

	public override void Close()
	{
		Singleton<LoginState>.Instance.IsFirstStartMainScene = false;
		base.Close();
	}
}
