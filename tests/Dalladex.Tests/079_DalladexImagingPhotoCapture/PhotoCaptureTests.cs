/*
 * Checks photo capture against a camera supplied as an image file. Each test instance creates its
 * own temporary folder, writes a 1280×720 PNG there and names that file in DALLADEX_CAMERA_IMAGE;
 * Dispose clears the variable and deletes the folder. The tests expect the one listed device to be
 * named after the file without its extension, "Desk camera". xUnit builds a new instance for each
 * test, so every test gets a fresh folder and frame.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dalladex.Imaging.PhotoCapture;
using Dalladex.Imaging.PhotoCapture.Views;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    /// <summary>The camera is the stand-in's: the image file that DALLADEX_CAMERA_IMAGE names.</summary>
    public class PhotoCaptureTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps each instance's files apart.
        /// </summary>
        readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public PhotoCaptureTests()
        {
            var camera = Path.Combine(_folder, "Desk camera.png");
            using (var frame = new Bitmap(1280, 720))
            {
                using (var graphics = Graphics.FromImage(frame))
                {
                    graphics.Clear(Color.Navy);
                    // The circle's box spans 440–840 by 160–560, so it is centred on (640, 360),
                    // the pixel the save check reads, while (10, 10) stays navy.
                    graphics.FillEllipse(Brushes.Gold, 440, 160, 400, 400);
                }
                frame.Save(camera, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("DALLADEX_CAMERA_IMAGE", camera);
        }

        public void Dispose()
        {
            // Cleared so that later code finds no camera.
            Environment.SetEnvironmentVariable("DALLADEX_CAMERA_IMAGE", null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void APhotoTakenWithTheChosenCameraIsSavedToTheGivenFile()
        {
            var cameras = new VbDirectShowCameraConnector().GetCaptureDevices();
            Assert.Equal(1, cameras.Count());
            Assert.Equal("Desk camera", cameras.Item(0));

            var photo = Path.Combine(_folder, "photo.bmp");
            var control = new DirectShowCaptureControl();
            var captured = 0;
            control.ImageCaptured += () => captured++;
            control.InitializeControl(photo, cameras.Item(0));
            // The 1280×720 frame is fitted to the 320-wide box keeping 16:9: 720 × 320 / 1280 =
            // 180, so the height shrinks from 240.
            Assert.Equal(new Size(320, 180), control.PicBoxLiveStream.Size);

            control.ClickCapture();
            Assert.Equal(1, captured);
            Assert.NotNull(control.PicBoxPreview.Image);
            control.SaveImage();
            using (var saved = new Bitmap(photo))
            {
                // The file holds the full-resolution frame, not the preview size.
                Assert.Equal(new Size(1280, 720), saved.Size);
                Assert.Equal(Color.Gold.ToArgb(), saved.GetPixel(640, 360).ToArgb());
                Assert.Equal(Color.Navy.ToArgb(), saved.GetPixel(10, 10).ToArgb());
            }
        }

        [Fact]
        public void ACameraThatIsNotThereTakesNoPhotoAndSavesNothing()
        {
            var photo = Path.Combine(_folder, "photo.bmp");
            var control = new DirectShowCaptureControl();
            var captured = 0;
            control.ImageCaptured += () => captured++;
            // A name that matches no device: capture raises no event and SaveImage writes no file.
            control.InitializeControl(photo, "Other camera");
            control.ClickCapture();
            control.SaveImage();
            Assert.Equal(0, captured);
            Assert.False(File.Exists(photo));

            Environment.SetEnvironmentVariable("DALLADEX_CAMERA_IMAGE", null);
            // With the variable unset, no camera is listed.
            Assert.Equal(0, new VbDirectShowCameraConnector().GetCaptureDevices().Count());
        }
    }
}
