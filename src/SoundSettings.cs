using UnityEngine;
using Achievements;

/// <summary>
/// Music and sound switches, kept in PlayerPrefs.
/// </summary>
public class SoundSettings : Singleton<SoundSettings>
{
	public bool IsPlayMusic
	{
		get { return PlayerPrefs.GetInt("IsPlayMusic", 1) == 1; }
		set { PlayerPrefs.SetInt("IsPlayMusic", value ? 1 : 0); }
	}

	public bool IsPlaySound
	{
		get { return PlayerPrefs.GetInt("IsPlaySound", 1) == 1; }
		set { PlayerPrefs.SetInt("IsPlaySound", value ? 1 : 0); }
	}
}
