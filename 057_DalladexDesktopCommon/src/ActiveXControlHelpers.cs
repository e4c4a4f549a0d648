using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Conversions and focus handling for the Windows Forms controls that VB6 hosts as ActiveX
    /// controls: OLE colours, fonts and pictures as VB6 passes them, and the focus changes that
    /// VB6 does not report to Windows Forms.
    /// </summary>
    public static class ActiveXControlHelpers
    {
        public const int WM_DESTROY = 0x0002;
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_PARENTNOTIFY = 0x0210;

        /// <summary>
        /// An OLE colour with the high bit set names a system colour, as VB6's vbButtonFace does.
        /// </summary>
        public static Color GetColorFromOleColor(this int oleColor)
        {
            return ColorTranslator.FromOle(oleColor);
        }

        public static int GetOleColorFromColor(this Color color)
        {
            return ColorTranslator.ToOle(color);
        }

        public static stdole.IFontDisp GetIFontDispFromFont(this Font font)
        {
            return (stdole.IFontDisp)OleConverter.FontToIFontDisp(font);
        }

        public static Font GetFontFromIFontDisp(this stdole.IFontDisp fontDisp)
        {
            return OleConverter.IFontDispToFont(fontDisp);
        }

        /// <summary>
        /// The part of the VB6 form's picture that lies behind a hosted WPF control, from left and
        /// top (pixels of the picture) over width and height, as a brush for the control's
        /// background. Null when there is no picture.
        /// </summary>
        public static ImageBrush PictureDispToImageBrush(this Graphics graphics, stdole.IPictureDisp pictureDisp, long left, long top, double width, double height)
        {
            using (var region = GetPictureRegion(pictureDisp, (int)left, (int)top, (int)Math.Ceiling(width), (int)Math.Ceiling(height)))
            {
                if (region == null)
                {
                    return null;
                }

                region.SetResolution(graphics.DpiX, graphics.DpiY);
                using (var stream = new MemoryStream())
                {
                    region.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    return new ImageBrush(BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
                }
            }
        }

        /// <summary>
        /// Called when the hosted control loses focus: when focus has gone to a window outside it
        /// (a VB6 control), the control that had focus inside is validated, as Windows Forms does
        /// when focus moves between its own controls.
        /// </summary>
        public static void HandleFocus(this Control control)
        {
            if (control == null || control.ContainsFocus)
            {
                return;
            }

            var containerControl = control as ContainerControl;
            if (containerControl != null)
            {
                containerControl.Validate();
            }
        }

        /// <summary>
        /// Hands the LostFocus of the control, of every control inside it and of every control
        /// added to it later to the handler, which raises the host's Leave and validation.
        /// </summary>
        public static void WireUpHandlers(this Control control, EventHandler handler)
        {
            if (control == null)
            {
                return;
            }

            control.LostFocus += handler;
            control.ControlAdded += (sender, e) => WireUpHandlers(e.Control, handler);
            foreach (Control child in control.Controls)
            {
                WireUpHandlers(child, handler);
            }
        }

        /// <summary>
        /// A copy of a region of the picture; null when there is no picture or the region is empty.
        /// </summary>
        internal static Bitmap GetPictureRegion(stdole.IPictureDisp pictureDisp, int left, int top, int width, int height)
        {
            if (pictureDisp == null || width < 1 || height < 1)
            {
                return null;
            }

            var picture = OleConverter.IPictureDispToImage(pictureDisp);
            if (picture == null)
            {
                return null;
            }

            var region = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(region))
            {
                graphics.DrawImage(picture, new Rectangle(0, 0, width, height), new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
            }
            return region;
        }

        /// <summary>
        /// Reaches the OLE conversions that Windows Forms keeps for ActiveX hosting.
        /// </summary>
        private sealed class OleConverter : AxHost
        {
            private OleConverter() : base(Guid.Empty.ToString())
            {
            }

            internal static object FontToIFontDisp(Font font)
            {
                return GetIFontDispFromFont(font);
            }

            internal static Font IFontDispToFont(object fontDisp)
            {
                return GetFontFromIFontDisp(fontDisp);
            }

            internal static Image IPictureDispToImage(object pictureDisp)
            {
                return GetPictureFromIPictureDisp(pictureDisp);
            }
        }
    }
}
