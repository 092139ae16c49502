using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface that allows interacting with platform specific implementations of BannerView
    /// through the BannerView class.
    /// </summary>
    internal interface IBannerClient
    {
        /// <summary>
        /// Internal, so only code in this assembly can implement or call it. Every event except
        /// load failure carries plain EventArgs. Load failure carries AdFailedToLoadEventArgs.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view with the specified ad size and position on the screen.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner view with the specified ad size at the top left cordinates.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
