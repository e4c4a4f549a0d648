// Stands in for the DirectShow capture graph of Dalladex.Imaging.DirectX: each frame is the device's image file, read when it is grabbed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalladex.Imaging.DirectX
{
    public delegate void FrameGrabbedHandler(Bitmap frame);

    public class Capture : IDisposable
    {
        private readonly Filter _videoDevice;
        private Control _previewWindow;

        public Capture(Filter videoDevice, Filter audioDevice, bool useAudio)
        {
            _videoDevice = videoDevice ?? throw new ArgumentNullException(nameof(videoDevice));
            using (var frame = ReadFrame())
                FrameSize = frame.Size;
        }

        /// <summary>Frames are handed out (GrabImage) only when this is set.</summary>
        public bool AllowSampleGrabber { get; set; }

        public Size FrameSize { get; set; }

        /// <summary>The control that shows the live picture, stretched to its size.</summary>
        public Control PreviewWindow
        {
            get => _previewWindow;
            set
            {
                ClearPreview();
                _previewWindow = value;
                if (_previewWindow == null) return;
                _previewWindow.BackgroundImageLayout = ImageLayout.Stretch;
                _previewWindow.BackgroundImage = ReadFrame();
            }
        }

        public event FrameGrabbedHandler FrameEvent2;

        /// <summary>Hands the current frame to FrameEvent2.</summary>
        public void GrabImage()
        {
            if (!AllowSampleGrabber) return;
            using (var frame = ReadFrame())
                FrameEvent2?.Invoke(frame);
        }

        public void Dispose()
        {
            ClearPreview();
            _previewWindow = null;
        }

        private Bitmap ReadFrame()
        {
            using (var image = Image.FromFile(_videoDevice.ImageFile))
                return new Bitmap(image);
        }

        private void ClearPreview()
        {
            if (_previewWindow == null || _previewWindow.BackgroundImage == null) return;
            var image = _previewWindow.BackgroundImage;
            _previewWindow.BackgroundImage = null;
            image.Dispose();
        }
    }
}
