namespace Dalladex.Imaging
{
    /// <summary>
    /// Value indicating the image formats for saving.
    /// </summary>
    public enum ImageSaveFormat
    {
        /// <summary>
        /// Bitmaps (.bmp).  An uncompressed image.
        /// </summary>
        Bmp = 0,
        /// <summary>
        /// Joint Photographics Experts Group (.jpg).  A lossy compression image.
        /// </summary>
        Jpeg = 1,
        /// <summary>
        /// Portable Network Graphics (.png).  A lossless compression image.
        /// </summary>
        Png = 2,
        /// <summary>
        /// Tagged Image File Format (.tif).  A lossless compression image.
        /// </summary>
        Tiff = 3,
    }
}
