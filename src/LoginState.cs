/*
 * The three plain fields are in-memory flags only. The properties read and write PlayerPrefs on
 * every access, storing booleans as 1 or 0. A key that was never written gives false or zero,
 * except IsFirstStartMainScene, which starts out true.
 */
using UnityEngine;
using Achievements;

/// <summary>
/// Sign-in and prompt state; what is read at launch is kept in PlayerPrefs.
/// </summary>
public class LoginState : Singleton<LoginState>
{
	public bool IsLoadCloudData;
	public bool ForceLoadCloudData;
	public bool skipToStageScene;

	public bool IsFacebookLogedIn
	{
		get { return PlayerPrefs.GetInt("IsFacebookLogedIn", 0) == 1; }
		set { PlayerPrefs.SetInt("IsFacebookLogedIn", value ? 1 : 0); }
	}

	public bool IsGooglePlusSignedIn
	{
		get { return PlayerPrefs.GetInt("IsGooglePlusSignedIn", 0) == 1; }
		set { PlayerPrefs.SetInt("IsGooglePlusSignedIn", value ? 1 : 0); }
	}

	public bool IsFirstStartMainScene
	{
		get { return PlayerPrefs.GetInt("IsFirstStartMainScene", 1) == 1; }
		set { PlayerPrefs.SetInt("IsFirstStartMainScene", value ? 1 : 0); }
	}

	public bool appStoreRate
	{
		get { return PlayerPrefs.GetInt("appStoreRate", 0) == 1; }
		set { PlayerPrefs.SetInt("appStoreRate", value ? 1 : 0); }
	}

	public int rewardPerfectClearCount
	{
		get { return PlayerPrefs.GetInt("rewardPerfectClearCount", 0); }
		set { PlayerPrefs.SetInt("rewardPerfectClearCount", value); }
	}
}
