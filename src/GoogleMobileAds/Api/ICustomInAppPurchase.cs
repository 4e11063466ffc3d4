namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event interface for Custom In App Purchase
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Reports how the purchase for ProductId ended, as a PurchaseResolutionType.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
