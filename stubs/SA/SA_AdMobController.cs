// Stand-in for the ad wrapper's SA_AdMobController: no ad network is here, so a banner request answers at
// once with the banner loaded, and showing or hiding it is logged.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace SA.CrossPlatform.Ads
{
    public static class SA_AdMobController
    {
        public static event EventHandler<EventArgs> OnInterstitialAdLoaded;
        public static event EventHandler<AdFailedToLoadEventArgs> OnInterstitialAdFailedToLoad;
        public static event EventHandler<EventArgs> OnInterstitialAdClosed;
        public static event EventHandler<EventArgs> OnBannerAdLoaded;
        public static event EventHandler<AdFailedToLoadEventArgs> OnBannerAdFailedToLoad;

        public static void Init()
        {
        }

        public static void RequestBanner(AdSize size, AdPosition position)
        {
            OnBannerAdLoaded?.Invoke(null, EventArgs.Empty);
        }

        public static void ShowBanner()
        {
            Debug.Log("Banner shown");
        }

        public static void HideBanner()
        {
            Debug.Log("Banner hidden");
        }
    }
}
