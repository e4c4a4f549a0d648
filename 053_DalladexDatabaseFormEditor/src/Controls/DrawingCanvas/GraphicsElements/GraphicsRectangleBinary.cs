/*
 * Draws a binary column's field as a caption strip over a picture frame, taking its colours from
 * ColumnData with fallbacks. With no column it draws a plain rectangle in its own border and
 * background. Before drawing a column element it checks the layout editor's static flags: while
 * scrolling it calls IsScroling, and during a default-layout run it resets the column through
 * SetDefaultValues. Hit testing is containment in Rectangle.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements
{
    /// <summary>
    /// Draws a binary (picture) column as a frame with its caption, or, with no column, a plain
    /// rectangle in its border and background.
    /// </summary>
    internal class GraphicsRectangleBinary : GraphicsRectangleBaseBinary, IGraphicsRectangle
    {
        public GraphicsRectangleBinary(
            double left,
            double top,
            double right,
            double bottom,
            double borderWidth,
            DashStyle borderStyle,
            Color borderColor,
            Color backgroundColor,
            PatternBrushType? patternBrushType,
            ColumnData columnData)
        {
            ColumnData = columnData;
            // An element with no column is always visible; otherwise it follows the column's flag.
            IsVisible = columnData == null || columnData.IsVisible;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            BorderWidth = borderWidth;
            BorderStyle = borderStyle;
            BorderColor = borderColor;
            BackgroundColor = backgroundColor;
            BackgroundPatternBrushType = patternBrushType;
        }

        public override void Draw(DrawingContext drawingContext)
        {
            if (drawingContext == null)
            {
                throw new ArgumentNullException("drawingContext");
            }

            // The layout flags are acted on only for column elements, and before the bounds are
            // read below.
            if (ColumnData != null)
            {
                if (LayoutEditorViewModel.IsScroling)
                {
                    IsScroling();
                }
                if (LayoutEditorViewModel.IsDefaultLayoutExecute)
                {
                    SetDefaultValues();
                }
            }

            Rect rectangle = Rectangle;
            // The gradient brush is used when there is one; otherwise the pattern brush is used.
            Brush background = GradientBrushTypeToBrush() ?? PatternBrushTypeToBrush();
            // A null border style falls back to solid.
            var pen = new Pen(new SolidColorBrush(BorderColor), BorderWidth) { DashStyle = BorderStyle ?? DashStyles.Solid };

            if (ColumnData == null)
            {
                drawingContext.DrawRectangle(background, pen, rectangle);
            }
            else
            {
                // The caption row sits above the picture frame.
                const double captionHeight = 20;
                // The caption takes 20 units or the whole height if less. A 100-high frame splits
                // into 20 plus 80, and a 15-high one into 15 plus 0.
                var captionRectangle = new Rect(rectangle.X, rectangle.Y, rectangle.Width, Math.Min(captionHeight, rectangle.Height));
                var pictureRectangle = new Rect(rectangle.X, captionRectangle.Bottom, rectangle.Width, Math.Max(0, rectangle.Height - captionRectangle.Height));
                drawingContext.DrawRectangle(GetBrush(ColumnData.ColumnNameBackground, Colors.LightGray), null, captionRectangle);
                drawingContext.DrawRectangle(GetBrush(ColumnData.DataRowBackground, Colors.White),
                    new Pen(ColumnData.IsVisible ? Brushes.Black : Brushes.LightGray, 1), pictureRectangle);
                var caption = new FormattedText(ColumnData.ColumnName ?? string.Empty, CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight, new Typeface("Segoe UI"), 12, GetBrush(ColumnData.ColumnNameFontColor, Colors.Black))
                {
                    MaxTextWidth = Math.Max(1, rectangle.Width),
                    MaxTextHeight = Math.Max(1, captionRectangle.Height)
                };
                drawingContext.DrawText(caption, captionRectangle.TopLeft);
            }

            // base.Draw runs last, so its output lies over the field.
            base.Draw(drawingContext);
        }

        protected override bool Contains(Point point)
        {
            return Rectangle.Contains(point);
        }

        private static Brush GetBrush(string color, Color defaultColor)
        {
            try
            {
                // A null or empty string uses the default colour. Text the converter rejects with
                // FormatException also falls back to it below.
                return new SolidColorBrush(string.IsNullOrEmpty(color) ? defaultColor : (Color)ColorConverter.ConvertFromString(color));
            }
            catch (FormatException)
            {
                return new SolidColorBrush(defaultColor);
            }
        }
    }
}
