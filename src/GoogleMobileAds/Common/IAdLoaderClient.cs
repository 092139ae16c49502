using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface that allows interacting with platform specific implementations of ad loader.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Internal, so only code in this assembly can implement or call it. A load either raises
        /// the failure event or delivers a custom native template ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
