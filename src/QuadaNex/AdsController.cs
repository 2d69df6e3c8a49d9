/*
 * Wraps the SA AdMob controller for a single bottom banner. On Start it hooks the ad events,
 * initialises AdMob and requests a banner. The banner events then keep _bannerLoaded current, and
 * ShowBanner and HideBanner act on that flag, so other screens can call them at any time without
 * knowing whether a banner has loaded. Interstitial events are subscribed, but their handlers do
 * nothing.
 */
using GoogleMobileAds.Api;
using System;

namespace QuadaNex {
    public class AdsController : MonoSingleton<AdsController>
    {
        /// <summary>
        /// Only the banner load and load-failure events change this; it stays false until the first
        /// banner arrives.
        /// </summary>
        private bool _bannerLoaded;
        
        void Start()
        {
            // The handlers are attached before Init and the first request, so they are in place
            // when the first banner reports back.
            SubscribeOnAdEvents();
            SA.CrossPlatform.Ads.SA_AdMobController.Init();
            SA.CrossPlatform.Ads.SA_AdMobController.RequestBanner(AdSize.Banner, AdPosition.Bottom);
        }

        void SubscribeOnAdEvents()
        {
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdLoaded += HandleInterstitialLoaded;
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdFailedToLoad += HandleInterstitialFailedToLoad;
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdClosed += HandleInterstitialClosed;
            SA.CrossPlatform.Ads.SA_AdMobController.OnBannerAdLoaded += HandleBannerLoaded;
            SA.CrossPlatform.Ads.SA_AdMobController.OnBannerAdFailedToLoad += HandleBannerFailedToLoad;
        }

        /// <summary>
        /// Detaches exactly the five handlers that SubscribeOnAdEvents attaches.
        /// </summary>
        void UnSubscribeFromAdEvents()
        {
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdLoaded -= HandleInterstitialLoaded;
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdFailedToLoad -= HandleInterstitialFailedToLoad;
            SA.CrossPlatform.Ads.SA_AdMobController.OnInterstitialAdClosed -= HandleInterstitialClosed;
            SA.CrossPlatform.Ads.SA_AdMobController.OnBannerAdLoaded -= HandleBannerLoaded;
            SA.CrossPlatform.Ads.SA_AdMobController.OnBannerAdFailedToLoad -= HandleBannerFailedToLoad;
        }

        /// <summary>
        /// With no loaded banner this requests a new one instead of showing, so calling it after a
        /// failed load starts a retry.
        /// </summary>
        public void ShowBanner()
        {
            if (_bannerLoaded)
            {
                SA.CrossPlatform.Ads.SA_AdMobController.ShowBanner();
            }
            else
            {
                SA.CrossPlatform.Ads.SA_AdMobController.RequestBanner(AdSize.Banner, AdPosition.Bottom);
            }
        }

        /// <summary>
        /// Does nothing while no banner is loaded.
        /// </summary>
        public void HideBanner()
        {
            if (_bannerLoaded)
            {
                SA.CrossPlatform.Ads.SA_AdMobController.HideBanner();
            }
        }



        void HandleBannerLoaded(object sender, EventArgs args)
        {
            _bannerLoaded = true;
        }

        void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            _bannerLoaded = false;
        }

        void HandleInterstitialLoaded(object sender, EventArgs args)
        {
        }

        void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        void HandleInterstitialClosed(object sender, EventArgs args)
        {
        }
    }
}
