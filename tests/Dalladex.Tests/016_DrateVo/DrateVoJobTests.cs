/*
 * Drives the DrateVo camera user control inside a real shown form. An environment variable names
 * the image file that serves as the camera. Each test gets its own temp folder, and Dispose clears
 * the variable and deletes the folder so the next test starts with no camera and no files. The
 * live view fills in through window messages, so WaitFor pumps the message loop. The order is
 * Show, then initializeControl with the photo path, then the take-picture click, then
 * terminateControl.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Dalladex.Tests.DrateVo
{
    /// <summary>
    /// The Canon camera control on the EDSDK stand-in (stubs/EDSDK), whose camera is the image file that
    /// DALLADEX_CAMERA_IMAGE names.
    /// </summary>
    public class DrateVoJobTests : IDisposable
    {
        private const string CameraImageSetting = "DALLADEX_CAMERA_IMAGE";
        /// <summary>
        /// A GUID in the name keeps each test instance's folder apart from the others.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "DrateVo" + Guid.NewGuid().ToString("N"));

        public DrateVoJobTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(CameraImageSetting, null);
            Directory.Delete(_folder, true);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too; Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Tries up to 100 times at 20 ms, about two seconds in all. It returns quietly on
            // timeout, and the assertion that follows then fails.
            for (var i = 0; i < 100 && !condition(); i++)
            {
                // Runs the pending UI messages on this thread so the control can update its
                // picture boxes.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void TheLiveViewShowsTheCameraAndTakePictureSavesThePhotoToTheFileGiven()
        {
            var image = Path.Combine(_folder, "camera.jpg");
            using (var bitmap = new Bitmap(64, 48))
            {
                using (var graphics = Graphics.FromImage(bitmap)) graphics.Clear(Color.SteelBlue);
                bitmap.Save(image, ImageFormat.Jpeg);
            }
            Environment.SetEnvironmentVariable(CameraImageSetting, image);
            var photo = Path.Combine(_folder, "photo.jpg");

            using (var form = new Form())
            {
                var control = new global::DrateVo.DrateVo();
                form.Controls.Add(control);
                form.Show();
                control.initializeControl(photo);
                var liveView = Find<PictureBox>(control, "picLiveView");
                WaitFor(() => liveView.Image != null);
                Assert.Equal(new Size(64, 48), liveView.Image.Size);

                Find<Button>(control, "cmdTakePicture").PerformClick();
                // Byte-for-byte equality shows the photo is the camera file copied unchanged.
                Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(photo));
                Assert.Equal(new Size(64, 48), Find<PictureBox>(control, "PictureBox1").Image.Size);
                control.terminateControl();
            }
        }

        [Fact]
        public void WithNoCameraTheUserIsToldAndTakePictureWritesNothing()
        {
            Environment.SetEnvironmentVariable(CameraImageSetting, Path.Combine(_folder, "none.jpg"));
            var photo = Path.Combine(_folder, "photo.jpg");
            var told = false;
            // A WinForms timer ticks on the UI thread even while a modal message box runs its own
            // loop, so it can find and close that box.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The box is any visible open form that does not host the DrateVo control, which
                // is the message shown to the user.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !(f.Controls.OfType<global::DrateVo.DrateVo>().Any()));
                if (box == null) return;
                // Disposing on the first hit stops any further ticks.
                timer.Dispose();
                told = true;
                box.Close();
            };

            using (var form = new Form())
            {
                var control = new global::DrateVo.DrateVo();
                form.Controls.Add(control);
                form.Show();
                timer.Start();
                control.initializeControl(photo);
                Find<Button>(control, "cmdTakePicture").PerformClick();
                control.terminateControl();
            }
            // told is set only if a message box appeared.
            Assert.True(told);
            Assert.False(File.Exists(photo));
        }
    }
}
