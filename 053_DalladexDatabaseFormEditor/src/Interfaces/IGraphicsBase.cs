using System.Windows.Media;

namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// Interface that provides a graphic property, a bound one too.
    /// </summary>
    public interface IGraphicsBase : IBox, IGroupable
    {
        /// <summary>
        /// Adds border and background to the position and size from IBox and the flags from
        /// IGroupable.
        /// </summary>
        double BorderWidth { get; set; }
        DashStyle BorderStyle { get; set; }
        Color BorderColor { get; set; }
        Color BackgroundColor { get; set; }
    }
}
