/*
 * Draws one database column as a field on the layout editor's canvas, with its caption placed
 * according to the column's position style. Draw checks the context and hands off to
 * DrawTextColumn. DrawTextColumn applies the editor-wide flags held in static members of
 * LayoutEditorViewModel, enforces minimum sizes, and then picks one layout routine. Each layout
 * routine builds WPF shapes on an off-screen Canvas, wraps the canvas in a VisualBrush and paints
 * it into this.Rectangle through a DrawingVisual, calling base.Draw after each layer. The routines
 * also write the resolved height back into ColumnData, so the column model and the element's
 * geometry stay in step between draws.
 */
namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using Base;
    using Dalladex.Database.FormEditor.Enums;
    using Interfaces;

    using Models.DataAcess;

    using ViewModels;

    using Brushes = System.Windows.Media.Brushes;

    using Application = System.Windows.Forms.Application;
    using System.Windows.Media.Effects;

    /// <summary>
    /// Canvas element for a single column field; every size and style choice is read from the
    /// ColumnData it holds rather than kept as separate state.
    /// </summary>
    internal class GraphicsRectangleText : GraphicsRectangleBaseText,
                                         IGraphicsRectangle
    {
        /// <summary>
        /// Only stores values; no drawing or validation happens here, so geometry is first adjusted
        /// on the first Draw call.
        /// </summary>
        public GraphicsRectangleText(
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
            // ColumnData must not be null: the next line dereferences it, and every draw routine
            // reads its width, height, format and colors.
            this.ColumnData = columnData;
            // The visibility flag is copied once at construction, but the draw routines read
            // ColumnData.IsVisible directly when choosing the border color.
            this.IsVisible = columnData.IsVisible;
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.BorderWidth = borderWidth;
            this.BorderColor = borderColor;
            this.Bottom = bottom;
            this.BackgroundColor = backgroundColor;
            this.BorderStyle = borderStyle;
            this.BackgroundPatternBrushType = patternBrushType;
        }

        #region Public Methods

        /// <summary>
        /// Entry point the canvas calls for rendering; after the null check, all work is delegated
        /// to DrawTextColumn.
        /// </summary>
        public override void Draw(DrawingContext drawingContext)
        {
            if (drawingContext == null)
            {
                // The argument name is passed as a string literal, so it has to be kept in step by
                // hand if the parameter is renamed.
                throw new ArgumentNullException("drawingContext");
            }

            this.DrawTextColumn(drawingContext);
        }
        #endregion

        /// <summary>
        /// Hit testing uses the element's full bounding rectangle, including the caption area, not
        /// just the drawn data box.
        /// </summary>
        protected override bool Contains(Point point)
        {
            return this.Rectangle.Contains(point);
        }


        /// <summary>
        /// Runs the pre-draw adjustments in a fixed order and then dispatches on PositionStyle. The
        /// width clamp comes after the default-layout reset, so it still applies to values that
        /// SetDefaultValues produces.
        /// </summary>
        protected void DrawTextColumn(DrawingContext drawingContext)
        {
            // While the editor's make-same-width command is active, Right is recomputed from the
            // model width. For example, Left 40 with ColumnData.Width 300 gives Right 340.
            if (LayoutEditorViewModel.IsMakeSameWidthExecute)
            {
                this.Right = this.ColumnData.Width + this.Left;
            }
            // These flags are static, so one editor-wide state governs every element drawn during
            // the same pass.
            if (LayoutEditorViewModel.IsScroling)
            {
                this.IsScroling();
            }
            // Applies the inherited default geometry before any of the checks below, so those
            // checks act on the reset values.
            if (LayoutEditorViewModel.IsDefaultLayoutExecute)
            {

                this.SetDefaultValues();

            }
            // Width is never drawn below 201. For example, a width of 150 becomes 201, while a
            // width of exactly 200 also becomes 201 because the test is strict.
            if (Width < 200)
            {
                Width = 201;
            }
            // Image-path fields get at least 100 units of height, but only while a format change
            // is in progress. For example, Top 20 with Bottom 80 becomes Bottom 120, and
            // ColumnData.Height is set to 100.
            if (Bottom < Top + 100 && ColumnData.CurrentFormat == "Image Path" && LayoutEditorViewModel.IsFormatChangedExecute)
            {
                Bottom = Top + 100;
                ColumnData.Height = Bottom - Top;

            }


            // The style strings are compared exactly and are case-sensitive. "Bellow" is spelled
            // as stored in the model, and any unmatched or null value falls through to
            // DrawLeftRForm.
            switch (this.ColumnData.PositionStyle)
            {
                case ("Above"):
                    this.DrawAboveForm(drawingContext);
                    break;
                case ("Left"):
                    this.DrawLeftForm(drawingContext);
                    break;
                // Below placement has a separate routine for image paths, because that layout
                // needs a tall box with the caption at the bottom.
                case ("Bellow"):
                    if (this.ColumnData.CurrentFormat != "Image Path")
                    {
                        this.DrawBellowForm(drawingContext);
                    }
                    else
                    {
                        this.DrawBellowImagePathForm(drawingContext);
                    }
                    break;
                // Every PositionStyle other than "Above", "Left" and "Bellow" uses this layout,
                // including a null style.
                default:
                    this.DrawLeftRForm(drawingContext);
                    break;
            }


            // BorderWidth is zeroed after every draw. From the second draw on, the Pens built from
            // BorderWidth in the layout routines have zero thickness.
            this.BorderWidth = 0;
        }

        /// <summary>
        /// Caption-above layout: the caption text sits at the top-left, a 25-high caption strip
        /// lies at offset 25, and the data box spans the full column height behind them. For image
        /// paths, an outlined picture area starts at y 55.
        /// </summary>
        public void DrawAboveForm(DrawingContext drawingContext)
        {
            // Non-image fields are fixed at 50 units tall, and that height is written back to the
            // model. Image-path fields keep whatever height DrawTextColumn left them.
            if (ColumnData.CurrentFormat != "Image Path")
            {
                this.Bottom = this.Top + 50;
                this.ColumnData.Height = this.Bottom - this.Top;
            }

            // This canvas never receives children, so the first brush pass paints only the pen
            // outline of this.Rectangle.
            Canvas canvasAbove = new Canvas();
            Rectangle columnBorder = new Rectangle();
            columnBorder.Height = this.Height;
            // The border is one unit narrower for non-Text column types and for image paths. For
            // example, a width of 201 gives a border 200 wide.
            if (ColumnData.Type != "Text" || this.ColumnData.CurrentFormat == "Image Path")
            {
                columnBorder.Width = this.Width - 1;
            }
            else
            {
                columnBorder.Width = this.Width;
            }

            // An unselected element gets a dashed outline. A single-entry dash array means dashes
            // and gaps of equal length, 15 stroke thicknesses each.
            if (!this.IsSelected)
            {
                columnBorder.StrokeDashArray = new DoubleCollection() { 15 };
            }

            // The grey #EFEFEB fill is only a fallback. SetColorFieldTextBlock passes this
            // rectangle as its background argument, so ColumnNameBackground replaces the grey when
            // that value is set.
            Rectangle dataField = new Rectangle()
            {
                Width = this.ColumnData.Width,
                Height = this.ColumnData.Height,
                Fill = (new BrushConverter().ConvertFromString("#EFEFEB") as SolidColorBrush)
            };

            // Border color priority: an active element is red at 1.5 thickness, otherwise black if
            // the column is visible, otherwise white.
            if (this.IsActive)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush);
                columnBorder.StrokeThickness = 1.5;

            }
            else if (this.ColumnData.IsVisible)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#000000") as SolidColorBrush);
            }
            else
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush);
            }

            // Top-left alignment anchors the empty layer to the rectangle's corner, matching how
            // the data layer below is placed.
            VisualBrush columnLayerBrush = new VisualBrush(canvasAbove)
            {
                AlignmentX = AlignmentX.Left,
                AlignmentY = AlignmentY.Top
            };
            DrawingVisual columnDrawingVisual = new System.Windows.Media.DrawingVisual();
            // The DrawingVisual is opened only to record a Drawing. The using block closes the
            // context, which must happen before Drawing is read on the next lines.
            using (DrawingContext drowingContext = columnDrawingVisual.RenderOpen())
            {
                drowingContext.DrawRectangle(
                       columnLayerBrush,
                            new Pen(Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
            drawingContext.DrawDrawing(columnDrawingVisual.Drawing);
            // base.Draw runs after each of the two layers, so whatever the base class paints stays
            // on top of both.
            base.Draw(drawingContext);
            // Caption strip positioned 25 units down. The caption text itself stays at the canvas
            // origin above it.
            Rectangle columnCaptionField = new Rectangle()
            {
                Width = this.ColumnData.Width,
                Height = 25
            };
            Canvas.SetTop(columnCaptionField, 25);
            Canvas columnLayer = new Canvas();
            TextBlock columnBoxCaption;
            // Font style strings are matched exactly. "Bold" sets a bold weight with a normal
            // style, and any other value gives normal text.
            switch (this.ColumnData.FontStyle)
            {
                case ("Bold"):
                    columnBoxCaption = new TextBlock()
                    {
                        Width = this.ColumnData.Width,
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case ("Italic"):
                    columnBoxCaption = new TextBlock()
                    {
                        Width = this.ColumnData.Width,
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    columnBoxCaption = new TextBlock()
                    {
                        Width = this.ColumnData.Width,
                        Text = this.ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                    };
                    break;
            }
            // Zero or negative caption sizes fall back to 16, and an empty or null family name
            // falls back to Segoe UI.
            columnBoxCaption.FontSize = this.ColumnData.CaptionFontSize > 0 ? this.ColumnData.CaptionFontSize : 16;
            columnBoxCaption.FontFamily = string.IsNullOrEmpty(this.ColumnData.CaptionFontFamily)
            ? new FontFamily("Segoe UI"): new FontFamily(this.ColumnData.CaptionFontFamily);

            // The argument order matters. The caption strip receives DataRowBackground, or white
            // when that is null, while dataField only changes when ColumnNameBackground is set.
            SetColorFieldTextBlock(columnBoxCaption, columnCaptionField, dataField);
            dataField.Height = this.ColumnData.Height;
            // Children are painted in insertion order. The border is added after the fills and
            // text, so it is drawn over them.
            columnLayer.Children.Add(dataField);
            columnLayer.Children.Add(columnCaptionField);


            columnLayer.Children.Add(columnBoxCaption);

            columnLayer.Children.Add(columnBorder);

            // For image paths, a fake picture frame is added: a disabled 20x25 combo box at the
            // right edge plus four lines. For example, a column width of 200 puts the combo box at
            // x 177 and the right line at x 198.
            if (this.ColumnData.CurrentFormat == "Image Path")
            {
                // The combo box is disabled and only ever rendered through a brush, so it is a
                // visual placeholder that cannot receive input.
                ComboBox imageScaleComboBox = new ComboBox()
                {
                    IsEnabled = false,
                    Width = 20,
                    Height = 25
                };
                Canvas.SetLeft(imageScaleComboBox, (double)(this.ColumnData.Width - 23));
                Canvas.SetTop(imageScaleComboBox, 25);


                // The horizontal line at y 55 separates the caption rows from the picture area.
                // The side lines run from there down to the bottom edge.
                System.Windows.Shapes.Line captionLine = new System.Windows.Shapes.Line()
                {
                    X1 = 0,
                    X2 = this.ColumnData.Width,
                    Y1 = 55,
                    Y2 = 55,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxLstRightLine = new System.Windows.Shapes.Line()
                {
                    X1 = this.ColumnData.Width - 2,
                    X2 = this.ColumnData.Width - 2,
                    Y1 = 55,
                    Y2 = this.ColumnData.Height,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxBellowLine = new System.Windows.Shapes.Line()
                {
                    X1 = 0,
                    X2 = this.ColumnData.Width,
                    Y1 = this.ColumnData.Height - 2,
                    Y2 = this.ColumnData.Height - 2,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };


                System.Windows.Shapes.Line columnBoxLstLeftLine = new System.Windows.Shapes.Line()
                {
                    X1 = 0,
                    X2 = 0,
                    Y1 = 55,
                    Y2 = this.ColumnData.Height - 2,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };
                columnLayer.Children.Add(columnBoxLstLeftLine);
                columnLayer.Children.Add(columnBoxLstRightLine);
                columnLayer.Children.Add(columnBoxBellowLine);
                columnLayer.Children.Add(imageScaleComboBox);
                columnLayer.Children.Add(captionLine);
            }
            // Stretch.None keeps the shapes at their own sizes instead of scaling them to fit
            // this.Rectangle. Anything outside the rectangle is not painted.
            VisualBrush columnDataLayerBrush = new VisualBrush(columnLayer)
            {
                Stretch = System.Windows.Media.Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Top
            };

            System.Windows.Media.DrawingVisual columnDataLayerDrawingVisual = new System.Windows.Media.DrawingVisual();
            // The same record-then-draw sequence as the first layer; the finished Drawing is
            // passed to the caller's context after the using block closes.
            using (System.Windows.Media.DrawingContext columnDataLayerDrowingContext = columnDataLayerDrawingVisual.RenderOpen())
            {
                columnDataLayerDrowingContext.DrawRectangle(
                       columnDataLayerBrush,
                            new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
         
                drawingContext.DrawDrawing(columnDataLayerDrawingVisual.Drawing);
           
           
            // Painting base.Draw again after the data layer keeps the base-class output visible
            // above the opaque fills drawn just before.
            base.Draw(drawingContext);
        }

        /// <summary>
        /// Caption-below layout for non-image fields: a 25-high data box sits at the top, and the
        /// caption text and its strip sit at offset 25 beneath it.
        /// </summary>
        public void DrawBellowForm(DrawingContext drawingContext)
        {

            // Every caller reaches this method only with a non-image format, so this branch fixes
            // the height at 50 for every field drawn here.
            if (ColumnData.CurrentFormat != "Image Path")
            {
                this.Bottom = this.Top + 50;
                this.ColumnData.Height = this.Bottom - this.Top;
            }
            Canvas canvasBelow = new Canvas();
            Rectangle columnBorder = new Rectangle();
            columnBorder.Height = this.Height;
            if (ColumnData.Type != "Text" || this.ColumnData.CurrentFormat == "Image Path")
            {
                columnBorder.Width = this.Width - 1;
            }
            else
            {
                columnBorder.Width = this.Width;
            }


            if (!this.IsSelected)
            {
                columnBorder.StrokeDashArray = new DoubleCollection() { 15 };
            }
            if (this.IsActive)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush);
                columnBorder.StrokeThickness = 1.5;
            }

            else if (this.ColumnData.IsVisible)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#000000") as SolidColorBrush);
            }
            else
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush);
            }

            // The caption strip is 10 units wider than the column. With this layout's argument
            // order it is the strip that ColumnNameBackground recolors.
            Rectangle columnCaptionField = new Rectangle()
            {
                Width = this.ColumnData.Width + 10,
                Height = 25,
               Fill = (new BrushConverter().ConvertFromString("#EFEFEB") as SolidColorBrush)
            };
            // Unlike the other layouts, no alignment is set on this brush. That has no visible
            // effect, because its canvas is empty and only the pen outline is drawn.
            VisualBrush columnLayerBrush = new VisualBrush(canvasBelow);
            DrawingVisual columnDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (DrawingContext drowingContext = columnDrawingVisual.RenderOpen())
            {
                drowingContext.DrawRectangle(
                       columnLayerBrush,
                            new Pen(Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
            drawingContext.DrawDrawing(columnDrawingVisual.Drawing);
            base.Draw(drawingContext);
            // Gets no fill of its own; SetColorFieldTextBlock always gives it DataRowBackground or
            // white.
            Rectangle columnDataBoxfield = new Rectangle()
            {
                Width = this.ColumnData.Width,
                Height = 25,
            };

            

            Canvas columnLayer = new Canvas();

            TextBlock columnBoxCaption;
            switch (ColumnData.FontStyle)
            {
                case ("Bold"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case ("Italic"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal
                    };
                    break;
            }
            columnBoxCaption.FontSize = ColumnData.CaptionFontSize > 0 ? ColumnData.CaptionFontSize : 16;
            columnBoxCaption.FontFamily = string.IsNullOrEmpty(ColumnData.CaptionFontFamily)
            ? new FontFamily("Segoe UI") : new FontFamily(ColumnData.CaptionFontFamily);
            // The caption text and its strip share the same top offset, so the text overlays the
            // strip in the lower half of the 50-unit field.
            Canvas.SetTop(columnBoxCaption, 25);
            Canvas.SetTop(columnCaptionField, 25);

            // The rectangles are passed in the reverse order from DrawAboveForm: the top data box
            // is the data argument, and the caption strip is the background argument.
            SetColorFieldTextBlock(columnBoxCaption, columnDataBoxfield, columnCaptionField);
            // The caption strip is added before the text so the text stays readable on top of it,
            // and the data box and border are drawn last.
            columnLayer.Children.Add(columnCaptionField);

            columnLayer.Children.Add(columnBoxCaption);
            columnLayer.Children.Add(columnDataBoxfield);
            columnLayer.Children.Add(columnBorder);

            VisualBrush columnDataLayerBrush = new VisualBrush(columnLayer)
            {
                Stretch = System.Windows.Media.Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Top
            };

            System.Windows.Media.DrawingVisual columnDataLayerDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (System.Windows.Media.DrawingContext columnDataLayerDrowingContext = columnDataLayerDrawingVisual.RenderOpen())
            {
                columnDataLayerDrowingContext.DrawRectangle(
                       columnDataLayerBrush,
                            new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, BorderWidth),
                            this.Rectangle);
            }

       
                drawingContext.DrawDrawing(columnDataLayerDrawingVisual.Drawing);
          

            base.Draw(drawingContext);
        }

        /// <summary>
        /// Caption-left layout: the caption text sits at x 3 in a field 25 tall, and a white value
        /// box starts at x 150. The full-width grey box lies behind both.
        /// </summary>
        public void DrawLeftForm(DrawingContext drawingContext)
        {
            // Non-image fields here are a single 25-unit row, half the height used by the above
            // and below layouts.
            if (ColumnData.CurrentFormat != "Image Path")
            {
                this.Bottom = this.Top + 25;
                this.ColumnData.Height = this.Bottom - this.Top;
            }
            
            Canvas canvasLeft = new Canvas();
            Rectangle columnBorder = new Rectangle();
            columnBorder.Height = this.Height;
            if (ColumnData.Type != "Text" || this.ColumnData.CurrentFormat == "Image Path")
            {
                columnBorder.Width = this.Width - 1;
            }
            else
            {
                columnBorder.Width = Width;
            }

            if (!this.IsSelected)
            {
                columnBorder.StrokeDashArray = new DoubleCollection() { 15 };
            }
            if (this.IsActive)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush);
                columnBorder.StrokeThickness = 1.5;
            }

            else if (this.ColumnData.IsVisible)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#000000") as SolidColorBrush);
            }
            else
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush);
            }

            // This full-width box is the one SetColorFieldTextBlock recolors with
            // ColumnNameBackground, so that color appears behind the caption part at x 0–150.
            Rectangle columnDataBoxfield = new Rectangle()
            {
                Height = this.ColumnData.Height,
                Width = ColumnData.Width,
                Fill = (new BrushConverter().ConvertFromString("#EFEFEB") as SolidColorBrush)
            };
            VisualBrush columnLayerBrush = new VisualBrush(canvasLeft)
            { AlignmentX = AlignmentX.Left };
            DrawingVisual columnDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (DrawingContext drowingContext = columnDrawingVisual.RenderOpen())
            {
                drowingContext.DrawRectangle(
                       columnLayerBrush,
                            new Pen(Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
            drawingContext.DrawDrawing(columnDrawingVisual.Drawing);
            base.Draw(drawingContext);
            // The value layer canvas collects every shape for the second brush pass. Its own size
            // is not set, so placement relies only on the attached Canvas offsets.
            Canvas valueLayer = new Canvas();
            Rectangle columnCaptionBox = new Rectangle()
            {
                Width = this.ColumnData.Width,
                Height = 25,
                Fill = Brushes.White
            };
            // The value area starts 150 units in, leaving that span for the caption. This box
            // receives DataRowBackground, or white.
            Canvas.SetLeft(columnCaptionBox, 150);
            TextBlock columnBoxCaption;
            switch (this.ColumnData.FontStyle)
            {
                case ("Bold"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case ("Italic"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                    };
                    break;
            }

            columnBoxCaption.FontSize = ColumnData.CaptionFontSize > 0 ? ColumnData.CaptionFontSize : 16;
            columnBoxCaption.FontFamily = string.IsNullOrEmpty(ColumnData.CaptionFontFamily)
                ? new FontFamily("Segoe UI")
                : new FontFamily(ColumnData.CaptionFontFamily);

            // The small left inset keeps the caption text off the border line drawn at x 0.
            Canvas.SetLeft(columnBoxCaption, 3);



            // The value box, added after the caption text, is painted over any caption text that
            // runs past x 150.
            SetColorFieldTextBlock(columnBoxCaption, columnCaptionBox, columnDataBoxfield);
            valueLayer.Children.Add(columnDataBoxfield);

            valueLayer.Children.Add(columnBoxCaption);
            valueLayer.Children.Add(columnCaptionBox);
            valueLayer.Children.Add(columnBorder);


            // For image paths, the frame starts at x 150 and y 30, to the right of the caption.
            // The combo box sits at the top right at x Width-23 with no top offset.
            if (this.ColumnData.CurrentFormat == "Image Path")
            {
                ComboBox imageScaleComboBox = new ComboBox()
                {
                    IsEnabled = false,
                    Width =20,
                    Height=25
                };
                Canvas.SetLeft(imageScaleComboBox, (double)(ColumnData.Width - 23));
                // This separator runs from the frame's left edge to x 10000. Only the part inside
                // this.Rectangle shows, so it reaches the right side for any practical width.
                System.Windows.Shapes.Line captionLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 = 10000,
                    Y1 = 30,
                    Y2 = 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxLstRightLine = new System.Windows.Shapes.Line()
                {
                    X1 = ColumnData.Width-2,
                    X2 = ColumnData.Width - 2,
                    Y1 = 30,
                    Y2 = this.ColumnData.Height,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxBellowLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 = this.ColumnData.Width,
                    Y1 = this.ColumnData.Height - 2,
                    Y2 = this.ColumnData.Height - 2,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };


                // The left side of the picture frame is drawn on the 150 boundary shared with the
                // caption area.
                System.Windows.Shapes.Line columnBoxLstLeftLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 = 150,
                    Y1 = 30,
                    Y2 = this.ColumnData.Height,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };
                valueLayer.Children.Add(columnBoxLstRightLine);
                valueLayer.Children.Add(columnBoxBellowLine);
                valueLayer.Children.Add(imageScaleComboBox);
                valueLayer.Children.Add(columnBoxLstLeftLine);
                valueLayer.Children.Add(captionLine);
            }
            VisualBrush columnDataLayerBrush = new VisualBrush(valueLayer)
            {
                Stretch = System.Windows.Media.Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Top
            };

            System.Windows.Media.DrawingVisual columnDataLayerDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (System.Windows.Media.DrawingContext columnDataLayerDrowingContext = columnDataLayerDrawingVisual.RenderOpen())
            {
                columnDataLayerDrowingContext.DrawRectangle(
                       columnDataLayerBrush,
                            new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
          
                drawingContext.DrawDrawing(columnDataLayerDrawingVisual.Drawing);
           
           
            base.Draw(drawingContext);
        }

        /// <summary>
        /// Another caption-left arrangement with the same 150-unit split as DrawLeftForm. It
        /// differs in that the caption text is placed by its right edge and the value box is 10
        /// units wider.
        /// </summary>
        public void DrawLeftRForm(DrawingContext drawingContext)
        {
            // Non-image fields are fixed at 25 units, as in DrawLeftForm, because the layout is
            // one row.
            if (ColumnData.CurrentFormat != "Image Path")
            {
                this.Bottom = this.Top + 25;
                this.ColumnData.Height = this.Bottom - this.Top;
            }
            Canvas canvasLeftR = new Canvas();
            Rectangle columnBorder = new Rectangle();
            columnBorder.Height = this.Height;
            if (ColumnData.Type != "Text" || this.ColumnData.CurrentFormat == "Image Path")
            {
                columnBorder.Width = this.Width - 1;
            }
            else
            {
                columnBorder.Width = Width;
            }

            if (!this.IsSelected)
            {
                columnBorder.StrokeDashArray = new DoubleCollection() { 15 };
            }
            if (this.IsActive)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush);
                columnBorder.StrokeThickness = 1.5;
            }

            else if (this.ColumnData.IsVisible)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#000000") as SolidColorBrush);
            }
            else
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush);
            }

            Rectangle columnDataBoxfield = new Rectangle()
            {
                Height = this.ColumnData.Height,
                Width = ColumnData.Width,
                Fill = (new BrushConverter().ConvertFromString("#EFEFEB") as SolidColorBrush)
            };
            VisualBrush columnLayerBrush = new VisualBrush(canvasLeftR) { AlignmentX = AlignmentX.Left };
            DrawingVisual columnDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (DrawingContext drowingContext = columnDrawingVisual.RenderOpen())
            {
                drowingContext.DrawRectangle(
                       columnLayerBrush,
                            new Pen(Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
            drawingContext.DrawDrawing(columnDrawingVisual.Drawing);
            base.Draw(drawingContext);
            // The value box is 10 wider than the column. Starting at x 150, it reaches x
            // Width+160, and only the part inside this.Rectangle is painted.
            Rectangle columnCaptionBox = new Rectangle()
            {
                Width = this.ColumnData.Width + 10,
                Height = 25,
                Fill = Brushes.White
            };
            Canvas.SetLeft(columnCaptionBox, 150);
            Canvas valueLayer = new Canvas();
            TextBlock columnBoxCaption;
            switch (this.ColumnData.FontStyle)
            {
                case ("Bold"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case ("Italic"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                    };
                    break;
            }
            columnBoxCaption.FontSize = ColumnData.CaptionFontSize > 0 ? ColumnData.CaptionFontSize : 16;
            columnBoxCaption.FontFamily = string.IsNullOrEmpty(ColumnData.CaptionFontFamily)
            ? new FontFamily("Segoe UI")
            : new FontFamily(ColumnData.CaptionFontFamily);

            // The caption is pinned by Canvas.Right rather than Canvas.Left, so its horizontal
            // position depends on its rendered width, not a fixed inset.
            Canvas.SetRight(columnBoxCaption, -145);
            // The same argument order as DrawLeftForm: the value box gets DataRowBackground, and
            // the full-width box takes ColumnNameBackground when that is set.
            SetColorFieldTextBlock(columnBoxCaption, columnCaptionBox, columnDataBoxfield);
            valueLayer.Children.Add(columnDataBoxfield);
            valueLayer.Children.Add(columnBoxCaption);
            valueLayer.Children.Add(columnCaptionBox);
            valueLayer.Children.Add(columnBorder);


            if (this.ColumnData.CurrentFormat == "Image Path")
            {
                ComboBox imageScaleComboBox = new ComboBox()
                {
                    IsEnabled = false,
                    Width = 20,
                    Height = 25
                };
                Canvas.SetLeft(imageScaleComboBox, (double)(ColumnData.Width - 23));
                // Image-path frame lines: a horizontal line at y 30 from x 150, a vertical line at
                // x 150 from y 30, a vertical line at Width-2, and a horizontal line at Height-2
                // from x 150 to the column width.
                System.Windows.Shapes.Line captionLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 = 10000,
                    Y1 = 30,
                    Y2 = 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                // The vertical line at x 150 extends far past any field height and is cut off by
                // the rectangle it is painted into.
                System.Windows.Shapes.Line columnBoxLstRightLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 = 150,
                    Y1 = 30,
                    Y2 = 100000,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxBellowLine = new System.Windows.Shapes.Line()
                {
                    X1 = ColumnData.Width - 2,
                    X2 = ColumnData.Width - 2,
                    Y1 = 30,
                    Y2 = this.ColumnData.Height,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };


                // Closes the frame along the bottom, two units above the field height, so the line
                // is not lost at the rectangle's lower edge.
                System.Windows.Shapes.Line columnBoxLstLeftLine = new System.Windows.Shapes.Line()
                {
                    X1 = 150,
                    X2 =ColumnData.Width,
                    Y1 = ColumnData.Height - 2,
                    Y2 = ColumnData.Height-2,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };
                valueLayer.Children.Add(columnBoxBellowLine);
                valueLayer.Children.Add(columnBoxLstLeftLine);
                valueLayer.Children.Add(columnBoxLstRightLine);
                valueLayer.Children.Add(captionLine);
                valueLayer.Children.Add(imageScaleComboBox);
            }
            VisualBrush columnDataLayerBrush = new VisualBrush(valueLayer)
            {
                Stretch = System.Windows.Media.Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Top
            };

            System.Windows.Media.DrawingVisual columnDataLayerDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (System.Windows.Media.DrawingContext columnDataLayerDrowingContext = columnDataLayerDrawingVisual.RenderOpen())
            {
                columnDataLayerDrowingContext.DrawRectangle(
                       columnDataLayerBrush,
                            new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
          
                drawingContext.DrawDrawing(columnDataLayerDrawingVisual.Drawing);
          
        
            base.Draw(drawingContext);
        }
        /// <summary>
        /// Image-path layout for the below style: a white caption box at the top, a picture frame
        /// from y 30 to Height-30, and the caption text placed 30 units above the bottom.
        /// </summary>
        private void DrawBellowImagePathForm(DrawingContext drawingContext)
        {

            // DrawTextColumn calls this method only for the "Image Path" format, so the height
            // stays as DrawTextColumn set it, at least 100 after a format change.
            if (ColumnData.CurrentFormat != "Image Path")
            {
                this.Bottom = this.Top + 50;
                this.ColumnData.Height = this.Bottom - this.Top;
            }
            Canvas canvasBelow = new Canvas();
            Rectangle columnBorder = new Rectangle();
            columnBorder.Height = this.Height;
            if (ColumnData.Type != "Text" || this.ColumnData.CurrentFormat == "Image Path")
            {
                columnBorder.Width = this.Width - 1;
            }
            else
            {
                columnBorder.Width = Width;
            }

            if (!this.IsSelected)
            {
                columnBorder.StrokeDashArray = new DoubleCollection() { 15 };
            }
            if (this.IsActive)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush);
                columnBorder.StrokeThickness = 1.5;
            }

            else if (this.ColumnData.IsVisible)
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#000000") as SolidColorBrush);
            }
            else
            {
                columnBorder.Stroke = (new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush);
            }

            // Both rectangles in this layout start white. SetColorFieldTextBlock may recolor this
            // full-height box with ColumnNameBackground.
            Rectangle columnDataBoxfield = new Rectangle()
            {
                Height = this.ColumnData.Height,
                Width = ColumnData.Width,
                Fill = Brushes.White
            };
            VisualBrush columnLayerBrush = new VisualBrush(canvasBelow);
            DrawingVisual columnDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (DrawingContext drowingContext = columnDrawingVisual.RenderOpen())
            {
                drowingContext.DrawRectangle(
                       columnLayerBrush,
                            new Pen(Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
            drawingContext.DrawDrawing(columnDrawingVisual.Drawing);
            base.Draw(drawingContext);
            // The caption box lies at the top of the field, 25 high. As the data argument, it
            // receives DataRowBackground or white.
            Rectangle columnCaptionBox = new Rectangle()
            {
                Width = this.ColumnData.Width,
                Height = 25,
                Fill = Brushes.White
            };
            Canvas.SetTop(columnCaptionBox, 0);

            Canvas valueLayer = new Canvas();
            TextBlock columnBoxCaption;
            switch (this.ColumnData.FontStyle)
            {
                case ("Bold"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case ("Italic"):
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    columnBoxCaption = new TextBlock()
                    {
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal,
                    };
                    break;
            }
            columnBoxCaption.FontSize = ColumnData.CaptionFontSize > 0 ? ColumnData.CaptionFontSize : 16;
            columnBoxCaption.FontFamily = string.IsNullOrEmpty(ColumnData.CaptionFontFamily)
            ? new FontFamily("Segoe UI")
            : new FontFamily(ColumnData.CaptionFontFamily);

            // The caption text is inset 3 from the left edge, as in DrawLeftForm.
            Canvas.SetLeft(columnBoxCaption, 3);

            // The caption follows the field's height. For example, a height of 100 puts the text
            // at y 70, just below the frame's bottom line.
            Canvas.SetTop(columnBoxCaption, this.ColumnData.Height - 30);

            SetColorFieldTextBlock(columnBoxCaption, columnCaptionBox, columnDataBoxfield);
            valueLayer.Children.Add(columnDataBoxfield);
            valueLayer.Children.Add(columnBoxCaption);
            valueLayer.Children.Add(columnCaptionBox);
            valueLayer.Children.Add(columnBorder);


            // This test is always true here, because the method is only reached for image paths.
            // It adds the frame, combo box and separator.
            if (this.ColumnData.CurrentFormat == "Image Path")
            {
                ComboBox imageScaleComboBox = new ComboBox()
                {
                    IsEnabled = false,
                    Width = 20,
                    Height = 25
                };
                Canvas.SetLeft(imageScaleComboBox, (double)(ColumnData.Width - 23));
                // The frame spans y 30 to Height-30. For example, a 120-high field gives a 60-unit
                // picture area between the top caption box and the bottom caption text.
                System.Windows.Shapes.Line captionLine = new System.Windows.Shapes.Line()
                {
                    X1 = 0,
                    X2 = this.ColumnData.Width,
                    Y1 = 30,
                    Y2 = 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                System.Windows.Shapes.Line columnBoxLstRightLine = new System.Windows.Shapes.Line()
                {
                    X1 = ColumnData.Width-2,
                    X2 = ColumnData.Width - 2,
                    Y1 = 30,
                    Y2 = this.ColumnData.Height - 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };

                // Bottom edge of the frame, drawn at the same y where the caption text begins.
                System.Windows.Shapes.Line columnBoxBellowLine = new System.Windows.Shapes.Line()
                {
                    X1 =0,
                    X2 = this.ColumnData.Width,
                    Y1 = this.ColumnData.Height - 30,
                    Y2 = this.ColumnData.Height - 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };


                System.Windows.Shapes.Line columnBoxLstLeftLine = new System.Windows.Shapes.Line()
                {
                    X1 = 0,
                    X2 = 0,
                    Y1 = 30,
                    Y2 = this.ColumnData.Height - 30,
                    StrokeThickness = 1,
                    Stroke = Brushes.Black
                };
                valueLayer.Children.Add(columnBoxLstLeftLine);
                valueLayer.Children.Add(columnBoxLstRightLine);
                valueLayer.Children.Add(columnBoxBellowLine);
                valueLayer.Children.Add(imageScaleComboBox);
                valueLayer.Children.Add(captionLine);
            }
            VisualBrush columnDataLayerBrush = new VisualBrush(valueLayer)
            {
                Stretch = System.Windows.Media.Stretch.None,
                AlignmentX = System.Windows.Media.AlignmentX.Left,
                AlignmentY = System.Windows.Media.AlignmentY.Top
            };

            System.Windows.Media.DrawingVisual columnDataLayerDrawingVisual = new System.Windows.Media.DrawingVisual();
            using (System.Windows.Media.DrawingContext columnDataLayerDrowingContext = columnDataLayerDrawingVisual.RenderOpen())
            {
                columnDataLayerDrowingContext.DrawRectangle(
                       columnDataLayerBrush,
                            new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, BorderWidth),
                            this.Rectangle);
            }
           
                drawingContext.DrawDrawing(columnDataLayerDrawingVisual.Drawing);
          
            base.Draw(drawingContext);
        }
        /// <summary>
        /// Applies the column's color strings through BrushConverter. A string it cannot parse
        /// makes the conversion throw, which ends the current draw.
        /// </summary>
        public void SetColorFieldTextBlock(TextBlock fieldTextBlock, Rectangle dataFieldRectangle, Rectangle backgroundRectangle)
        {

            // With no font color, the TextBlock keeps its default foreground.
            if (this.ColumnData.ColumnNameFontColor != null)
            {
                fieldTextBlock.Foreground = (new BrushConverter().ConvertFromString(this.ColumnData.ColumnNameFontColor) as SolidColorBrush);
            }
            // With no caption background, the rectangle keeps whatever fill the caller gave it,
            // such as grey #EFEFEB or white.
            if (this.ColumnData.ColumnNameBackground != null)
            {
                backgroundRectangle.Fill = (new BrushConverter().ConvertFromString(this.ColumnData.ColumnNameBackground) as SolidColorBrush);
            }
            // The data rectangle always ends with a fill: the configured color, or white when none
            // is set. Any fill assigned by the caller is replaced.
            if (this.ColumnData.DataRowBackground != null)
            {
                dataFieldRectangle.Fill = (new BrushConverter().ConvertFromString(this.ColumnData.DataRowBackground) as SolidColorBrush);
            }
            else
            {
                dataFieldRectangle.Fill = Brushes.White;
            }
            return;
        }
    }
}
