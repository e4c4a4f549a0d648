// Stands in for the WPF half of 079's DirectShowCaptureControl (its XAML, WindowsFormsHost and WPF event arguments),
// which does not run under Mono: the tests compile 079's own control code against it, with the camera stand-in.
using System;
using System.Windows.Forms;

namespace Dalladex.Imaging.PhotoCapture.Views
{
    public partial class DirectShowCaptureControl
    {
        internal PictureBox PicBoxLiveStream;
        internal PictureBox PicBoxPreview;
        internal FormsHost FormsHostLiveStream;
        internal FormsHost FormsHostPreview;

        void InitializeComponent()
        {
            PicBoxLiveStream = new PictureBox { Width = 320, Height = 240 };
            PicBoxPreview = new PictureBox { Width = 320, Height = 240, SizeMode = PictureBoxSizeMode.Zoom };
            FormsHostLiveStream = new FormsHost();
            FormsHostPreview = new FormsHost();
        }

        /// <summary>The Capture button.</summary>
        internal void ClickCapture() => CaptureButtonClick(this, new RoutedEventArgs());
    }

    internal class FormsHost
    {
        public double Width { get; set; } = 320;
        public double Height { get; set; } = 240;
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    internal static class UiLocalizationUtilities
    {
        public static void LocalizeUserControl(object control)
        {
        }
    }
}
