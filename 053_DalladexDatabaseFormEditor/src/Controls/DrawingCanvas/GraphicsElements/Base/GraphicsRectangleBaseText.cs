using Dalladex.Database.FormEditor.ViewModels;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base
{
    /// <summary>
    /// Base of the text field boxes: the free-edge rectangle of the binary field box, with the
    /// defaults of a text field.
    /// </summary>
    public abstract class GraphicsRectangleBaseText : GraphicsRectangleBaseBinary
    {
        /// <summary>
        /// Resets the column to the text field defaults, then copies its position and size into
        /// the edges. The height and the format stay as the layout set them.
        /// </summary>
        protected new void SetDefaultValues()
        {
            if (LayoutEditorViewModel.IsRevertLayoutexecute == false)
            {
                ColumnData.Width = 300;
            }
            ColumnData.IsVisible = true;
            ColumnData.DataFontStyle = "Normal";
            ColumnData.FontStyle = "Normal";
            ColumnData.PositionStyle = "Left";
            ColumnData.DataRowBackground = "#FFFFFF";
            ColumnData.DataRowFontColor = "#000000";
            ColumnData.ColumnNameBackground = "#EFEFEB";
            ColumnData.ColumnNameFontColor = "#000000";

            Top = ColumnData.Y;
            Left = ColumnData.X;
            Height = ColumnData.Height;
            Right = ColumnData.X + ColumnData.Width;
            Bottom = ColumnData.Y + ColumnData.Height;
        }
    }
}
