/*
 * Shades the adorned element outside a clipping rectangle, outlines that rectangle with a white
 * dashed line, and lets the left mouse button move or resize it. A press records the start point
 * and picks the drag kind: a press inside the rectangle moves it, a press outside drags its lower
 * right corner, and the mouse stays captured until release. Every change of the rectangle goes
 * through SetClippingRectangle, which redraws and then raises the bubbling CropChanged event.
 * BpsCrop renders the adorned element at 96 dpi and cuts out the part of the rectangle that lies
 * on that rendering.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dalladex.Database.FormEditor.Controls.CroppingCanvas
{
    /// <summary>
    /// Crop tool laid over an image: the area outside the clipping rectangle is shaded, dragging
    /// inside the rectangle moves it and dragging outside it moves its lower right corner. With a
    /// locked ratio the height follows the width.
    /// </summary>
    public class CroppingAdorner : Adorner
    {
        /// <summary>
        /// Raised by SetClippingRectangle after each move, resize or ratio change, and bubbles up
        /// from the adorner.
        /// </summary>
        public static readonly RoutedEvent CropChangedEvent = EventManager.RegisterRoutedEvent(
            "CropChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CroppingAdorner));

        private Rect _clippingRectangle;
        /// <summary>
        /// Black at alpha 110 of 255, so the image still shows dimly outside the crop.
        /// </summary>
        private Brush _fill = new SolidColorBrush(Color.FromArgb(110, 0, 0, 0));
        private bool _isLockRatio;
        /// <summary>
        /// Width divided by height; the default of 1 keeps a locked rectangle square.
        /// </summary>
        private double _ratio = 1;
        /// <summary>
        /// Non-null only between press and release. While moving it holds the last pointer position
        /// rather than the first one.
        /// </summary>
        private Point? _dragStart;
        /// <summary>
        /// True when the press landed inside the rectangle, so the drag moves it; false means the
        /// drag resizes from the fixed top left corner.
        /// </summary>
        private bool _isMoving;

        public CroppingAdorner(UIElement adornedElement, Rect clippingRectangle)
            : base(adornedElement)
        {
            _clippingRectangle = clippingRectangle;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseMove += OnMouseMove;
            // Release ends the drag, and later mouse moves are ignored until the next press.
            MouseLeftButtonUp += (sender, e) => { _dragStart = null; ReleaseMouseCapture(); };
        }

        public event RoutedEventHandler CropChanged
        {
            add { AddHandler(CropChangedEvent, value); }
            remove { RemoveHandler(CropChangedEvent, value); }
        }

        public Rect ClippingRectangle
        {
            get { return _clippingRectangle; }
        }

        public Brush Fill
        {
            get { return _fill; }
            set
            {
                _fill = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Locks or frees the ratio of width to height of the clipping rectangle.
        /// </summary>
        public void SetMode(bool isLockRatio, double ratio)
        {
            _isLockRatio = isLockRatio;
            _ratio = ratio;
            // The mode and ratio are always stored, but the height is reshaped only for a
            // positive, finite ratio. For example, width 200 with ratio 4/3 gives height 150.
            if (_isLockRatio && ratio > 0 && !double.IsInfinity(ratio))
            {
                SetClippingRectangle(new Rect(_clippingRectangle.X, _clippingRectangle.Y, _clippingRectangle.Width, _clippingRectangle.Width / ratio));
            }
        }

        /// <summary>
        /// The part of the adorned element inside the clipping rectangle, as a bitmap.
        /// </summary>
        public BitmapSource BpsCrop()
        {
            var element = (FrameworkElement)AdornedElement;
            // RenderTargetBitmap needs a whole pixel size of at least 1, so a width of 100.4
            // becomes 101 and a collapsed element becomes 1 by 1.
            int width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);

            // Trims a rectangle dragged partly off the element, so CroppedBitmap only gets an area
            // inside the rendered bitmap.
            var crop = Rect.Intersect(_clippingRectangle, new Rect(0, 0, width, height));
            // When less than one pixel of overlap remains, the whole rendering is returned
            // uncropped.
            if (crop.IsEmpty || crop.Width < 1 || crop.Height < 1)
            {
                return bitmap;
            }

            // The casts truncate: X 10.7 becomes 10, and a width of 50.9 becomes 50.
            return new CroppedBitmap(bitmap, new Int32Rect((int)crop.X, (int)crop.Y, (int)crop.Width, (int)crop.Height));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var bounds = new Rect(AdornedElement.RenderSize);
            // Excluding the crop from the element's bounds leaves a frame-shaped region, so only
            // the outside is shaded.
            var shade = new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(bounds), new RectangleGeometry(_clippingRectangle));
            drawingContext.DrawGeometry(_fill, null, shade);
            drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Brushes.White, 1) { DashStyle = DashStyles.Dash }, _clippingRectangle);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(this);
            // The hit test at press time fixes the drag kind until release.
            _isMoving = _clippingRectangle.Contains(_dragStart.Value);
            // Capture keeps move and release events coming when the pointer leaves the adorner.
            CaptureMouse();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == null)
            {
                return;
            }

            Point point = e.GetPosition(this);
            if (_isMoving)
            {
                Vector delta = point - _dragStart.Value;
                // Resetting the start point makes each move shift the rectangle only by the step
                // since the last event. For example, moving from (10,10) to (13,12) offsets it by
                // (3,2).
                _dragStart = point;
                SetClippingRectangle(Rect.Offset(_clippingRectangle, delta));
                return;
            }

            // The top left corner stays put. A pointer at or left of X still leaves a width of 1.
            double width = Math.Max(1, point.X - _clippingRectangle.X);
            // When locked, the height follows the width: width 300 with ratio 1.5 gives 200.
            // Otherwise it is the pointer's distance below Y, with a minimum of 1.
            double height = _isLockRatio && _ratio > 0 ? width / _ratio : Math.Max(1, point.Y - _clippingRectangle.Y);
            SetClippingRectangle(new Rect(_clippingRectangle.X, _clippingRectangle.Y, width, height));
        }

        private void SetClippingRectangle(Rect rectangle)
        {
            _clippingRectangle = rectangle;
            InvalidateVisual();
            // The event is raised after the new rectangle is stored, so handlers reading
            // ClippingRectangle see the new value.
            RaiseEvent(new RoutedEventArgs(CropChangedEvent, this));
        }
    }
}
