namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom In app purchase handling interface
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Process the given In App Purchase event
        /// </summary>
        /// <param name="purchase">
        /// Interface for the In App Purchase event
        /// </param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
