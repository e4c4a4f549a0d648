namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Different background options for card form
    /// </summary>
    public enum BackgroundOptions
    {
        /// <summary>
        /// No object for background of card form
        /// </summary>
        None,

        /// <summary>
        /// Use color for the background of card form
        /// </summary>
        Color,

        /// <summary>
        /// Use image for the background of card form
        /// </summary>
        Image
    }
}
