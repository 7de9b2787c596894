/*
 * Opens through Dialog's Show with only the close callback, then fills in the two switch labels.
 * Each click flips a SoundSettings flag and redraws both labels. The music switch also starts
 * bgm_main or stops the music at once.
 */
using UnityEngine;
using System;
using Achievements;
using Framework.Sound;

/// <summary>
/// 옵션 다이얼로그. 음악/효과음 스위치.
/// </summary>
public class OptionDialog : Dialog<OptionDialog>
{
	public UILabel musicLabel;
	public UILabel soundLabel;

	public void Open(Action onOk, Action onClose, bool isShowTouchBlock, bool isStageScene)
	{
		Show(onClose);
		ShowSwitches();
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
