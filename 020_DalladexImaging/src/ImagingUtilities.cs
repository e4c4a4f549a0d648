using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using SyneRa.Exceptions;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging
{
    /// <summary>
    /// Contains various imaging utility methods.
    /// </summary>
    public static class ImagingUtilities
    {
        #region **********************************************************  Shared Properties  **********************************************************

        /// <summary>
        /// The codec cache is keyed by lower-cased MIME type, so lookups are case-insensitive as
        /// long as the caller lower-cases too.
        /// </summary>
        private static Dictionary<string, ImageCodecInfo> _encoders;

        /// <summary>
        /// Gets a collection of all of the image encoders.
        /// </summary>
        public static Dictionary<string, ImageCodecInfo> Encoders
        {
            get
            {
                if (_encoders == null)
                {
                    _encoders = new Dictionary<string, ImageCodecInfo>();
                }
                // The cache is filled only while it is empty. Once loaded it is reused and never
                // refreshed. With no locking, concurrent first calls can both run Add, and a
                // duplicate key then throws.
                if (_encoders.Count == 0)
                {
                    foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                    {
                        _encoders.Add(ici.MimeType.ToLower(), ici);
                    }
                }

                return _encoders;
            }
        }

        #endregion // Shared Properties

        #region **********************************************************  Shared Methods  **********************************************************

        /// <summary>
        /// Gets the byte array from the data record.
        /// </summary>
        /// <param name="dataReader">The data record.</param>
        /// <param name="ordinalPosition">The ordinal position of the image blob</param>
        /// <returns></returns>
        public static byte[] GetByteArrayFromBlob(DbDataReader dataReader, int ordinalPosition)
        {
            try
            {
                using (MemoryStream ms = GetMemoryStreamFromBlob(dataReader, ordinalPosition))
                {
                    // ToArray copies the whole buffer no matter where the stream position is, so
                    // the stream left at its end is fine here. A DBNull column yields null rather
                    // than an empty array.
                    return ms != null ? ms.ToArray() : null;
                }
            }
            catch (Exception ex)
            {
                // HandleException decides between rethrowing and swallowing. When it swallows, the
                // caller gets null the same way it does for DBNull.
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the memory stream from blob.
        /// </summary>
        /// <param name="dataReader">The data record.</param>
        /// <param name="ordinalPosition">The ordinal position of the image blob</param>
        /// <returns></returns>
        public static MemoryStream GetMemoryStreamFromBlob(DbDataReader dataReader, int ordinalPosition)
        {
            // The column is read in pieces of up to 2048 bytes. The offset moves by the number of
            // bytes actually returned, and the loop stops when GetBytes returns 0.
            byte[] chunk = new byte[2048];
            long offset = 0;

            try
            {
                // DBNull gives null. An empty non-null blob gives an empty stream.
                if (dataReader.IsDBNull(ordinalPosition))
                {
                    return null;
                }

                MemoryStream ms = new MemoryStream();
                long count;

                while ((count = dataReader.GetBytes(ordinalPosition, offset, chunk, 0, chunk.Length)) > 0)
                {
                    // Copies only the bytes filled on this pass, so a short final read adds no
                    // stale bytes from the previous one.
                    byte[] actual = new byte[count];
                    Buffer.BlockCopy(chunk, 0, actual, 0, (int)count);
                    ms.Write(actual, 0, actual.Length);
                    offset += count;
                }
                // The stream comes back positioned at its end. Callers that read from it must
                // first set Position to 0. The caller owns the stream and disposes it.
                return ms;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Resize an image.
        /// </summary>
        /// <param name="imageBytes">The bytes from the image to resize.</param>
        /// <param name="newHeight">The new image's height.</param>
        /// <param name="newWidth">The new image's width.</param>
        /// <returns></returns>
        public static byte[] ResizeImage(this byte[] imageBytes, int newHeight, int newWidth)
        {
            if (imageBytes == null)
            {
                return null;
            }

            // Decodes, scales, then re-encodes. The result is always JPEG, whatever the input
            // format was.
            using (Image sourceImage = GetImageFromBlob(imageBytes))
            using (Image resizedImage = ResizeImage(sourceImage, newHeight, newWidth))
            {
                return ImageToJpegByteArray(resizedImage);
            }
        }
        
        /// <summary>
        /// Resize an image.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <param name="newHeight">The new image's height.</param>
        /// <param name="newWidth">The new image's width.</param>
        /// <returns></returns>
        public static Image ResizeImage(Image sourceImage, int newHeight, int newWidth)
        {
            if (sourceImage == null)
            {
                return null;
            }

            try
            {
                // set up current ratios
                int nSourceOriginalWidth = sourceImage.Width;
                int nSourceOriginalHeight = sourceImage.Height;
                // set up new resized ratios
                float nPercentWidth = (float)newWidth / (float)nSourceOriginalWidth;
                float nPercentHeight = (float)newHeight / (float)nSourceOriginalHeight;
                // The smaller of the two ratios is used so that the result fits inside the box
                // while keeping its aspect ratio. Example: an 800x600 source into a 200x200 box
                // gives ratios 0.25 and 0.333. Using 0.25 yields 200x150.
                float nPercent = nPercentWidth > nPercentHeight ? nPercentHeight : nPercentWidth;
                // The cast truncates, so a very thin source can come out with a zero dimension.
                // The Bitmap constructor then throws, and the catch block handles it.
                int nNewWidth = (int)(nSourceOriginalWidth * nPercent);
                int nNewHeight = (int)(nSourceOriginalHeight * nPercent);
                // Ensure that the image is never stretched greater than original height and width
                nNewWidth = nNewWidth > newWidth ? newWidth : nNewWidth;
                // The result is clamped to the box in case float rounding went one pixel over.
                // When the box is larger than the source, the ratio goes above 1 and the image is
                // enlarged.
                nNewHeight = nNewHeight > newHeight ? newHeight : nNewHeight;

                Bitmap newImage = new Bitmap(nNewWidth, nNewHeight);
                using (Graphics gDest = Graphics.FromImage(newImage))
                {
                    // The source DPI is copied so the scaled image keeps the same reported
                    // resolution.
                    newImage.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);
                    gDest.CompositingQuality = CompositingQuality.HighQuality;
                    gDest.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gDest.SmoothingMode = SmoothingMode.HighQuality;
                    gDest.DrawImage(sourceImage, 0, 0, nNewWidth, nNewHeight);
                }

                // The caller owns the new Bitmap and must dispose it. The source image is not
                // disposed here.
                return newImage;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Convert an image to a byte stream.
        /// </summary>
        /// <param name="image">System.Image</param>
        /// <returns>byte array</returns>
        public static byte[] ImageToJpegByteArray(this Image image)
        {
            byte[] vals = null;

            try
            {
                if (image != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Uses the default JPEG encoder settings. SaveJpeg is the way to pick a
                        // quality.
                        image.Save(ms, ImageFormat.Jpeg);
                        ms.Position = 0;
                        vals = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }

            return vals;
        }

        /// <summary>
        /// Given a string of image bytes return a System.Image.
        /// </summary>
        /// <param name="imageBytes">An image's bytes</param>
        /// <returns>System.Image</returns>
        private static Image GetImageFromBlob(byte[] imageBytes)
        {
            if (imageBytes == null)
            {
                return null;
            }

            try
            {
                // the stream must stay open for the lifetime of the image
                MemoryStream ms = new MemoryStream();
                ms.Write(imageBytes, 0, imageBytes.Length);
                ms.Position = 0;
                return Image.FromStream(ms);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Saves the jpeg quality.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="image">The image.</param>
        /// <param name="quality">The quality.</param>
        public static void SaveJpeg(string path, Image image, int quality)
        {
            // FileMode.Create overwrites any existing file at the path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                SaveJpeg(fs, image, quality);
            }
        }

        /// <summary>
        /// Saves the jpeg quality.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="image">The image.</param>
        /// <param name="quality">The quality.</param>
        public static void SaveJpeg(Stream stream, Image image, int quality)
        {
            // Valid quality runs from 0 to 100 inclusive, with 100 the best. The check happens
            // before any encoder work.
            if (quality < 0 || quality > 100)
            {
                throw new ArgumentOutOfRangeException(
                    Localization.JpgQualityValueError
                        .Translate(quality.ToString(CultureInfo.InvariantCulture))
                    );
            }

            // The cast to long is needed so the EncoderParameter constructor stores the quality as
            // the 64-bit value the JPEG encoder expects.
            EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            ImageCodecInfo jpegCodec = GetEncoderInfo("image/jpeg");
            EncoderParameters encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;
            image.Save(stream, jpegCodec, encoderParams);
        }

        /// <summary>
        /// Gets the encoder info.
        /// </summary>
        /// <param name="mimeType">Type of the mime.</param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Lower-cases the key to match the cache. An unknown MIME type gives null rather than
            // throwing.
            string lookupKey = mimeType.ToLower();
            ImageCodecInfo foundCodec = null;

            if (Encoders.ContainsKey(lookupKey))
            {
                foundCodec = Encoders[lookupKey];
            }

            return foundCodec;
        }
        #endregion // Shared Methods
    }
}
