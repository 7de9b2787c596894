using System;
using System.Text;
using UnityEngine;
using Achievements;
using Framework.Sound;

/// <summary>
/// Analytics hits and small shared helpers: device facts, conversions, effect sounds and reward counts.
/// </summary>
public class AnalyticsTracker : Singleton<AnalyticsTracker>
{
	private static readonly System.Random random = new System.Random();

	public string ToHexString(byte[] bytes, bool upperCase)
	{
		StringBuilder result = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes)
			result.Append(b.ToString(upperCase ? "X2" : "x2"));
		return result.ToString();
	}

	public string GetSystemLanguage()
	{
		return Application.systemLanguage.ToString();
	}

	public bool IsOnline()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public string GetAndroidID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public DateTime TimestampToDateTime(long unixSeconds)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixSeconds).ToLocalTime();
	}

	public byte[] ConvertFromStringToBytes(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	public string ConvertFromBytesToString(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	public void PlaySoundClick()
	{
		SoundManager.Instance.PlayOneShot("common_click");
	}

	public void SendScreenHit(GoogleAnalyticsV3 ga, string screen)
	{
		if (ga != null)
			ga.LogScreen(screen);
	}

	public void SendEventHit(GoogleAnalyticsV3 ga, string category, string action, string label, long value)
	{
		if (ga != null)
			ga.LogEvent(category, action, label, value);
	}

	public void LogPauseEvent()
	{
		SendEventHit(null, "Stage Scene", "Pause", null, 1);
	}

	// Counts the plays that ResultDialog spaces the interstitials by.
	public void OnCheckAdShow()
	{
		++Singleton<GameDataManager>.Instance.GetGameData().gamePlayCount;
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
	}

	// After delay, shows the sprite's object shrinking from scale to its size, with the click sound.
	public void EffectSoundPlayer(UISprite sprite, Vector3 scale, float duration, float delay)
	{
		LeanTween.delayedCall(delay, () =>
		{
			// The scene may have been left before the delay ran out.
			if (sprite == null)
				return;
			sprite.gameObject.SetActive(true);
			sprite.transform.localScale = scale;
			LeanTween.scale(sprite.gameObject, new Vector3(1f, 1f, 1f), duration).setEase(LeanTweenType.easeOutElastic);
			SoundManager.Instance.PlayOneShot("common_click");
		});
	}

	public void EffectSoundPlayer(UISprite sprite, float duration, float delay)
	{
		EffectSoundPlayer(sprite, new Vector3(2f, 2f, 1f), duration, delay);
	}

	// The perfect-clear count, the clear count and one between them, in random order.
	public int[] GetRandomCoinCount(int perfectRatio, int clearRatio)
	{
		int[] counts = { perfectRatio, clearRatio, (perfectRatio + clearRatio) / 2 };
		for (int i = counts.Length - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int count = counts[i];
			counts[i] = counts[j];
			counts[j] = count;
		}
		return counts;
	}

	public void RegisterAuthenticationCallback()
	{
		// The sign-in that follows is remembered for the next launches once it succeeds; AppManager lives across scenes.
		System.Collections.IEnumerator RememberSignIn()
		{
			while (!Social.localUser.authenticated)
				yield return null;
			Singleton<LoginState>.Instance.IsGooglePlusSignedIn = true;
		}
		AppManager.Instance.StartCoroutine(RememberSignIn());
	}

	public void OnClickQuit()
	{
		SendEventHit(null, "Platform", "Quit", null, 1);
		Singleton<GameManager>.Instance.PlatformUtil.QuitApplication();
	}
}
