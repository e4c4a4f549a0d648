namespace Dalladex.Imaging
{
    /// <summary>
    /// Determines where to save an image.
    /// </summary>
    public enum ImageSaveOption
    {
        /// <summary>
        /// Save the image to the database in a binary stream.
        /// </summary>
        SaveToDatabase = 0,
        /// <summary>
        /// Save the image to the file system.
        /// </summary>
        SaveToFile = 1,
        /// <summary>
        /// Don't save the image at all.  This is mostly for cloning of an image.
        /// </summary>
        DoNotSave = 2,
    }
}
