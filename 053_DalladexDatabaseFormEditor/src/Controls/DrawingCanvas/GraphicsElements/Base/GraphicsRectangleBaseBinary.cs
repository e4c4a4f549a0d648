/*
 * Gives a rectangular canvas element four raw edge coordinates, with eight resize handles and
 * brushes built from its gradient and pattern settings. Move, MoveHandleTo and Normalize change
 * the edges directly and then redraw, while raising IsMoving so the base geometry setters do not
 * feed back into them. The edges may be inverted while being dragged; Rectangle orders them into a
 * proper Rect and writes the result back into the base X, Y, Width and Height, which also passes
 * the values on to ColumnData. MakeHitTest and GetHandleCursor use the same handle numbering as
 * GetHandle. SetDefaultValues and IsScroling go the other way, loading the edges from ColumnData,
 * which must be set before either is called.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels;

#endregion

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base
{
    public abstract class GraphicsRectangleBaseBinary : GraphicsBase, Interfaces.IGraphicsRectangleBase
    {
     
        /// <summary>
        /// Raw edges as last set; left may exceed right and top may exceed bottom until Normalize
        /// swaps them.
        /// </summary>
        private double _rectangleLeft;
        private double _rectangleTop;
        private double _rectangleRight;
        private double _rectangleBottom;
        /// <summary>
        /// Only GradientBrushTypeToBrush reads the two gradient colours; centred gradients use the
        /// start colour at both ends.
        /// </summary>
        private Color _startGradientColor;
        private Color _endGradientColor;
        /// <summary>
        /// Null means no brush of that kind, and the matching ...ToBrush method returns null.
        /// </summary>
        private GradientBrushType? _backgroundGradientBrushType;
        private PatternBrushType? _backgroundPatternBrushType;
     
        /// <summary>
        /// Orders each pair of edges before building the Rect, e.g. left 300 and right 100 give X
        /// 100 and width 200.
        /// </summary>
        public Rect Rectangle 
        {
            get 
            {
                Double rectangleLeft;
                Double rectangleTop;
                Double rectangleWidth;
                Double rectangleHeight;

                if (_rectangleLeft <= _rectangleRight) 
                {
                    rectangleLeft = _rectangleLeft;
                    rectangleWidth = _rectangleRight - _rectangleLeft;                
                } 
                else 
                {
                    rectangleLeft = _rectangleRight;
                    rectangleWidth = _rectangleLeft - _rectangleRight;
                }

                if (_rectangleTop <= _rectangleBottom) 
                {
                    rectangleTop = _rectangleTop;
                    rectangleHeight = _rectangleBottom - _rectangleTop;                  
                } 
                else 
                {
                    rectangleTop = _rectangleBottom;
                    rectangleHeight = _rectangleTop - _rectangleBottom;
                }

                // Reading this property therefore also assigns the base X, Y, Width and Height,
                // with their side effects: ColumnData sync, and Move or MoveHandleTo when the
                // shape is created and IsMoving is false.
                X = rectangleLeft;
                Y = rectangleTop;
                Width = rectangleWidth;
                Height = rectangleHeight;
                return new Rect(rectangleLeft, rectangleTop, rectangleWidth, rectangleHeight);
            }
        }

        /// <summary>
        /// The four edge setters only store; they neither redraw nor notify, and they accept
        /// inverted values.
        /// </summary>
        public Double Left 
        {
            get { return _rectangleLeft; }
            set { _rectangleLeft = value; }
        }

        public Double Top 
        {
            get { return _rectangleTop; }
            set { _rectangleTop = value; }
        }

        public Double Right 
        {
            get { return _rectangleRight; }
            set { _rectangleRight = value; }
        }

        public Double Bottom 
        {
            get { return _rectangleBottom; }
            set { _rectangleBottom = value; }
        }

 
        public GradientBrushType? BackgroundGradientBrushType 
        {
            get 
            {
                return _backgroundGradientBrushType;
            }

            set 
            {
                // Equals(object, object) compares the nullable values, so null against null is
                // equal and skips the redraw.
                if (Equals(_backgroundGradientBrushType, value)) 
                {
                    return;
                }

                _backgroundGradientBrushType = value;

                OnPropertyChanged(() => BackgroundGradientBrushType);

                RefreshDrawing();
            }
        }
   
        public PatternBrushType? BackgroundPatternBrushType 
        {
            get 
            {
                return _backgroundPatternBrushType;
            }

            set 
            {
                if (Equals(_backgroundPatternBrushType, value)) 
                {
                    return;
                }

                _backgroundPatternBrushType = value;

                OnPropertyChanged(() => BackgroundPatternBrushType);

                RefreshDrawing();
            }
        }
      
        public Color StartGradientColor 
        {
            get 
            {
                return _startGradientColor;
            }

            set 
            {
                if (Equals(_startGradientColor, value)) 
                {
                    return;
                }

                _startGradientColor = value;

                OnPropertyChanged(() => StartGradientColor);

                RefreshDrawing();
            }
        }
     
        public Color EndGradientColor 
        {
            get 
            {
                return _endGradientColor;
            }

            set 
            {
                if (Equals(_endGradientColor, value)) 
                {
                    return;
                }

                _endGradientColor = value;

                OnPropertyChanged(() => EndGradientColor);

                RefreshDrawing();
            }
        }
    
        /// <summary>
        /// Eight handles: four corners and four edge midpoints.
        /// </summary>
        protected override Int32 HandleCount 
        {
            get 
            {
                return 8;
            }
        }

        /// <summary>
        /// Numbering runs clockwise from top-left: 1 top-left, 2 top-middle, 3 top-right, 4
        /// right-middle, 5 bottom-right, 6 bottom-middle, 7 bottom-left, 8 left-middle. Midpoints
        /// come from the raw edges, so they stay correct when edges are inverted.
        /// </summary>
        protected override Point GetHandle(Int32 handleNumber) 
        {
            Double rectangleCenterX = (_rectangleRight + _rectangleLeft) / 2;
            Double rectangleCenterY = (_rectangleBottom + _rectangleTop) / 2;
            // Numbers outside 1 to 8 fall through the switch and return the top-left point.
            Double x = _rectangleLeft;
            Double y = _rectangleTop;

            switch (handleNumber) 
            {
                case 1:
                    x = _rectangleLeft;
                    y = _rectangleTop;
                    break;
                case 2:
                    x = rectangleCenterX;
                    y = _rectangleTop;
                    break;
                case 3:
                    x = _rectangleRight;
                    y = _rectangleTop;
                    break;
                case 4:
                    x = _rectangleRight;
                    y = rectangleCenterY;
                    break;
                case 5:
                    x = _rectangleRight;
                    y = _rectangleBottom;
                    break;
                case 6:
                    x = rectangleCenterX;
                    y = _rectangleBottom;
                    break;
                case 7:
                    x = _rectangleLeft;
                    y = _rectangleBottom;
                    break;
                case 8:
                    x = _rectangleLeft;
                    y = rectangleCenterY;
                    break;
            }

            return new Point(x, y);
        }
    
        /// <summary>
        /// Handles are tested only while the shape is selected and before the body, so a point on a
        /// handle returns its number (1 to 8). Where handle squares overlap, the lower number wins.
        /// </summary>
        public override Int32 MakeHitTest(Point point)
      {
        if (IsSelected) 
          {
                for (Int32 i = 1; i <= HandleCount; i++) 
                {
                    if (GetHandleRectangle(i).Contains(point)) 
                    {
                        return i;
                    }
                }
            }

        // 0 means inside the shape but not on a handle; -1 means a miss.
        return (Contains(point)) ? 0 : -1;
      }

        /// <summary>
        /// Opposite handles share a cursor: 1 and 5 get NW-SE, 3 and 7 get NE-SW, 2 and 6 vertical,
        /// 4 and 8 horizontal.
        /// </summary>
        public override Cursor GetHandleCursor(Int32 handleNumber) 
        {
            switch (handleNumber) 
            {
                case 1:
                    return Cursors.SizeNWSE;
                case 2:
                    return Cursors.SizeNS;
                case 3:
                    return Cursors.SizeNESW;
                case 4:
                    return Cursors.SizeWE;
                case 5:
                    return Cursors.SizeNWSE;
                case 6:
                    return Cursors.SizeNS;
                case 7:
                    return Cursors.SizeNESW;
                case 8:
                    return Cursors.SizeWE;
                // Any other number, including the 0 and -1 from MakeHitTest, yields null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each edge a handle controls follows the point freely while the base Width is over 200 or
        /// the Height over 100. Below that it only follows a point that enlarges the shape. Width
        /// and Height are the stored base values, not recomputed from the edges here.
        /// </summary>
        public override void MoveHandleTo(Point point, Int32 handleNumber) 
        {
            // Keeps the base X, Y, Width and Height setters from resizing again if they are
            // assigned while the edges change or during the redraw.
            IsMoving = true;

            switch (handleNumber) 
            {
                case 1:
                    // Example: with Width 150 and left at 100, a point at x 80 moves the left edge
                    // to 80, but a point at x 120 leaves it at 100.
                    if (Width > 200 || _rectangleLeft > point.X)
                    {
                        _rectangleLeft = point.X;
                    }

                    if (Height > 100 || _rectangleTop > point.Y)
                    {
                        _rectangleTop = point.Y;
                    }
                    break;

                case 2:
                    if (Height > 100 || _rectangleTop > point.Y)
                    {
                        _rectangleTop = point.Y;
                    }
                    break;

                case 3:
                    if (Width > 200 || _rectangleRight < point.X)
                    {
                        _rectangleRight = point.X; 
                    }

                    if (Height > 100 || _rectangleTop > point.Y)
                    {
                        _rectangleTop = point.Y;
                    }
                    break;

                case 4:
                    if (Width > 200 || _rectangleRight < point.X)
                    {
                        _rectangleRight = point.X;
                    }
                    break;

                case 5:
                    if (Width > 200 || _rectangleRight < point.X)
                    {
                        _rectangleRight = point.X;
                    }

                    if (Height > 100 || _rectangleBottom < point.Y)
                    {
                        _rectangleBottom = point.Y;
                    }
                    break;

                case 6:
                    if (Height > 100 || _rectangleBottom < point.Y)
                    {
                        _rectangleBottom = point.Y;
                    }
                    break;

                case 7:
                    if (Width > 200 || _rectangleLeft > point.X)
                    {
                        _rectangleLeft = point.X;
                    }

                    if (Height > 100 || _rectangleBottom < point.Y)
                    {
                        _rectangleBottom = point.Y;
                    }
                    break;

                case 8:
                    if (Width > 200 || _rectangleLeft > point.X)
                    {
                        _rectangleLeft = point.X;
                    }
                    break;
            }

            // Redrawing before IsMoving is lowered means any read of Rectangle during Draw updates
            // X and Y without triggering another Move.
            RefreshDrawing();

            IsMoving = false;
        }

        public override Boolean IntersectsWith(Rect rectangle)
        {
            // Going through Rectangle means inverted edges still test correctly, and the base
            // position and size are updated as a side effect.
            return Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Shifts both edges of each axis by the same amount, so size and any inversion are kept.
        /// </summary>
        public override void Move(Double deltaX, Double deltaY) 
        {
            IsMoving = true;

            _rectangleLeft += deltaX;
            _rectangleRight += deltaX;
            _rectangleTop += deltaY;
            _rectangleBottom += deltaY;

            RefreshDrawing();

            IsMoving = false;
        }

        /// <summary>
        /// Only swaps inverted edges; it does not redraw, and Rectangle already orders edges on
        /// read.
        /// </summary>
        public override void Normalize() 
        {
            if (_rectangleLeft > _rectangleRight) 
            {
                Double tempValue = _rectangleLeft;
                _rectangleLeft = _rectangleRight;
                _rectangleRight = tempValue;
            }

            if (_rectangleTop > _rectangleBottom) 
            {
                Double tempValue = _rectangleTop;
                _rectangleTop = _rectangleBottom;
                _rectangleBottom = tempValue;
            }
        }

        /// <summary>
        /// Gradient points are fractions of the painted bounding box, the LinearGradientBrush
        /// default mapping, so (0,0.5) to (1,0.5) spans the width at mid-height.
        /// </summary>
        protected Brush GradientBrushTypeToBrush()
        {
            Brush brush = null;

            if(BackgroundGradientBrushType != null)
            {
                switch (BackgroundGradientBrushType.GetValueOrDefault())
                {
                    // The four centred and diagonal variants run start, end, start, with the end
                    // colour in the middle (offset 0.5).
                    case GradientBrushType.CenteredHorizontal:
                        brush = new LinearGradientBrush
                            {
                                GradientStops =
                                    {
                                        new GradientStop(StartGradientColor, 0),
                                        new GradientStop(EndGradientColor, 0.5),
                                        new GradientStop(StartGradientColor, 1)
                                    },
                                StartPoint = new Point(0, 0.5),
                                EndPoint = new Point(1, 0.5)
                            };
                        break;

                    case GradientBrushType.CenteredVertical:
                        brush = new LinearGradientBrush
                            {
                                GradientStops =
                                    {
                                        new GradientStop(StartGradientColor, 0),
                                        new GradientStop(EndGradientColor, 0.5),
                                        new GradientStop(StartGradientColor, 1)
                                    },
                                StartPoint = new Point(0.5, 0),
                                EndPoint = new Point(0.5, 1)
                            };
                        break;

                    case GradientBrushType.DiagonalDownward:
                        brush = new LinearGradientBrush
                            {
                                GradientStops =
                                    {
                                        new GradientStop(StartGradientColor, 0),
                                        new GradientStop(EndGradientColor, 0.5),
                                        new GradientStop(StartGradientColor, 1)
                                    },
                                StartPoint = new Point(1, 0),
                                EndPoint = new Point(0, 1)
                            };
                        break;

                    case GradientBrushType.DiagonalUpward:
                        brush = new LinearGradientBrush
                            {
                                GradientStops =
                                    {
                                        new GradientStop(StartGradientColor, 0),
                                        new GradientStop(EndGradientColor, 0.5),
                                        new GradientStop(StartGradientColor, 1)
                                    },
                                StartPoint = new Point(0, 0),
                                EndPoint = new Point(1, 1)
                            };
                        break;

                    // Plain two-colour variants go from start to end along the given direction.
                    case GradientBrushType.Horizontal:
                        brush = new LinearGradientBrush(StartGradientColor, EndGradientColor, new Point(0, 0.5),
                                                        new Point(1, 0.5));
                        break;

                    // The end colour sits at the centre and fades to the start colour at the edge.
                    case GradientBrushType.Radial:
                        brush = new RadialGradientBrush
                            {
                                GradientStops =
                                    {
                                        new GradientStop(EndGradientColor, 0), new GradientStop(StartGradientColor, 1)
                                    },
                                Center = new Point(0.5, 0.5),
                                GradientOrigin = new Point(0.5, 0.5)
                            };
                        break;

                    case GradientBrushType.TopLeft:
                        brush = new LinearGradientBrush(StartGradientColor, EndGradientColor, new Point(0, 0),
                                                        new Point(1, 1));
                        break;

                    case GradientBrushType.TopRight:
                        brush = new LinearGradientBrush(StartGradientColor, EndGradientColor, new Point(1, 0),
                                                        new Point(0, 1));
                        break;

                    case GradientBrushType.Vertical:
                        brush = new LinearGradientBrush(StartGradientColor, EndGradientColor, new Point(0.5, 0),
                                                        new Point(0.5, 1));
                        break;
                }
            }

            return brush;
        }
        
        /// <summary>
        /// Line patterns are tiled from absolute-size cells and drawn with a 1-unit pen in
        /// BackgroundColor; Solid fills with BackgroundColor, and Transparent ignores it.
        /// </summary>
        protected Brush PatternBrushTypeToBrush()
        {
            Brush brush = null;
            Rect rectangle;

            if(BackgroundPatternBrushType != null)
            {
                switch (BackgroundPatternBrushType.GetValueOrDefault())
                {
                    case PatternBrushType.Cross:
                        // Each 5x5 cell draws only its top and left edges; the tiled cells join
                        // into a square grid.
                        rectangle = new Rect(0, 0, 5, 5);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.TopLeft, rectangle.TopRight),
                                                        new LineGeometry(rectangle.TopLeft, rectangle.BottomLeft)
                                                    }
                                            }
                                    }
                            };
                        break;

                    case PatternBrushType.DiagonalCross:
                        // Both diagonals of a 7x7 cell, tiled, give a diamond lattice.
                        rectangle = new Rect(0, 0, 7, 7);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.TopLeft, rectangle.BottomRight),
                                                        new LineGeometry(rectangle.BottomLeft, rectangle.TopRight)
                                                    }
                                            }
                                    }
                            };
                        break;

                    case PatternBrushType.DownwardDiagonal:
                        // One top-left to bottom-right line per 6x6 cell gives parallel diagonal
                        // stripes.
                        rectangle = new Rect(0, 0, 6, 6);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.TopLeft, rectangle.BottomRight)
                                                    }
                                            }
                                    }
                            };
                        break;

                    case PatternBrushType.HorizontalLine:
                        // A line along the bottom of each 5x5 cell gives horizontal stripes 5
                        // units apart.
                        rectangle = new Rect(0, 0, 5, 5);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.BottomLeft, rectangle.BottomRight)
                                                    }
                                            }
                                    }
                            };
                        break;

                    case PatternBrushType.Solid:
                        brush = new SolidColorBrush(BackgroundColor);
                        break;

                    case PatternBrushType.Transparent:
                        brush = new SolidColorBrush(Colors.Transparent);
                        break;

                    case PatternBrushType.UpwardDiagonal:
                        rectangle = new Rect(0, 0, 6, 6);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.BottomLeft, rectangle.TopRight)
                                                    }
                                            }
                                    }
                            };
                        break;

                    case PatternBrushType.VerticalLine:
                        rectangle = new Rect(0, 0, 5, 5);
                        brush = new DrawingBrush
                            {
                                Stretch = Stretch.None,
                                TileMode = TileMode.Tile,
                                Viewport = rectangle,
                                ViewportUnits = BrushMappingMode.Absolute,
                                Drawing = new GeometryDrawing
                                    {
                                        Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                        Geometry = new GeometryGroup
                                            {
                                                Children =
                                                    {
                                                        new LineGeometry(rectangle.TopLeft, rectangle.BottomLeft)
                                                    }
                                            }
                                    }
                            };
                        break;
                }
            }

            return brush;
        }
    
        #region Utility Methods.

        /// <summary>
        /// Needs ColumnData set beforehand. It fills in display defaults, then loads the edges from
        /// ColumnData, so a 400x400 default at (20,30) gives left 20, top 30, right 420 and bottom
        /// 430.
        /// </summary>
        protected void SetDefaultValues()
        {
            // When LayoutEditorViewModel.IsRevertLayoutexecute is true, the stored width and
            // height are kept instead of being reset to 400.
            if (LayoutEditorViewModel.IsRevertLayoutexecute == false)
            {
                ColumnData.Width = 400;
                ColumnData.Height = 400;
            }
            ColumnData.IsVisible = true;
            ColumnData.DataFontStyle = "Normal";
            ColumnData.FontStyle = "Normal";
            ColumnData.PositionStyle = "Above";
            ColumnData.CurrentFormat = "Binary image";
            ColumnData.DataRowBackground = "#FFFFFF";
            ColumnData.DataRowFontColor = "#000000";
            ColumnData.ColumnNameBackground = "#EFEFEB";
            ColumnData.ColumnNameFontColor = "#000000";           

            Top = ColumnData.Y;
            Left = ColumnData.X;
            // Assigning the base Height goes through its setter, which writes the value back to
            // ColumnData and, on a created shape, drags handle 5.
            Height = ColumnData.Height;
            Right = ColumnData.X + ColumnData.Width;
            Bottom = ColumnData.Y + ColumnData.Height;
        }

        /// <summary>
        /// Reloads the four edges from ColumnData's position and size without changing any
        /// defaults; ColumnData must not be null.
        /// </summary>
        protected void IsScroling()
        {
            Top = ColumnData.Y;
            Left = ColumnData.X;
            Right = ColumnData.X + ColumnData.Width;
            Bottom = ColumnData.Y + ColumnData.Height;
        }

        #endregion
    }
}
