namespace Dalladex.Imaging
{
    /// <summary>
    /// Values indicating different levels of compression, or quality, when saving to a jpeg.
    /// </summary>
    public enum ImageSaveQuality
    {
        /// <summary>
        /// Default save for jpeg images.
        /// </summary>
        Default = 0,
        /// <summary>
        /// The best possible quality for jpg images.
        /// </summary>
        Superb = 128,
        /// <summary>
        /// Good quality jpg images.
        /// </summary>
        Good = 256,
        /// <summary>
        /// Normal quality jpg images.
        /// </summary>
        Normal = 512,
        /// <summary>
        /// Average quality for jpg images.
        /// </summary>
        Average = 1024,
        /// <summary>
        /// Bad quality jpg images.
        /// </summary>
        Bad = 2048
    }
}
