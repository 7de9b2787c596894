/*
 * Runs the loading scene: it stores a language in PlayerPrefs, calls Setup on IABManager,
 * AdManager and SoundManager, fades out the Google Play object, then loads the next scene. A
 * network country of "kr" sets IsEveryone and sends play to "Prev" instead of "TitleScene".
 */
using UnityEngine;
using System.Collections;
using Achievements;

public class LoaderSceneManager : MonoBehaviour {
	public GameObject googlePlayObject;
	public GameObject ciObject;

	private bool isEnabledCISprite;

	IEnumerator Start()
	{
		SetLanguage();
		IABManager.Setup();
		AdManager.Setup();
		Framework.Sound.SoundManager.Setup ();

		// Waits for StartCI to finish, so the next scene loads only after the fade.
		yield return StartCoroutine (StartCI ());
		ShowNextScene ();
	}

	void SetLanguage()
	{
		/************
		 * 언어 세팅
		 * *********/
		string language = "English";		//기본 세팅 영어
		
		string platformLanguageName = string.Empty;
		platformLanguageName = GameManager.Instance.PlatformUtil.GetNetworkCountry ().ToString ();
		
		GlobalData.Instance.IsEveryone = false;
		isEnabledCISprite = false;
		// Only an exact lowercase "kr" matches.
		if (platformLanguageName.Equals("kr"))
		{
			GlobalData.Instance.IsEveryone = true;
			isEnabledCISprite = true;
		}

		// Replaces the English default; "Unknown" falls back to English below.
		language = Singleton<AnalyticsTracker>.Instance.GetSystemLanguage();
		
		//못찾아오면 영어로
		if (language.Equals("Unknown"))
		{
			language = "English";
		}
		PlayerPrefs.SetString("Language", language);


		Resources.UnloadUnusedAssets();
	}

	// Set the CI image
	public IEnumerator StartCI()
	{
		ciObject.GetComponent<UISprite>().enabled = false;		
		yield return new WaitForSeconds(1.0f);
		
		var tween = TweenAlpha.Begin (googlePlayObject, 0.5f, 0.0f);
		EventDelegate.Set (tween.onFinished, delegate() {
			googlePlayObject.SetActive(false);
		});
		
		// Only the tween's finish callback deactivates the object and ends this wait.
		while (googlePlayObject.activeInHierarchy)
		{
			yield return null;
		}
	}
	
	public void ShowNextScene()
	{
		if (isEnabledCISprite)
		{
			Application.LoadLevelAsync("Prev");
		}
		else
		{
			Application.LoadLevelAsync("TitleScene");
		}
	}
}
