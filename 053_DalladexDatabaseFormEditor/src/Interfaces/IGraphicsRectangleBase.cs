/*
 * Adds fill settings to the base graphic contract: gradient and pattern brush kinds, and gradient
 * colors.
 */
using System.Windows.Media;
using Dalladex.Database.FormEditor.Enums;

namespace Dalladex.Database.FormEditor.Interfaces
{
    internal interface IGraphicsRectangleBase : IGraphicsBase
    {
        /// <summary>
        /// Nullable, so null means no gradient kind is set.
        /// </summary>
        GradientBrushType? BackgroundGradientBrushType { get; set; }
        PatternBrushType? BackgroundPatternBrushType { get; set; }
        Color StartGradientColor { get; set; }
        Color EndGradientColor { get; set; }
    }
}
