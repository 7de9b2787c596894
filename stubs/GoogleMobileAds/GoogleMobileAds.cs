// Stand-in of Google Mobile Ads: banners print when shown or hidden; an interstitial loads at once and closes a frame after Show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner, MediumRectangle }
    public enum AdPosition { Bottom, Center }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string name;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { name = size + " banner at " + position; }
        public void LoadAd(AdRequest request) { }
        public void Show() { Debug.Log("Ad shown: " + name); }
        public void Hide() { Debug.Log("Ad hidden: " + name); }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        // Shown once: it must be loaded again for the next Show.
        public void Show()
        {
            Debug.Log("Ad shown: interstitial");
            loaded = false;
            Engine.After(0, () =>
            {
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
