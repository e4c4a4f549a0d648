namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Grid type for card
    /// </summary>
    public enum GridType
    {
        /// <summary>
        /// Form will use rectangle as grid type
        /// </summary>
        Rectangle,

        /// <summary>
        /// Elipse type of grid space in the form
        /// </summary>
        Ellipse
    }
}
