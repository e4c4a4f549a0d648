using System.Windows;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements
{
    /// <summary>
    /// The dashed rubber band drawn while the pointer drags over empty canvas; the elements it
    /// touches are selected when the button is released.
    /// </summary>
    internal class GraphicsSelectionRectangle : GraphicsRectangleBase
    {
        public GraphicsSelectionRectangle(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            IsVisible = true;
        }

        public override void Draw(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, new Pen(Brushes.Black, 1) { DashStyle = DashStyles.Dash }, Rectangle);
        }

        protected override bool Contains(Point point)
        {
            return Rectangle.Contains(point);
        }
    }
}
