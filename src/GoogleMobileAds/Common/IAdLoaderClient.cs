using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Abstraction for a client implementing ad loading.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// LoadAd returns nothing, so success or failure is reported through these events.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
