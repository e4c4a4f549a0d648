/*
 * Nine gradient directions, valued zero through eight by declaration order, so reordering members
 * changes their numbers.
 */
namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Gradient brush types
    /// </summary>
    public enum GradientBrushType
    {
        Horizontal,
        Vertical,
        CenteredHorizontal,
        CenteredVertical,
        Radial,
        DiagonalUpward,
        DiagonalDownward,
        TopLeft,
        TopRight
    }
}
