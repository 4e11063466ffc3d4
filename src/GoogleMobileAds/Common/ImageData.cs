namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Contains native image asset data, including texture, dimension and resolution
    /// </summary>
    public class ImageData
    {
        /// <summary>
        /// Raw image data for generating Texture2D
        /// </summary>
        public byte[] data;

        /// <summary>
        /// Width in dp
        /// </summary>
        public int width;

        /// <summary>
        /// Height in dp
        /// </summary>
        public int height;

        /// <summary>
        /// Constructor function with values.
        /// </summary>
        /// <param name="data">Raw data for the image.</param>
        /// <param name="width">Width in dp.</param>
        /// <param name="height">Height in dp.</param>
        public ImageData(byte[] data, int width, int height)
        {
            // The array is stored by reference, not copied; width and height are in dp, not
            // pixels.
            this.height = height;
            this.width = width;
            this.data = data;
        }
    }
}
