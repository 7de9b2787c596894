using UnityEngine;
using System;
using Achievements;
using Framework.Sound;

/// <summary>
/// 옵션 다이얼로그. 음악/효과음 스위치.
/// </summary>
public class OptionDialog : MonoBehaviour
{
	public UILabel musicLabel;
	public UILabel soundLabel;

	Action onClose;

	public static OptionDialog Instance { get; set; }

	[HideInInspector]
	public bool IsOpened { get; set; }

	void Awake() {
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock, bool isStageScene)
	{
		this.onClose = onClose;
		transform.position = Vector3.zero;
		IsOpened = true;
		gameObject.SetActive(true);
		ShowSwitches();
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

	public void OnClickMusic()
	{
		Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
		Singleton<SoundSettings>.Instance.IsPlayMusic = !Singleton<SoundSettings>.Instance.IsPlayMusic;

		if (Singleton<SoundSettings>.Instance.IsPlayMusic)
			SoundManager.Instance.PlayBGM("bgm_main");
		else
			SoundManager.Instance.StopBGM();
		ShowSwitches();
	}

	public void OnClickSound()
	{
		Singleton<SoundSettings>.Instance.IsPlaySound = !Singleton<SoundSettings>.Instance.IsPlaySound;
		Singleton<AnalyticsTracker>.Instance.PlaySoundClick();
		ShowSwitches();
	}

	void ShowSwitches()
	{
		musicLabel.text = Singleton<SoundSettings>.Instance.IsPlayMusic ? "ON" : "OFF";
		soundLabel.text = Singleton<SoundSettings>.Instance.IsPlaySound ? "ON" : "OFF";
	}
}
