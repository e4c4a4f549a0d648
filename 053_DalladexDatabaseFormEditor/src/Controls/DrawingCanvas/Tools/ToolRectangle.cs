/*
 * Drags out a rectangle on the selected panel in three mouse steps. Mouse-down puts a temporary
 * selection outline on the panel and captures the mouse. Each move made while the left button is
 * held drags the outline's handle 5 to the pointer. Mouse-up swaps the outline for a real element
 * and switches the canvas back to the pointer tool. The outline field is the only state passed
 * between these steps, and it is null outside a drag.
 */
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo.Models;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Tools
{
    /// <summary>
    /// Draws a new rectangle where the pointer is dragged; it takes the panel's border and
    /// background, like the Add rectangle command.
    /// </summary>
    public class ToolRectangle : Tools.Base.Tool
    {
        private Point _startPoint;
        private GraphicsSelectionRectangle _outline;

        public override void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(drawingCanvas);
            _outline = new GraphicsSelectionRectangle(_startPoint.X, _startPoint.Y, _startPoint.X + 1, _startPoint.Y + 1);
            PanelsManager.Instance.SelectedPanel.GraphicsList.Add(_outline);
            // Capture keeps the moves and the release coming to the canvas even when the pointer
            // leaves it.
            drawingCanvas.CaptureMouse();
        }

        public override void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            if (_outline != null && e.LeftButton == MouseButtonState.Pressed)
            {
                _outline.MoveHandleTo(e.GetPosition(drawingCanvas), 5);
            }
        }

        public override void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            // A release with no drag started here, such as one that follows an earlier mouse-up,
            // does nothing.
            if (_outline == null)
            {
                return;
            }

            var panel = PanelsManager.Instance.SelectedPanel;
            // Rect is a struct, so this copy keeps the bounds after the outline is removed from
            // the panel.
            Rect rectangle = _outline.Rectangle;
            panel.GraphicsList.Remove(_outline);
            _outline = null;
            drawingCanvas.ReleaseMouseCapture();

            PanelHelperFunctions.AddNewObject(panel, new GraphicsRectangleElementStateModel
            {
                X = rectangle.X,
                Y = rectangle.Y,
                Width = rectangle.Width,
                Height = rectangle.Height,
                BorderWidth = panel.BorderWidth,
                BorderStyle = panel.BorderStyle,
                BorderColor = panel.BorderColor,
                BackgroundColor = panel.BackgroundColor,
                BackgroundPatternBrushType = PatternBrushType.Solid
            });
            drawingCanvas.Tool = Enums.ToolType.Pointer;
        }

        public override void SetCursor(DrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = Cursors.Cross;
        }
    }
}
