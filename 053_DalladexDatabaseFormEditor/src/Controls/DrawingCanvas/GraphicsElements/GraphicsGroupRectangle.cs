/*
 * Frame drawn around grouped elements, with a dashed gray 1-unit border by default and a gradient
 * or pattern fill. Moving the frame moves each member that is a GraphicsBase by the same delta, so
 * the members keep their places relative to it. Hit testing is plain containment in the frame's
 * rectangle.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements
{
    /// <summary>
    /// The frame around grouped elements; moving it moves its members.
    /// </summary>
    internal class GraphicsGroupRectangle : GraphicsRectangleBase, IGraphicsGroupRectangle
    {
        public GraphicsGroupRectangle(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            BorderWidth = 1;
            BorderColor = Colors.Gray;
            BorderStyle = DashStyles.Dash;
            // Starts empty, so a new frame moves only itself until members are assigned.
            GroupObjects = new List<IBox>();
        }

        public IEnumerable<IBox> GroupObjects { get; set; }

        public override void Draw(DrawingContext drawingContext)
        {
            // The gradient brush wins when there is one; otherwise the pattern brush is used. A
            // null border style falls back to dashed.
            drawingContext.DrawRectangle(GradientBrushTypeToBrush() ?? PatternBrushTypeToBrush(),
                new Pen(new SolidColorBrush(BorderColor), BorderWidth) { DashStyle = BorderStyle ?? DashStyles.Dash }, Rectangle);
            // base.Draw runs after the frame, so whatever it draws lies on top.
            base.Draw(drawingContext);
        }

        public override void Move(double deltaX, double deltaY)
        {
            base.Move(deltaX, deltaY);
            // Members that are not GraphicsBase are skipped and stay where they are.
            foreach (IBox box in GroupObjects)
            {
                var element = box as GraphicsBase;
                if (element != null)
                {
                    element.Move(deltaX, deltaY);
                }
            }
        }

        protected override bool Contains(Point point)
        {
            return Rectangle.Contains(point);
        }
    }
}
