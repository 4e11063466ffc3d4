using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender of the user. This is passed using Extras
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown Gender
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male Gender
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female gender
        /// </summary>
        Female = 2,
    }
}
