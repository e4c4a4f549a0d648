namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Outline font style for text
    /// </summary>
    public enum FontStyle
    {
        /// <summary>
        /// Normal font style
        /// </summary>
        Normal,

        /// <summary>
        /// Bold font is a old style for better reading 
        /// </summary>
        Bold,

        /// <summary>
        /// Italic style for fonts
        /// </summary>
        Italic
    }
}
