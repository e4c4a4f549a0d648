/*
 * Checks ImagingUtilities. It tests fitting an image into a box while keeping its aspect ratio,
 * turning images into JPEG bytes, the SaveJpeg quality range, looking up encoders by MIME type,
 * and reading blob columns from a data reader. MakeImage builds test images in memory, IsJpeg
 * checks the JPEG start-of-image marker, and SizeOf decodes bytes to read back their dimensions.
 * Missing or undecodable input is expected to give null rather than an exception.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Dalladex.Imaging;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    public class ImagingUtilitiesTests
    {
        private static byte[] MakeImage(int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.SteelBlue);
                // The ellipse gives the image a second colour, so it is not one flat fill.
                graphics.FillEllipse(Brushes.Orange, 0, 0, width / 2, height / 2);
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        private static bool IsJpeg(byte[] bytes)
        {
            // FF D8 is the JPEG start-of-image marker.
            return bytes != null && bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8;
        }

        private static Size SizeOf(byte[] bytes)
        {
            // Disposing the decoded image inside the using leaves no file handle or GDI object
            // open.
            using (var image = Image.FromStream(new MemoryStream(bytes)))
            {
                return image.Size;
            }
        }

        [Fact]
        public void ResizeImageFitsAPhotoInTheBoxAndGivesAJpeg()
        {
            // As the mobile sync calls it: byte[] in, (height, width) box, JPEG bytes out.
            byte[] resized = MakeImage(80, 40, ImageFormat.Png).ResizeImage(30, 30);

            Assert.True(IsJpeg(resized));
            // An 80x40 image in a 30x30 box scales by min(30/80, 30/40) = 0.375, which gives
            // 30x15.
            Assert.Equal(new Size(30, 15), SizeOf(resized));
        }

        [Fact]
        public void ResizeKeepsTheAspectRatioWithinTheBoxAndEnlargesASmallImage()
        {
            using (var tall = Image.FromStream(new MemoryStream(MakeImage(40, 80, ImageFormat.Png))))
            using (var resized = ImagingUtilities.ResizeImage(tall, 30, 60))
            {
                // Height 30 and width 60 against 40x80 give scales 60/40 = 1.5 and 30/80 = 0.375.
                // The smaller one wins, giving 15x30.
                Assert.Equal(new Size(15, 30), resized.Size);
            }

            using (var small = new Bitmap(20, 10))
            {
                small.SetResolution(150, 150);
                // 20x10 in a box of height 100 and width 50 scales by min(50/20, 100/10) = 2.5,
                // giving 50x25, so small images are enlarged and keep their 150 dpi.
                using (var resized = ImagingUtilities.ResizeImage(small, 100, 50))
                {
                    Assert.Equal(new Size(50, 25), resized.Size);
                    Assert.Equal(150f, resized.HorizontalResolution);
                }
            }

            // A sliver that would scale to zero pixels gives no image.
            using (var sliver = Image.FromStream(new MemoryStream(MakeImage(1000, 1, ImageFormat.Png))))
            {
                // 1000x1 in a 10x10 box scales by 0.01, so the height rounds to 0 and no bitmap
                // can be made.
                Assert.Null(ImagingUtilities.ResizeImage(sliver, 10, 10));
            }
        }

        [Fact]
        public void BitmapGifAndPngConvertToJpegAndSaveJpegKeepsTheQualityInRange()
        {
            // Each source format is converted to JPEG at its own size.
            foreach (var format in new[] { ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Png })
            {
                using (var image = Image.FromStream(new MemoryStream(MakeImage(64, 48, format))))
                {
                    byte[] jpeg = image.ImageToJpegByteArray();
                    Assert.True(IsJpeg(jpeg));
                    Assert.Equal(new Size(64, 48), SizeOf(jpeg));
                }
            }

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                // new Bitmap copies the decoded pixels, so the image does not depend on the
                // MemoryStream it came from.
                using (var image = new Bitmap(Image.FromStream(new MemoryStream(MakeImage(200, 150, ImageFormat.Png)))))
                {
                    ImagingUtilities.SaveJpeg(path, image, 95);
                    long best = new FileInfo(path).Length;
                    // The same path is overwritten at quality 5, and the file must come out
                    // smaller than at 95.
                    ImagingUtilities.SaveJpeg(path, image, 5);
                    Assert.True(IsJpeg(File.ReadAllBytes(path)));
                    Assert.True(new FileInfo(path).Length < best);

                    // Qualities outside 0 to 100 throw before anything is written, and the message
                    // names the value given.
                    var error = Assert.Throws<ArgumentOutOfRangeException>(() => ImagingUtilities.SaveJpeg(new MemoryStream(), image, 101));
                    Assert.Contains("A value of 101 was specified", error.Message);
                    Assert.Throws<ArgumentOutOfRangeException>(() => ImagingUtilities.SaveJpeg(new MemoryStream(), image, -1));
                }
            }
            finally
            {
                File.Delete(path);
            }

            // The MIME lookup ignores case, and an unknown type gives null.
            Assert.Equal("image/jpeg", ImagingUtilities.GetEncoderInfo("IMAGE/JPEG").MimeType);
            Assert.Null(ImagingUtilities.GetEncoderInfo("image/none"));
        }

        [Fact]
        public void MissingEmptyOrBrokenImagesGiveNull()
        {
            Assert.Null(((byte[])null).ResizeImage(10, 10));
            // Four bytes that are not an image give null rather than a decode exception.
            Assert.Null(new byte[] { 1, 2, 3, 4 }.ResizeImage(10, 10));
            Assert.Null(ImagingUtilities.ResizeImage((Image)null, 10, 10));
            Assert.Null(((Image)null).ImageToJpegByteArray());
        }

        [Fact]
        public void BlobIsReadWholeInChunksAndANullColumnGivesNull()
        {
            // 5000 bytes of changing values, so a chunk read twice, skipped or cut short would
            // change the result.
            byte[] blob = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
            var table = new DataTable();
            table.Columns.Add("Photo", typeof(byte[]));
            table.Rows.Add(blob);
            table.Rows.Add(new byte[0]);
            table.Rows.Add(DBNull.Value);

            using (var reader = table.CreateDataReader())
            {
                reader.Read();
                Assert.Equal(blob, ImagingUtilities.GetByteArrayFromBlob(reader, 0));
                reader.Read();
                // A zero-length blob gives an empty array, while DBNull gives null from both the
                // array reader and the stream reader.
                Assert.Empty(ImagingUtilities.GetByteArrayFromBlob(reader, 0));
                reader.Read();
                Assert.Null(ImagingUtilities.GetByteArrayFromBlob(reader, 0));
                Assert.Null(ImagingUtilities.GetMemoryStreamFromBlob(reader, 0));
            }
        }
    }
}
