// Stand-in for the Google Mobile Ads SDK (the GoogleMobileAds.Api types that src/GoogleMobileAds does
// not hold): an ad is loaded once LoadAd is called, shows once (printed) and is then unloaded.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("ads: initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly string _adUnitId;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { _adUnitId = adUnitId; }
        /// <summary>
        /// Shows at once with no network load, unlike the Google SDK.
        /// </summary>
        public void LoadAd(AdRequest request) => Console.WriteLine("ads: banner shown " + _adUnitId);
    }

    public class InterstitialAd
    {
        readonly string _adUnitId;
        bool _loaded;
        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }
        /// <summary>
        /// Also loads at once; in the SDK, IsLoaded stays false until an asynchronous load ends.
        /// </summary>
        public void LoadAd(AdRequest request) => _loaded = true;
        public bool IsLoaded() => _loaded;
        public void Destroy() => _loaded = false;

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Console.WriteLine("ads: interstitial shown " + _adUnitId);
        }
    }

    public class RewardBasedVideoAd
    {
        string _adUnitId;
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => _adUnitId = adUnitId;
        public bool IsLoaded() => _adUnitId != null;

        public void Show()
        {
            if (_adUnitId == null) return;
            Console.WriteLine("ads: reward video shown " + _adUnitId);
            _adUnitId = null;
            // Fixed reward here; the SDK's comes from the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
