/*
 * Rectangle-shaped drawing element that keeps its geometry as four independent edges, which handle
 * drags and whole-shape moves change directly. Because an edge can be dragged past the opposite
 * one, the stored values may be inverted. Rectangle reports a positive-size box regardless, while
 * Normalize swaps the stored edges back into order. Eight resize handles are numbered clockwise
 * from the top-left corner, and GetHandle, GetHandleCursor and MoveHandleTo share that numbering.
 * The setters for the background gradient and pattern raise a change notification and redraw, and
 * the two brush methods turn those settings into WPF brushes.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base
{
    public abstract class GraphicsRectangleBase : GraphicsBase, IGraphicsRectangleBase
    {
        #region Constructor

        protected GraphicsRectangleBase()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Builds the box from whichever edges are smaller, without changing them; e.g. left 50 and
        /// right 10 give x 10 and width 40. As a side effect it also writes the inherited X, Y,
        /// Width and Height, so any read of Rectangle updates those.
        /// </summary>
        public Rect Rectangle
        {
            get
            {
                double x;
                double width;
                if (_rectangleLeft <= _rectangleRight)
                {
                    x = _rectangleLeft;
                    width = _rectangleRight - _rectangleLeft;
                }
                else
                {
                    x = _rectangleRight;
                    width = _rectangleLeft - _rectangleRight;
                }
                double y;
                double height;
                if (_rectangleTop <= _rectangleBottom)
                {
                    y = _rectangleTop;
                    height = _rectangleBottom - _rectangleTop;
                }
                else
                {
                    y = _rectangleBottom;
                    height = _rectangleTop - _rectangleBottom;
                }
                X = x;
                Y = y;
                Width = width;
                Height = height;
                return new Rect(x, y, width, height);
            }
        }

        /// <summary>
        /// Raw edge value, which may be greater than Right until Normalize runs. These four setters
        /// neither redraw nor raise a change notification.
        /// </summary>
        public double Left
        {
            get { return _rectangleLeft; }
            set { _rectangleLeft = value; }
        }

        public double Top
        {
            get { return _rectangleTop; }
            set { _rectangleTop = value; }
        }

        public double Right
        {
            get { return _rectangleRight; }
            set { _rectangleRight = value; }
        }

        public double Bottom
        {
            get { return _rectangleBottom; }
            set { _rectangleBottom = value; }
        }

        /// <summary>
        /// Same pattern as the three properties below: assigning an equal value does nothing; a new
        /// value raises the change notification and then redraws.
        /// </summary>
        public GradientBrushType? BackgroundGradientBrushType
        {
            get { return _backgroundGradientBrushType; }
            set
            {
                if (Equals(_backgroundGradientBrushType, value)) return;
                _backgroundGradientBrushType = value;
                OnPropertyChanged(() => BackgroundGradientBrushType);
                RefreshDrawing();
            }
        }

        public PatternBrushType? BackgroundPatternBrushType
        {
            get { return _backgroundPatternBrushType; }
            set
            {
                if (Equals(_backgroundPatternBrushType, value)) return;
                _backgroundPatternBrushType = value;
                OnPropertyChanged(() => BackgroundPatternBrushType);
                RefreshDrawing();
            }
        }

        public Color StartGradientColor
        {
            get { return _startGradientColor; }
            set
            {
                if (Equals(_startGradientColor, value)) return;
                _startGradientColor = value;
                OnPropertyChanged(() => StartGradientColor);
                RefreshDrawing();
            }
        }

        public Color EndGradientColor
        {
            get { return _endGradientColor; }
            set
            {
                if (Equals(_endGradientColor, value)) return;
                _endGradientColor = value;
                OnPropertyChanged(() => EndGradientColor);
                RefreshDrawing();
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The edges are stored separately, not as a Rect, so a handle drag can move one edge past
        /// its opposite without producing a negative width.
        /// </summary>
        private double _rectangleLeft;
        private double _rectangleTop;
        private double _rectangleRight;
        private double _rectangleBottom;
        private Color _startGradientColor;
        private Color _endGradientColor;
        private GradientBrushType? _backgroundGradientBrushType;
        private PatternBrushType? _backgroundPatternBrushType;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Eight handles: four corners and four edge midpoints.
        /// </summary>
        protected override int HandleCount
        {
            get { return 8; }
        }

        /// <summary>
        /// Numbering runs 1 top-left, 2 top-middle, 3 top-right, 4 right-middle, 5 bottom-right, 6
        /// bottom-middle, 7 bottom-left, 8 left-middle, and any other number falls back to
        /// top-left. Midpoints come from the raw edges; e.g. left 0, right 100, top 0, bottom 40
        /// puts handle 4 at (100, 20).
        /// </summary>
        protected override Point GetHandle(int handleNumber)
        {
            double x = (_rectangleRight + _rectangleLeft)/2;
            double y = (_rectangleBottom + _rectangleTop)/2;
            var point = new Point(_rectangleLeft, _rectangleTop);
            switch (handleNumber)
            {
                case 1:
                    point = new Point(_rectangleLeft, _rectangleTop);
                    break;
                case 2:
                    point = new Point(x, _rectangleTop);
                    break;
                case 3:
                    point = new Point(_rectangleRight, _rectangleTop);
                    break;
                case 4:
                    point = new Point(_rectangleRight, y);
                    break;
                case 5:
                    point = new Point(_rectangleRight, _rectangleBottom);
                    break;
                case 6:
                    point = new Point(x, _rectangleBottom);
                    break;
                case 7:
                    point = new Point(_rectangleLeft, _rectangleBottom);
                    break;
                case 8:
                    point = new Point(_rectangleLeft, y);
                    break;
            }
            return point;
        }

        /// <summary>
        /// Returns 1–8 for a handle, 0 for the body and -1 for a miss. Handles are tested only
        /// while the element is selected, and before the body, so a point over both resolves to the
        /// handle.
        /// </summary>
        public override int MakeHitTest(Point point)
        {
            if (IsSelected)
                for (int i = 1; i <= HandleCount; i++)
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
            if (Contains(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// Opposite corners share a diagonal cursor and opposite midpoints share a straight one,
        /// matching the numbering in GetHandle; an unknown number gives null.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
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
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the edges that the handle controls are moved; e.g. handle 2 changes only Top.
        /// Nothing is reordered here, so dragging past the opposite edge leaves the stored edges
        /// inverted until Normalize. IsMoving is true only while this method runs, around the
        /// redraw.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            IsMoving = true;
            switch (handleNumber)
            {
                case 1:
                    _rectangleLeft = point.X;
                    _rectangleTop = point.Y;
                    break;
                case 2:
                    _rectangleTop = point.Y;
                    break;
                case 3:
                    _rectangleRight = point.X;
                    _rectangleTop = point.Y;
                    break;
                case 4:
                    _rectangleRight = point.X;
                    break;
                case 5:
                    _rectangleRight = point.X;
                    _rectangleBottom = point.Y;
                    break;
                case 6:
                    _rectangleBottom = point.Y;
                    break;
                case 7:
                    _rectangleLeft = point.X;
                    _rectangleBottom = point.Y;
                    break;
                case 8:
                    _rectangleLeft = point.X;
                    break;
            }
            RefreshDrawing();
            IsMoving = false;
        }

        /// <summary>
        /// Goes through Rectangle, so a crossed-over shape is still tested as its positive-size
        /// box, and the inherited X/Y/Width/Height are refreshed as well.
        /// </summary>
        public override bool IntersectsWith(Rect rectangle)
        {
            return Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Shifts all four edges by the same amounts, so the size is unchanged and an inverted
        /// shape stays inverted.
        /// </summary>
        public override void Move(double deltaX, double deltaY)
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
        /// Swaps each crossed pair so that Left &lt;= Right and Top &lt;= Bottom; e.g. left 80 and
        /// right 20 become 20 and 80. It does not redraw.
        /// </summary>
        public override void Normalize()
        {
            if (_rectangleLeft > _rectangleRight)
            {
                double tmp = _rectangleLeft;
                _rectangleLeft = _rectangleRight;
                _rectangleRight = tmp;
            }
            if (_rectangleTop > _rectangleBottom)
            {
                double tmp = _rectangleTop;
                _rectangleTop = _rectangleBottom;
                _rectangleBottom = tmp;
            }
        }

        /// <summary>
        /// Returns null when the gradient type is null or matches no case. Brush points use the
        /// brush's default relative mapping, where (0,0) is the top-left of the bounding box and
        /// (1,1) is the bottom-right. The Centered and Diagonal variants use three stops (start,
        /// end, start), so the end color sits in the middle and the start color repeats at both
        /// ends.
        /// </summary>
        protected Brush GradientBrushTypeToBrush()
        {
            Brush brush = null;
            switch (BackgroundGradientBrushType)
            {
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
                // Runs from the top-right to the bottom-left, the same direction as TopRight below
                // but with the mirrored three-stop layout.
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
                // Horizontal, TopLeft, TopRight and Vertical are plain two-color gradients that
                // run from the start color to the end color along the given axis.
                case GradientBrushType.Horizontal:
                    brush = new LinearGradientBrush(StartGradientColor, EndGradientColor, new Point(0, 0.5),
                                                    new Point(1, 0.5));
                    break;
                // Centered radial gradient with the end color at the center fading out to the
                // start color at the edge.
                case GradientBrushType.Radial:
                    brush = new RadialGradientBrush
                                {
                                    GradientStops =
                                        {
                                            new GradientStop(EndGradientColor, 0),
                                            new GradientStop(StartGradientColor, 1)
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
            return brush;
        }

        /// <summary>
        /// Returns null when the pattern type is null or matches no case. Hatch patterns use a
        /// DrawingBrush that tiles a small square of absolute size, so the spacing stays fixed and
        /// does not scale with the shape. The tile size sets the line spacing (5, 6 or 7 units),
        /// and lines are drawn with a 1-unit pen in the inherited BackgroundColor.
        /// </summary>
        protected Brush PatternBrushTypeToBrush()
        {
            Brush brush = null;
            switch (BackgroundPatternBrushType)
            {
                // Lines along each tile's top and left edges join across tiles into a square grid
                // with 5-unit spacing.
                case PatternBrushType.Cross:
                    {
                        var rect = new Rect(0, 0, 5, 5);

                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.TopLeft, rect.TopRight),
                                        new LineGeometry(rect.TopLeft, rect.BottomLeft)
                                    }
                                }
                            }
                        };
                        break;
                    }
                // Both diagonals of a 7-unit tile join across tiles into a diamond lattice.
                case PatternBrushType.DiagonalCross:
                    {
                        var rect = new Rect(0, 0, 7, 7);
                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.TopLeft, rect.BottomRight),
                                        new LineGeometry(rect.BottomLeft, rect.TopRight)
                                    }
                                }
                            }
                        };
                        break;
                    }
                // One top-left to bottom-right line per 6-unit tile gives parallel lines slanting
                // down to the right.
                case PatternBrushType.DownwardDiagonal:
                    {
                        var rect = new Rect(0, 0, 6, 6);
                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.TopLeft, rect.BottomRight)
                                    }
                                }
                            }
                        };
                        break;
                    }
                // One line along each tile's bottom edge gives horizontal lines every 5 units.
                case PatternBrushType.HorizontalLine:
                    {
                        var rect = new Rect(0, 0, 5, 5);
                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.BottomLeft, rect.BottomRight)
                                    }
                                }
                            }
                        };
                        break;
                    }
                // Solid fills with BackgroundColor itself, while Transparent ignores it.
                case PatternBrushType.Solid:
                    brush = new SolidColorBrush(BackgroundColor);
                    break;
                case PatternBrushType.Transparent:
                    brush = new SolidColorBrush(Colors.Transparent);
                    break;
                // One bottom-left to top-right line per 6-unit tile gives lines slanting up to the
                // right.
                case PatternBrushType.UpwardDiagonal:
                    {
                        var rect = new Rect(0, 0, 6, 6);
                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.BottomLeft, rect.TopRight)
                                    }
                                }
                            }
                        };
                        break;
                    }
                // One line along each tile's left edge gives vertical lines every 5 units.
                case PatternBrushType.VerticalLine:
                    {
                        var rect = new Rect(0, 0, 5, 5);
                        brush = new DrawingBrush
                        {
                            Stretch = Stretch.None,
                            TileMode = TileMode.Tile,
                            Viewport = rect,
                            ViewportUnits = BrushMappingMode.Absolute,
                            Drawing = new GeometryDrawing
                            {
                                Pen = new Pen(new SolidColorBrush(BackgroundColor), 1),
                                Geometry = new GeometryGroup
                                {
                                    Children = new GeometryCollection
                                    {
                                        new LineGeometry(rect.TopLeft, rect.BottomLeft)
                                    }
                                }
                            }
                        };
                        break;
                    }
            }
            return brush;
        }
        #endregion
    }
}
