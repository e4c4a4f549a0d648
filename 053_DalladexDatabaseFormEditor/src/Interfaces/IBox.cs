namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// Interface that provides properties of a box.
    /// </summary>
    public interface IBox
    {
        /// <summary>
        /// X-position of a box.
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// Y-position of a box.
        /// </summary>
        double Y { get; set; }

        /// <summary>
        /// Box width.
        /// </summary>
        double Width { get; set; }

        /// <summary>
        /// Box height.
        /// </summary>
        double Height { get; set; }
    }
}
