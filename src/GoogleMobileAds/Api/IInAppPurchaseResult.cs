namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface to process an in app purchase event
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        /// <summary>
        /// Called once the purchase named by ProductId has been processed.
        /// </summary>
        void FinishPurchase();
    }
}
