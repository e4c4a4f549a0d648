using System.Windows.Input;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Tools.Base
{
    /// <summary>
    /// A drawing canvas tool: the canvas hands its mouse events to the selected tool.
    /// </summary>
    public abstract class Tool
    {
        public abstract void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e);

        public abstract void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e);

        public abstract void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e);

        public abstract void SetCursor(DrawingCanvas drawingCanvas);
    }
}
