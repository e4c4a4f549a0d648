/*
 * Holds the drawing grid's shared settings in one lazily created instance that raises change
 * notifications: the unit, the preset and current zoom, the background pattern's size, color,
 * visibility and style, and the grid's shape, size and corner radii. The private constructor fills
 * in defaults through the property setters and then builds the first background brush with
 * CreateGridBackgroundBrush. Setting Zoom is the only place that changes other state: it
 * recomputes ContainerSize, rescales Width and Height by the zoom ratio, and passes the new zoom
 * to every panel held by PanelsManager. Every other setter only stores its value and raises a
 * notification when the value differs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.ViewModels.Base;

namespace Dalladex.Database.FormEditor.Helpers
{
    public class GridManager : ViewModelBase
    {
        /// <summary>
        /// Container side length at zoom 1.0; the Zoom setter multiplies it, so zoom 0.25 gives
        /// 1200 and zoom 2.0 gives 9600.
        /// </summary>
        private const double DEFAULT_CONTAINER_SIZE = 4800.0;

        #region Static Fields

        /// <summary>
        /// Created on the first read of Instance; the constructor is private, so instances come
        /// only through that property.
        /// </summary>
        private static GridManager _instance;

        #endregion

        #region Local Fields

        /// <summary>
        /// Displayed Grid Container Size
        /// </summary>
        private double _containerSize;

        /// <summary>
        /// Qualified as Enums.Unit because, inside this class, the bare name Unit refers to the
        /// property of that name.
        /// </summary>
        private Enums.Unit _unit;

        private double _backgroundBrushSize;
        private Color _backgroundBrushColor;
        private bool _isBackgroundBrushVisible;
        private GridBackgroundBrushStyle _backgroundBrushStyle;
        /// <summary>
        /// Set once in the constructor from the three brush settings above; changing
        /// BackgroundBrushSize, BackgroundBrushColor or BackgroundBrushStyle later does not rebuild
        /// it here.
        /// </summary>
        private Brush _backgroundBrush;

        private GridType _gridType;
        private double _width;
        private double _height;
        private double _leftTopCornerRadius;
        private double _rightTopCornerRadius;
        private double _leftBottomCornerRadius;
        private double _rightBottomCornerRadius;
        /// <summary>
        /// Combined value built in the constructor from the four radius fields; the four radius
        /// setters do not update it afterwards.
        /// </summary>
        private CornerRadius _cornerRadius;
        
        /// <summary>
        /// Starts at 0 because the constructor never sets Zoom, so ContainerSize also stays 0 until
        /// Zoom is first assigned.
        /// </summary>
        private double _zoom;
        #endregion

        public double ContainerSize
        {
            get { return _containerSize; }
            set
            {
                // An equal value returns early with no store and no notification; every other
                // setter in this class uses the same guard.
                if (Equals(_containerSize, value)) return;
                _containerSize = value;
                OnPropertyChanged(() => ContainerSize);
            }
        }

        public static GridManager Instance
        {
            // Creates the instance on first access and returns that same object on every later
            // access.
            get { return _instance ?? (_instance = new GridManager()); }
        }

        public Enums.Unit Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                if (_unit == value) return;
                _unit = value;
                OnPropertyChanged(() => Unit);
            }
        }

        /// <summary>
        /// Preset zoom choices filled in by the constructor; the Zoom setter accepts any value, not
        /// only these.
        /// </summary>
        public ObservableCollection<double> ZoomValues { get; set; }

        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                if (Equals(_zoom, value)) return;
                // The previous zoom is kept so Width and Height can be rescaled by the ratio of
                // new to old.
                var oldZoom = _zoom;
                _zoom = value;
                OnPropertyChanged(() => Zoom);

                // Reads back through the property, which already holds the new value.
                ContainerSize = Zoom * DEFAULT_CONTAINER_SIZE;
                // Skipped when the previous zoom was 0, as on the first assignment, because
                // dividing by it would give infinity. Example: Width 475 at zoom 1.0 becomes 475 *
                // 2.0 / 1.0 = 950 at zoom 2.0.
                if (!oldZoom.Equals(0.0))
                {
                    Width = Width * _zoom / oldZoom;
                    Height = Height * _zoom / oldZoom;
                }

                // Zoom for all Panels
                foreach (var panel in PanelsManager.Instance.Panels)
                {
                    // Reading PanelsManager.Instance here creates that manager, and its first
                    // panel, if it does not exist yet.
                    panel.Zoom = _zoom;
                }
            }
        }
        
        public double BackgroundBrushSize
        {
            get { return _backgroundBrushSize; }
            set
            {
                if (Equals(_backgroundBrushSize, value)) return;
                _backgroundBrushSize = value;
                OnPropertyChanged(() => BackgroundBrushSize);
            }
        }
        public Color BackgroundBrushColor
        {
            get { return _backgroundBrushColor; }
            set
            {
                if (Equals(_backgroundBrushColor, value)) return;
                _backgroundBrushColor = value;
                OnPropertyChanged(() => BackgroundBrushColor);
            }
        }
        public bool IsBackgroundBrushVisible
        {
            get { return _isBackgroundBrushVisible; }
            set
            {
                if (Equals(_isBackgroundBrushVisible, value)) return;
                _isBackgroundBrushVisible = value;
                OnPropertyChanged(() => IsBackgroundBrushVisible);
            }
        }
        public GridBackgroundBrushStyle BackgroundBrushStyle
        {
            get { return _backgroundBrushStyle; }
            set
            {
                if (Equals(_backgroundBrushStyle, value)) return;
                _backgroundBrushStyle = value;
                OnPropertyChanged(() => BackgroundBrushStyle);
            }
        }
        public Brush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set
            {
                if (Equals(_backgroundBrush, value)) return;
                _backgroundBrush = value;
                OnPropertyChanged(() => BackgroundBrush);
            }
        }


        public GridType GridType
        {
            get { return _gridType; }
            set
            {
                if (Equals(_gridType, value)) return;
                _gridType = value;
                OnPropertyChanged(() => GridType);
            }
        }

        public double Width
        {
            get { return _width; }
            set
            {
                if (Equals(_width, value)) return;
                _width = value;
                OnPropertyChanged(() => Width);
            }
        }
        public double Height
        {
            get { return _height; }
            set
            {
                if (Equals(_height, value)) return;
                _height = value;
                OnPropertyChanged(() => Height);
            }
        }
        public double LeftTopCornerRadius
        {
            get { return _leftTopCornerRadius; }
            set
            {
                if (Equals(_leftTopCornerRadius, value)) return;
                _leftTopCornerRadius = value;
                OnPropertyChanged(() => LeftTopCornerRadius);
            }
        }
        public double RightTopCornerRadius
        {
            get { return _rightTopCornerRadius; }
            set
            {
                if (Equals(_rightTopCornerRadius, value)) return;
                _rightTopCornerRadius = value;
                OnPropertyChanged(() => RightTopCornerRadius);
            }
        }
        public double LeftBottomCornerRadius
        {
            get { return _leftBottomCornerRadius; }
            set
            {
                if (Equals(_leftBottomCornerRadius, value)) return;
                _leftBottomCornerRadius = value;
                OnPropertyChanged(() => LeftBottomCornerRadius);
            }
        }
        public double RightBottomCornerRadius
        {
            get { return _rightBottomCornerRadius; }
            set
            {
                if (Equals(_rightBottomCornerRadius, value)) return;
                _rightBottomCornerRadius = value;
                OnPropertyChanged(() => RightBottomCornerRadius);
            }
        }

        public CornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                if (Equals(_cornerRadius, value)) return;
                _cornerRadius = value;
                OnPropertyChanged(() => CornerRadius);
            }
        }

        private GridManager()
        {
            // Default values
            Unit = Enums.Unit.Inches;

            ZoomValues = new ObservableCollection<double>
                {
                    0.10,
                    0.25,
                    0.50,
                    1.0,
                    2.0,
                    4.0,
                    8.0
                };

            BackgroundBrushSize = 9.6;
            BackgroundBrushColor = Colors.Gray;
            IsBackgroundBrushVisible = true;
            BackgroundBrushStyle = GridBackgroundBrushStyle.Dot;

            GridType = GridType.Rectangle;

            Width = 475.0;
            Height = 650.0;
            LeftTopCornerRadius = 0.0;
            RightTopCornerRadius = 0.0;
            LeftBottomCornerRadius = 0.0;
            RightBottomCornerRadius = 0.0;
            // Built from the four radii just set, all 0, so the grid starts with square corners.
            CornerRadius = new CornerRadius(LeftTopCornerRadius, RightTopCornerRadius,
                LeftBottomCornerRadius, RightBottomCornerRadius);

            // Must come after the three brush settings above, because it reads them.
            BackgroundBrush = CreateGridBackgroundBrush(BackgroundBrushSize, BackgroundBrushColor, BackgroundBrushStyle);
        }
        /// <summary>
        /// Builds a tiling brush whose tile is a square with side backgroundBrushSize in absolute
        /// units, drawn with a 0.5-wide pen in the given color. A style that matches neither case
        /// leaves brush null, and null is returned.
        /// </summary>
        public Brush CreateGridBackgroundBrush(double backgroundBrushSize, Color backgroundBrushColor, GridBackgroundBrushStyle style)
        {
            Brush brush = null;
            // Used as the tile Viewport; Rect is a struct, so the Dot case changes only this local
            // value.
            var viewBox = new Rect(0, 0, backgroundBrushSize, backgroundBrushSize);

            switch (style)
            {
                // Each tile draws only its top and left edges, so tiles placed side by side form
                // lines every backgroundBrushSize units, which is 9.6 with the defaults.
                case GridBackgroundBrushStyle.Line:
                    brush = new DrawingBrush
                    {
                        Stretch = Stretch.None,
                        TileMode = TileMode.Tile,
                        Viewport = viewBox,
                        ViewportUnits = BrushMappingMode.Absolute,
                        Drawing = new GeometryDrawing
                        {
                            Pen = new Pen(new SolidColorBrush(backgroundBrushColor), 0.5),
                            Geometry = new GeometryGroup
                            {
                                Children = new GeometryCollection
                                {
                                    new LineGeometry(viewBox.TopLeft, viewBox.TopRight),
                                    new LineGeometry(viewBox.TopLeft, viewBox.BottomLeft)
                                }
                            }
                        }
                    };
                    break;

                case GridBackgroundBrushStyle.Dot:
                    // Shifts the tile origin by half a cell in both directions, 4.8 with the
                    // default size of 9.6.
                    viewBox.X = backgroundBrushSize / 2.0;
                    viewBox.Y = backgroundBrushSize / 2.0;
                    brush = new DrawingBrush
                    {
                        Stretch = Stretch.None,
                        TileMode = TileMode.FlipXY,
                        Viewport = viewBox,
                        ViewportUnits = BrushMappingMode.Absolute,
                        Drawing = new GeometryDrawing
                        {
                            Pen = new Pen(new SolidColorBrush(backgroundBrushColor), 0.5),
                            Geometry = new GeometryGroup
                            {
                                Children = new GeometryCollection
                                {
                                    new EllipseGeometry
                                    {
                                        // One circle of radius 0.5 at the drawing's origin;
                                        // Stretch.None keeps it at this size instead of scaling it
                                        // to fill the tile.
                                        Center = new Point(0, 0),
                                        RadiusX = 0.5,
                                        RadiusY = 0.5
                                    }
                                }
                            }
                        }
                    };
                    break;
            }
            return brush;
        }   
    }
}
