namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native Ad Types supported
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, and also this enum's default value, zero.
        /// </summary>
        CustomTemplate = 0,
    }
}
