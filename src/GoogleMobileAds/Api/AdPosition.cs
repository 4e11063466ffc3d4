using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies where Banners and AdViews should be positioned.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values for AdView and BannerView.
        /// </summary>
        /// 
        /// Positions the view centered at the top of the screen.
        Top = 0,
        
        /// Positions the view centered at the bottom of the screen.
        Bottom = 1,
        
        /// <summary>
        /// Values for BannerView.
        /// </summary>
        /// 
        /// Positions the view in the upper left corner of the screen.
        TopLeft = 2,
        
        /// Positions the view in the upper right corner of the screen.
        TopRight = 3,
        
        /// Positions the view in the lower left corner of the screen.
        BottomLeft = 4,
        
        /// Positions the view in the lower right corner of the screen.
        BottomRight = 5,
        
        /// Positions the view in the center of the screen.
        Center = 6,
    }
}
