// Stands in for Topaz SigPlusNET (SigPlusNET.dll): a signature pad with no tablet behind it; the pen is the mouse on this control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Topaz
{
    /// <summary>
    /// A pad with a 320 x 160 LCD. Points the pen leaves inside the signature window are the signature; points on a
    /// hot spot count for that hot spot. The LCD calls draw nothing.
    /// </summary>
    public class SigPlusNET : Control
    {
        const int LcdWidth = 320;
        const int LcdHeight = 160;

        readonly List<List<Point>> _strokes = new List<List<Point>>();
        readonly Dictionary<int, Rectangle> _hotSpots = new Dictionary<int, Rectangle>();
        readonly Dictionary<int, int> _hotSpotPoints = new Dictionary<int, int>();
        Rectangle _sigWindow = new Rectangle(0, 0, LcdWidth, LcdHeight);
        int _tabletState;
        int _imageXSize = LcdWidth;
        int _imageYSize = LcdHeight;
        int _justifyMode;
        List<Point> _stroke;

        public event EventHandler PenUp;

        public bool TabletConnectQuery()
        {
            // Always reports a pad, with no check, whereas the library's TabletConnectQuery asks
            // the connected pad and returns false when none is connected.
            return true;
        }

        /// <summary>Width in the low 16 bits, height in the high 16 bits.</summary>
        public uint LCDGetLCDSize()
        {
            return (uint)LcdWidth | ((uint)LcdHeight << 16);
        }

        public void SetTabletState(int state)
        {
            _tabletState = state;
        }

        public void SetLCDCaptureMode(int mode)
        {
        }

        public void LCDRefresh(int mode, int x, int y, int width, int height)
        {
        }

        public void LCDSetWindow(int x, int y, int width, int height)
        {
        }

        public void LCDSendGraphic(int destination, int mode, int x, int y, Bitmap graphic)
        {
        }

        public void LCDWriteString(int destination, int mode, int x, int y, Font font, string text)
        {
        }

        public int LCDStringWidth(Font font, string text)
        {
            return TextRenderer.MeasureText(text, font, Size.Empty, TextFormatFlags.NoPadding).Width;
        }

        public int LCDStringHeight(Font font, string text)
        {
            return TextRenderer.MeasureText(text, font, Size.Empty, TextFormatFlags.NoPadding).Height;
        }

        public void SetSigWindow(int coords, int x, int y, int width, int height)
        {
            // The coords argument is ignored and the rectangle is taken in this control's pixels,
            // whereas the library uses coords to choose the coordinate system (tablet or LCD) the
            // rectangle is given in.
            _sigWindow = new Rectangle(x, y, width, height);
        }

        /// <summary>1 clears the ink outside the signature window (and the hot-spot taps), 0 the ink inside it.</summary>
        public void ClearSigWindow(int location)
        {
            foreach (var stroke in _strokes)
                stroke.RemoveAll(p => _sigWindow.Contains(p) == (location == 0));
            _strokes.RemoveAll(s => s.Count == 0);
            if (location != 0)
                foreach (var id in _hotSpots.Keys)
                    _hotSpotPoints[id] = 0;
        }

        public void ClearTablet()
        {
            _strokes.Clear();
            foreach (var id in _hotSpots.Keys)
                _hotSpotPoints[id] = 0;
        }

        public int NumberOfTabletPoints()
        {
            return SignaturePoints().Count();
        }

        public void KeyPadAddHotSpot(int keyCode, int coords, int x, int y, int width, int height)
        {
            // As in SetSigWindow, coords is ignored here, so the hot spot is a rectangle in this
            // control's pixels rather than in the coordinate system the library would pick from
            // coords.
            _hotSpots[keyCode] = new Rectangle(x, y, width, height);
            _hotSpotPoints[keyCode] = 0;
        }

        public void KeyPadClearHotSpotList()
        {
            _hotSpots.Clear();
            _hotSpotPoints.Clear();
        }

        /// <summary>The number of pen points that fell on the hot spot since it was added or cleared.</summary>
        public int KeyPadQueryHotSpot(int keyCode)
        {
            int count;
            return _hotSpotPoints.TryGetValue(keyCode, out count) ? count : 0;
        }

        public void SetImageXSize(int width)
        {
            _imageXSize = width;
        }

        public void SetImageYSize(int height)
        {
            _imageYSize = height;
        }

        public void SetJustifyMode(int mode)
        {
            _justifyMode = mode;
        }

        /// <summary>
        /// The signature as a black-on-white image of the set size: justify mode 0 maps the signature window onto
        /// it, any other mode fits the signature itself into it, centred.
        /// </summary>
        public Image GetSigImage()
        {
            var image = new Bitmap(_imageXSize, _imageYSize);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                var points = SignaturePoints().ToList();
                var source = _sigWindow;
                if (_justifyMode != 0 && points.Count > 0)
                {
                    var left = points.Min(p => p.X);
                    var top = points.Min(p => p.Y);
                    source = new Rectangle(left, top, points.Max(p => p.X) - left + 1, points.Max(p => p.Y) - top + 1);
                }

                var scaleX = _imageXSize / (float)source.Width;
                var scaleY = _imageYSize / (float)source.Height;
                if (_justifyMode != 0)
                    scaleX = scaleY = Math.Min(scaleX, scaleY);
                var offsetX = (_imageXSize - source.Width * scaleX) / 2;
                var offsetY = (_imageYSize - source.Height * scaleY) / 2;

                using (var pen = new Pen(Color.Black, 2))
                {
                    foreach (var stroke in _strokes)
                    {
                        var inside = stroke.Where(p => _sigWindow.Contains(p))
                            .Select(p => new PointF(offsetX + (p.X - source.X) * scaleX, offsetY + (p.Y - source.Y) * scaleY))
                            .ToArray();
                        if (inside.Length > 1)
                            graphics.DrawLines(pen, inside);
                        else if (inside.Length == 1)
                            graphics.FillRectangle(Brushes.Black, inside[0].X, inside[0].Y, 2, 2);
                    }
                }
            }

            return image;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_tabletState == 0)
                return;
            _stroke = new List<Point>();
            _strokes.Add(_stroke);
            AddPoint(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_stroke != null)
                AddPoint(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_stroke == null)
                return;
            _stroke = null;
            if (PenUp != null)
                PenUp(this, EventArgs.Empty);
        }

        void AddPoint(Point point)
        {
            _stroke.Add(point);
            foreach (var spot in _hotSpots.Where(s => s.Value.Contains(point)).ToList())
                _hotSpotPoints[spot.Key]++;
        }

        IEnumerable<Point> SignaturePoints()
        {
            return _strokes.SelectMany(s => s).Where(p => _sigWindow.Contains(p));
        }
    }
}
