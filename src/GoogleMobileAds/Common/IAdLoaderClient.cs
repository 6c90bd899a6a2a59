using System;

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // This interface describes the shared methods for an AdLoaderClient.
    public interface IAdLoaderClient
    {
        // Raised when a native ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom template ad has been loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a native ad.
        void LoadAd(AdRequest request);
    }
}
