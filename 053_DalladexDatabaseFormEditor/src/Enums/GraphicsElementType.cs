namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Type of graphics element
    /// </summary>
    public enum GraphicsElementType
    {
        /// <summary>
        /// Line object
        /// </summary>
        Line,

        /// <summary>
        /// Ellipse type
        /// </summary>
        Ellipse,

        /// <summary>
        /// Rectangle object
        /// </summary>
        Rectangle,

        /// <summary>
        /// Text object
        /// </summary>
        Text,

        /// <summary>
        /// Image object
        /// </summary>
        Image,

        /// <summary>
        /// Grouped rectangle object
        /// </summary>
        GroupRectangle,
    }
} 
