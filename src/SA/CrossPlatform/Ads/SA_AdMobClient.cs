/*
 * A shared static instance holds Google Mobile Ads banner, interstitial and rewarded-video
 * objects; it creates none itself and only keeps what callers assign.
 */
namespace SA.CrossPlatform.Ads
{
    public class SA_AdMobClient
    {
        private static readonly SA_AdMobClient s_instance = new SA_AdMobClient();
        public SA_AdMobClient() { }
        public static SA_AdMobClient Instance { get { return s_instance; } }

        public GoogleMobileAds.Api.BannerView Banner { get; set; }
        public GoogleMobileAds.Api.InterstitialAd Interstitial { get; set; }
        public GoogleMobileAds.Api.RewardBasedVideoAd RewardBasedVideo { get; set; }
    }
}
