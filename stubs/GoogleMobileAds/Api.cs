// Stand-in for the Google Mobile Ads plug-in: the types the project's ad code names. No ad network is here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
    }

    public class InterstitialAd
    {
    }

    public class RewardBasedVideoAd
    {
    }
}
