namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type declaration of the possible resolutions possible against a Custom Inapp purchase event.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure of the transaction.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// Success of the transaction
        /// </summary>
        Success = 1,

        /// <summary>
        /// Cancellation of the transaction .
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// Invalid Product of the transaction.
        /// </summary>
        InvalidProduct = 3,
    }
}
