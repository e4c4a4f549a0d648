namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Brush types for grid background of the form
    /// </summary>
    public enum GridBackgroundBrushStyle
    {
        /// <summary>
        /// Show card background as dots
        /// </summary>
        Dot,

        /// <summary>
        /// Show card background as lines
        /// </summary>
        Line
    }
} 
