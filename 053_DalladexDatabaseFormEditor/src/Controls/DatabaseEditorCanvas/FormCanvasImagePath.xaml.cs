/*
 * Displays an image path column on a form canvas: a text block showing the path in the column's
 * data font and colour, plus an outlined rectangle where the image would be. DrawForm passes the
 * block to the base drawing routine, then styles it through SetDataTextBlock using the stored
 * FormData, and finally builds the rectangle. It has no editing controls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    /// <summary>
    /// A <see cref="FormCanvasBase"/> class that holds ImagePaths and draws them onto the Canvas
    /// </summary>
    internal class FormCanvasImagePath : FormCanvasBase
    {
        #region Instance Variables

        private readonly TextBlock _dataTextBlock;

        private System.Windows.Shapes.Rectangle _imageRectangle;

        #endregion

        #region Constructor

        public FormCanvasImagePath(ColumnData columnData, string data) : base(columnData)
        {
            FormData = data;
            ColumnNameTextBlock = new TextBlock();
            // The colour string goes through BrushConverter, so a value that is not a recognised
            // colour makes the constructor throw.
            _dataTextBlock = new TextBlock() { Foreground = (new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush) };
            DrawForm();
        }
        #endregion

        #region Methods

        protected void DrawForm()
        {
            DrawTextDataControls(_dataTextBlock);
            SetDataTextBlock();
            DrawImageRectandle();
        }

        public void SetDataTextBlock()
        {
            _dataTextBlock.Height = 25;
            _dataTextBlock.FontSize = 15;
            SetFontStyle(_dataTextBlock, ColumnData.DataFontStyle);
            // The shown text comes from the FormData set in the constructor.
            SetDataTextBlockStyle(_dataTextBlock, ColumnData.TextFormatStyle, FormData);
        }

        public void DrawImageRectandle()
        {
            _imageRectangle = new System.Windows.Shapes.Rectangle()
            {
                Height = ColumnData.Height - 50,
                Stroke = Brushes.Black
            };


            // Same layout rules as the group editor's image path. Height is the column height less
            // 50; "Above" and "Bellow" use the full width at top 50 or 25, and any other value
            // starts at x 150 with the width reduced by 150.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    _imageRectangle.Width = ColumnData.Width;
                    Canvas.SetTop(_imageRectangle, 50);
                    break;
                case "Bellow":
                    _imageRectangle.Width = ColumnData.Width;
                    Canvas.SetTop(_imageRectangle, 25);
                    break;
                default:
                    _imageRectangle.Width = ColumnData.Width - 150;
                    Canvas.SetTop(_imageRectangle, 25);
                    Canvas.SetLeft(_imageRectangle, 150);
                    break;
            }
            Children.Add(_imageRectangle);
        }

        #endregion
    }
}
