namespace GoogleMobileAds.Api
{

    /// <summary>
    /// Default in app purchase handling interface.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback function called to process a succesful In App Purchase
        /// </summary>
        /// <param name="result">
        /// Interface for In App Purchase Request
        /// </param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        ///  Callback function called to verify an In App Purchase    
        /// </summary>
        /// <param name="sku">
        /// The store name for the in app item.
        /// </param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Returns the current public key
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
