namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Different type of image formats for database insert
    /// or creating new table on databse
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// No format has been selected
        /// </summary>
        NoFormat=-1,

        /// <summary>
        /// Bitmap format
        /// </summary>
        Bitmap,

        /// <summary>
        /// Jpeg format
        /// </summary>
        Jpeg,

        /// <summary>
        /// Portable Network Graphics (PNG)
        /// </summary>
        Png,

        /// <summary>
        /// Tagged image file format (TIFF)
        /// </summary>
        Tiff,
    }
}
