namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Text can be formated multiple ways to show data in the way that 
    /// user wants it
    /// </summary>
    public enum DBTextFormats
    {
        /// <summary>
        /// Normal mode of database format text
        /// </summary>
        None,

        /// <summary>
        /// Capitalize is where first char is caplital rest of text is in low cap
        /// </summary>
        Capitalize,

        /// <summary>
        /// Where all char in the text is upper
        /// </summary>
        AllUppercase,

        /// <summary>
        /// Where all caracters of text is lower
        /// </summary>
        AllLowercase,

        /// <summary>
        /// Masked mode
        /// </summary>
        Masked
    }
}
