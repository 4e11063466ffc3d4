using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for the AdLoader Client
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Event to notify failure of ad loading
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Event to notify successfull loading of the Ad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Load the given Ad to apply the given Ad request
        /// </summary>
        /// <param name="request">
        /// Ad Request to be applied to Ad
        /// </param>
        void LoadAd(AdRequest request);
    }
}
