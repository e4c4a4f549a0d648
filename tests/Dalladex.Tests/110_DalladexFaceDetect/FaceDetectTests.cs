/*
 * Tests the face detector against synthetic photos. Photo draws a grey oval face with two eye
 * spots and a mouth on black, scales it up smoothly and saves it into a temporary folder created
 * for each test. Each test calls DetectFace with the input file, an optional crop output path, a
 * width-to-height option, a box size and an accuracy, then reads the crop rectangle of the last
 * call with GetCropBounds. AssertAroundFace checks that rectangle against where the face was
 * drawn, and saved crops are compared pixel by pixel with the source.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Dalladex.FaceDetect;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    public class FaceDetectTests : IDisposable
    {
        // The COM values of the options: widthToHeight 1x1 = 0, 2x3 = 1; boxSize medium = 1, large = 2; accuracy auto = 0, low = 1, medium = 2,
        // high = 3.
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dalladex-face-" + Guid.NewGuid().ToString("N"));

        public FaceDetectTests()
        {
            // The program is a WinForms host, so Mono's WinForms has started GTK 2 before OpenCV brings in GTK 3; the
            // other order aborts the process.
            new System.Windows.Forms.Control().Dispose();
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DetectFaceSavesTheCropAroundTheFaceAndReportsItsBounds()
        {
            // A 400x400 image with a face 100 pixels wide whose top-left is at (150, 100). The
            // ellipse is 1.4 times as tall, 140 pixels.
            string photo = Photo(400, 400, 150, 100, 100);
            string crop = Path.Combine(_folder, "crop.png");
            IFaceDetect detector = new JFaceDetect();

            // The options 1, 1, 0 ask for a 2x3 crop of medium box size with automatic accuracy.
            Assert.True(detector.DetectFace(photo, crop, 1, 1, 0));
            int left = 0, top = 0, width = 0, height = 0;
            Assert.True(detector.GetCropBounds(ref left, ref top, ref width, ref height));

            AssertAroundFace(150, 100, 100, left, top, width, height);
            // A 2x3 crop is two thirds as wide as it is tall, truncated to an integer; for
            // example, a height of 300 gives a width of 200.
            Assert.Equal((int)(height * (2.0 / 3.0)), width);
            using (var source = new Bitmap(photo))
            using (var saved = new Bitmap(crop))
            {
                Assert.Equal(new Size(width, height), saved.Size);
                // (180, 154) is the centre of the left eye, which spans x 170 to 190 and y 147 to
                // 161. It must appear in the crop shifted by the crop's origin, and the crop's
                // corner must equal the source pixel at (left, top), so the crop is copied without
                // scaling.
                Assert.Equal(source.GetPixel(180, 154), saved.GetPixel(180 - left, 154 - top));
                Assert.Equal(source.GetPixel(left, top), saved.GetPixel(0, 0));
            }
        }

        [Fact]
        public void CropReachingPastTheImageEdgeIsCutAtTheEdge()
        {
            // The face at (20, 30) sits near the top-left corner, so a centred large 1x1 box would
            // start at negative coordinates. The bounds are clamped to 0, 0 and the saved image
            // has the clamped size.
            string photo = Photo(400, 400, 20, 30, 100);
            string crop = Path.Combine(_folder, "crop.png");
            var detector = new JFaceDetect();

            Assert.True(detector.DetectFace(photo, crop, 0, 2, 0));
            int left = -1, top = -1, width = 0, height = 0;
            detector.GetCropBounds(ref left, ref top, ref width, ref height);

            Assert.Equal(0, left);
            Assert.Equal(0, top);
            // The lower bounds only require the cut crop to reach past the face's right edge at
            // 120 and its bottom at 170.
            Assert.InRange(width, 150, 400);
            Assert.InRange(height, 170, 400);
            using (var saved = new Bitmap(crop))
            {
                Assert.Equal(new Size(width, height), saved.Size);
            }
        }

        [Fact]
        public void LargePhotosAreSearchedSmallerAndTheCropIsInFullSizePixels()
        {
            // A 1000x800 photo with a 250-pixel face. A null crop path runs detection without
            // saving a file. For both auto and low accuracy the bounds must fall around the face
            // in the original's pixels, and the 1x1 option makes them square.
            string photo = Photo(1000, 800, 500, 300, 250);
            var detector = new JFaceDetect();
            foreach (int accuracy in new[] { 0, 1 })
            {
                Assert.True(detector.DetectFace(photo, null, 0, 1, accuracy));
                int left = 0, top = 0, width = 0, height = 0;
                detector.GetCropBounds(ref left, ref top, ref width, ref height);
                AssertAroundFace(500, 300, 250, left, top, width, height);
                Assert.Equal(height, width);
            }
        }

        [Fact]
        public void MediumAccuracySearchesALargerImageThanLow()
        {
            // A 90-pixel face is found at half size (medium) but too small to be found at a quarter (low).
            string photo = Photo(400, 400, 150, 100, 90);
            var detector = new JFaceDetect();
            // One detector is reused for every accuracy, so each DetectFace result depends only on
            // its own arguments; high accuracy has to find the face as well.
            Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(accuracy => detector.DetectFace(photo, null, 0, 1, accuracy)));
        }

        [Fact]
        public void WithoutAFaceDetectFaceFailsAndTheBoundsAreCleared()
        {
            var detector = new JFaceDetect();
            // A successful detection first leaves non-zero bounds, so the zeros read later show
            // that the failed call cleared them.
            Assert.True(detector.DetectFace(Photo(400, 400, 150, 100, 100), null, 0, 1, 0));

            string blank = Path.Combine(_folder, "blank.png");
            using (var picture = new Bitmap(400, 400))
            {
                using (var g = Graphics.FromImage(picture))
                {
                    g.Clear(Color.Gray);
                }
                picture.Save(blank, ImageFormat.Png);
            }
            string crop = Path.Combine(_folder, "crop.png");
            // With no face the crop file is not written. GetCropBounds still returns true but
            // reports an all-zero rectangle, and starting the variables at 1 proves it overwrote
            // them.
            Assert.False(detector.DetectFace(blank, crop, 0, 1, 0));
            Assert.False(File.Exists(crop));
            int left = 1, top = 1, width = 1, height = 1;
            Assert.True(detector.GetCropBounds(ref left, ref top, ref width, ref height));
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { left, top, width, height });

            // An input path that does not exist gives false, not an exception.
            Assert.False(detector.DetectFace(Path.Combine(_folder, "missing.png"), crop, 0, 1, 0));
        }

        // The face box holds both eyes and the mouth of the drawn face, and the crop is centred on it.
        private static void AssertAroundFace(int faceX, int faceY, int faceWidth, int left, int top, int width, int height)
        {
            // For a 100-pixel face at (150, 100), left must be at most 170 and top at most 147,
            // where the eyes begin. The right edge must reach 230, the right eye's end, and the
            // bottom must reach 200, the mouth's lower edge.
            Assert.InRange(left, 0, faceX + faceWidth / 5);
            Assert.InRange(top, 0, faceY + faceWidth * 47 / 100);
            Assert.True(left + width >= faceX + faceWidth * 4 / 5);
            Assert.True(top + height >= faceY + faceWidth);
            // The crop's centre must lie within 100/8 = 12 pixels of the face's middle at x 200,
            // and within 20 pixels of the point 0.7 face widths down, y 170.
            Assert.InRange(left + width / 2 - (faceX + faceWidth / 2), -faceWidth / 8, faceWidth / 8);
            Assert.InRange(top + height / 2 - (faceY + faceWidth * 7 / 10), -faceWidth / 5, faceWidth / 5);
        }

        // A grey face on black: drawn small and enlarged smoothly, so that its features blur as in a photo.
        private string Photo(int width, int height, int faceX, int faceY, int faceWidth)
        {
            string file = Path.Combine(_folder, "photo.png");
            // k shrinks the face to 15 pixels wide. For faceWidth 100, k is about 6.67 and a
            // 400x400 photo is first drawn at 60x60.
            float k = faceWidth / 15f;
            using (var small = new Bitmap((int)(width / k), (int)(height / k)))
            using (var picture = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(small))
                using (var skin = new SolidBrush(Color.FromArgb(190, 190, 190)))
                using (var features = new SolidBrush(Color.FromArgb(50, 50, 50)))
                {
                    // Positions are fractions of the face width s: the eyes sit 0.2 and 0.6 across
                    // and 0.47 down, and the mouth 0.92 down, which are the same fractions
                    // AssertAroundFace uses.
                    float x = faceX / k, y = faceY / k, s = faceWidth / k;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Black);
                    g.FillEllipse(skin, x, y, s, s * 1.4f);
                    g.FillEllipse(features, x + s * 0.2f, y + s * 0.47f, s * 0.2f, s * 0.14f);
                    g.FillEllipse(features, x + s * 0.6f, y + s * 0.47f, s * 0.2f, s * 0.14f);
                    g.FillEllipse(features, x + s * 0.275f, y + s * 0.92f, s * 0.45f, s * 0.08f);
                }
                using (var g = Graphics.FromImage(picture))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Drawing to the full width and height rescales by k in each direction. The
                    // face returns to faceX, faceY at faceWidth, up to rounding from the truncated
                    // small size.
                    g.DrawImage(small, 0, 0, width, height);
                }
                picture.Save(file, ImageFormat.Png);
            }
            return file;
        }
    }
}
