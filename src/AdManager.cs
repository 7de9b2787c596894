/*
 * Manages the game's ads. Setup creates a bottom banner and a centered medium rectangle, requests
 * an ad for each and hides them, then loads one interstitial. ShowInterstitial stores a callback
 * and shows the ad. When the ad closes, the handler sets the GlobalData flag, destroys the used
 * ad, loads a fresh one and then runs the stored callback. Setup must run before ShowInterstitial,
 * because Interstitial is null until then.
 */
using System;
using Achievements;
using GoogleMobileAds.Api;

/// <summary>
/// 광고 (배너, 중간 배너, 전면 광고).
/// </summary>
public class AdManager : Singleton<AdManager>
{
	// Google의 테스트 광고 단위.
	const string BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
	const string INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";

	Action onInterstitialClosed;

	public BannerView BannerView { get; private set; }
	public BannerView MediumBannerView { get; private set; }
	public InterstitialAd Interstitial { get; private set; }

	public static void Setup()
	{
		Instance.BannerView = LoadBanner(AdSize.Banner, AdPosition.Bottom);
		Instance.MediumBannerView = LoadBanner(AdSize.MediumRectangle, AdPosition.Center);
		Instance.LoadInterstitial();
	}

	static BannerView LoadBanner(AdSize size, AdPosition position)
	{
		BannerView banner = new BannerView(BANNER_ID, size, position);
		banner.LoadAd(new AdRequest.Builder().Build());
		// Banners are requested and then hidden straight away.
		banner.Hide();
		return banner;
	}

	void LoadInterstitial()
	{
		Interstitial = new InterstitialAd(INTERSTITIAL_ID);
		Interstitial.OnAdClosed += OnInterstitialClosed;
		Interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowInterstitial(Action onClosed)
	{
		onInterstitialClosed = onClosed;
		Interstitial.Show();
	}

	// 전면 광고가 닫히면 StageSceneManager.Update가 다음 장면을 부른다. 다음 광고를 미리 받아둔다.
	void OnInterstitialClosed(object sender, EventArgs args)
	{
		Singleton<GlobalData>.Instance.IsInterstitialAdClosed = true;
		Interstitial.Destroy();
		LoadInterstitial();
		if (onInterstitialClosed != null)
			onInterstitialClosed();
	}
}
