using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Dalladex.FaceDetect
{
    #region Constants
    internal enum TelnerenFaceDetectCropBoxSize
    {
        TelnerenFdCbsSizeSmall,
        TelnerenFdCbsSizeMedium,
        TelnerenFdCbsSizeLarge
    };

    internal enum TelnerenFaceDetectWidthToHeightRatio
    {
        TelnerenFdWthr1X1,
        TelnerenFdWthr2X3,
        TelnerenFdWthr3X4,
        TelnerenFdWthr4X5
    };

    internal enum TelnerenFaceDetectAccuracy
    {
        TelnerenFdAccAuto,
        TelnerenFdAccLow,        // downscaling with scale factor of 0.25
        TelnerenFdAccMedium,     // downscaling with scale factor of 0.5
        TelnerenFdAccHigh        // no scaling at all
    };
    #endregion

    /// <summary>
    /// Interface definition of IFaceDetect
    /// </summary>
    [Guid("36E8331D-8530-447d-855C-6AD283FE9634"), ComVisible(true)]
    public interface IFaceDetect
    {
        /// <summary>
        /// Face detect COM Interface public methods
        /// </summary>
        bool DetectFace(string sourceFile, string destFile, int widthToHeight, int boxSize, int accuracy);
        bool GetCropBounds(ref int left, ref int top, ref int width, ref int height);
    }

    /// <summary>
    /// JFaceDetect implementation
    /// </summary>
    [Guid("12D1EB0F-3E39-4848-8EC8-6A9BC319B08F"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class JFaceDetect : IFaceDetect
    {
        // Constants
        private const double AutoSelectDownSample = 0.0;
        /// <summary>
        /// Auto mode shrinks images whose longer side exceeds this many pixels.
        /// </summary>
        private const int MaxSize = 500;
        /// <summary>
        /// Auto mode shrinks images to fit within this size on each side.
        /// </summary>
        private const int DownSampleSize = 300;
        private const string CascadeFileResource = "Dalladex.FaceDetect.haarcascade_frontalface_alt_tree.xml";

        // The detection box of the face
        private Rectangle _detectedFace = new Rectangle();

        // File name of cascade file resource
        private string _cascadeFileName = string.Empty;

        /// <summary>
        /// Destructor
        /// </summary>
        ~JFaceDetect()
        {
            // This clears a temp cascade file left behind when DetectFace returned before its own
            // delete.
            DeleteCascadeFile();
        }

        /// <summary>
        /// Gets crop bounds determined by face detect
        /// </summary>
        /// <param name="left"> upper-left corner of face </param>
        /// <param name="top"> upper-left corner of face </param>
        /// <param name="width"> width of image to crop </param>
        /// <param name="height"> height of image to crop </param>
        /// <returns> Success of image detect </returns>
        /// <remarks> Valid only after successful execution of DetectFace API </remarks> 
        public bool GetCropBounds(ref int left, ref int top, ref int width, ref int height)
        {
            // These values are the last ROI from DetectFace. DetectFace resets them to an empty
            // rectangle at the start, so after a failed detection this returns zeros and still
            // reports true.
            left = Convert.ToInt32(_detectedFace.Left);
            top = Convert.ToInt32(_detectedFace.Top);
            width = Convert.ToInt32(_detectedFace.Width);
            height = Convert.ToInt32(_detectedFace.Height);
            return true;
        }

        /// <summary>
        /// Executes face detection on source image, creates destination image selection rectangle
        /// </summary>
        /// <param name="sourceFile"> path to source image </param>
        /// <param name="destFile"> path to output image; may be null </param>
        /// <param name="widthToHeight"> ratio for crop rectangle </param>
        /// <param name="boxSize"> crop rectangle size </param>
        /// <param name="accuracy"> relative importance of accuracy versus performance </param>
        /// <returns> success of face detect. Crop rectangle is determined by subsequent call to GetCropBounds </returns>
        public bool DetectFace(string sourceFile, string destFile, 
                                int widthToHeight, int boxSize, int accuracy)
        {

            // Convert options from public enums
            double ratioX = 0;
            double ratioY = 0;
            double scale = 0;
            double downSampleFactor = 0.0;
            bool downSample = false;
            // Integer COM arguments are cast straight to the enums. Unknown values fall to each
            // switch's default: 4:5, medium box, auto accuracy.
            SetWidthToHeightRatio((TelnerenFaceDetectWidthToHeightRatio)widthToHeight, ref ratioX, ref ratioY);
            SetCropBoxSize((TelnerenFaceDetectCropBoxSize)boxSize, ref scale);
            SetDownSampleOption((TelnerenFaceDetectAccuracy)accuracy, ref downSample, ref downSampleFactor);

            // Initialize detection box to 0
            _detectedFace = new Rectangle();

            // Load source image
            Image<Bgr, Byte> sourceImage;
            try
            {
                // An unreadable or missing source file ends the call with false and no crop
                // bounds.
                sourceImage = new Image<Bgr, byte>(sourceFile);
            }
            catch
            {
                return false;
            }

            // Convert to grayscale
            Image<Gray, Byte> grayImage = sourceImage.Convert<Gray, Byte>();

            // Scale down if requested
            if (downSample)
            {
                if (downSampleFactor == AutoSelectDownSample)
                {
                    if (Math.Max(grayImage.Width, grayImage.Height) > MaxSize)
                    {
                        // Auto mode only shrinks images whose longer side exceeds MaxSize. With
                        // preserve-scale on, the image fits inside DownSampleSize on both sides,
                        // e.g. 1000x800 becomes 300x240. Smaller images keep full resolution.
                        using (Image<Gray, Byte> fullImage = grayImage) grayImage = fullImage.Resize(DownSampleSize, DownSampleSize, INTER.CV_INTER_CUBIC, true);
                    }
                }
                else
                {
                    using (Image<Gray, Byte> fullImage = grayImage) grayImage = fullImage.Resize(downSampleFactor, INTER.CV_INTER_CUBIC);
                }
            }

            // Apply stretching to increment odds of detection
            grayImage._EqualizeHist();

            // Load the TreeCascade from its compiled xml resource and get the detections in the gray image
            if (!CreateCascadeFile())
            {
                grayImage.Dispose();
                sourceImage.Dispose();
                return false;
            }

            HaarCascade cascade;
            try
            {
                cascade = new HaarCascade(_cascadeFileName);
            }
            catch
            {
                grayImage.Dispose();
                sourceImage.Dispose();
                return false;
            }
            // HaarCascade has read the temp file by this point, so the file is removed before
            // detection. The finalizer covers the earlier returns that leave it behind.
            DeleteCascadeFile();

            // Each search window grows by 10% per step, needs 5 overlapping hits, and starts at
            // 20x20 pixels. Canny pruning skips flat regions for speed. Index 0 is the result set
            // for the single gray channel.
            MCvAvgComp[][] facesDetected = grayImage.DetectHaarCascade(
                cascade,
                1.1,
                5,
                HAAR_DETECTION_TYPE.DO_CANNY_PRUNING,
                new Size(20, 20)
                );
            cascade.Dispose();

            // Check results
            if (facesDetected[0].Length == 0)
            {
                grayImage.Dispose();
                sourceImage.Dispose();
                return false;
            }

            // Use first entry in results
            MCvAvgComp faceArea = facesDetected[0][0];

            // Upscale to original proportions
            if (downSample)
            {
                // The face box was found on the shrunken gray copy, so it is scaled back by the
                // width ratio. Both resize paths keep the aspect ratio, so one factor serves both
                // axes. Example: a 1000x800 source auto-shrunk to 300x240 gives upScale 1000/300 ≈
                // 3.33, and a box at X=90 maps back to X=300.
                double upScale = (double)sourceImage.Width/grayImage.Width;
                faceArea.rect.X = (int)Math.Max((faceArea.rect.X * upScale), 0);
                faceArea.rect.Y = (int)Math.Max((faceArea.rect.Y  * upScale), 0);
                faceArea.rect.Width = (int)Math.Min((faceArea.rect.Width  * upScale), sourceImage.Width);
                faceArea.rect.Height = (int)Math.Min((faceArea.rect.Height * upScale), sourceImage.Height);
            }

            // The box is computed in source-image pixels, which is why the upscale must run before
            // this line.
            sourceImage.ROI = CropToFace(faceArea, ratioX, ratioY, 0.0, 0.0, scale);

            // Saving writes only the ROI region of the source image. A null path skips saving, but
            // the bounds are still recorded.
            if (destFile != null)
                sourceImage.Save(destFile);

            // Save the detection box
            _detectedFace = new Rectangle(sourceImage.ROI.Left, sourceImage.ROI.Top, 
                                          sourceImage.ROI.Width, sourceImage.ROI.Height);
            grayImage.Dispose();
            sourceImage.Dispose();
            return true;
        }

        /// <summary>
        /// Creates temp cascade file from resources
        /// </summary>
        /// <returns> success of temp file creation </returns>
        private bool CreateCascadeFile()
        {
            try
            {
                // Any earlier temp file is removed first, so each call holds at most one cascade
                // file on disk.
                DeleteCascadeFile();
                _cascadeFileName = Path.GetTempFileName();
                FileStream fs = new FileStream(_cascadeFileName, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                Assembly resourceAssembly = Assembly.GetExecutingAssembly();
                if (resourceAssembly == null)
                {
                    return false;
                }
                // The cascade XML is embedded in the assembly under CascadeFileResource, and this
                // code loads the cascade from a file path. Renaming the resource or its namespace
                // makes this call fail, and DetectFace then returns false.
                StreamReader resource = new StreamReader(resourceAssembly.GetManifestResourceStream(CascadeFileResource));
                sw.Write(resource.ReadToEnd());
                sw.Close();
                fs.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes temp cascade file
        /// </summary>
        private void DeleteCascadeFile()
        {
            try
            {
                // Failed deletes are ignored, and the name is cleared anyway, so a locked file is
                // not retried.
                if (!string.IsNullOrEmpty(_cascadeFileName)) File.Delete(_cascadeFileName);
            }
            catch (Exception)
            {}
            _cascadeFileName = string.Empty;
        }

        /// <summary>
        /// Sizes crop box for maximum crop area with specified aspect ratio using FaceBox.
        /// </summary>
        /// <param name="faceBox"> detected face </param>
        /// <param name="ratioX"> crop width ratio </param>
        /// <param name="ratioY"> crop height ratio </param>
        /// <param name="offsetX"> offset of crop box relative to face box, horizontal, in percent [-1.0 < offsetX < 1.0) </param>
        /// <param name="offsetY"> offset of crop box relative to face box, vertical, in percent [-1.0 < offsetY < 1.0) </param>
        /// <param name="scale"> Crop box scale relative to max box </param>
        /// <returns> crop box </returns>
        private static Rectangle CropToFace(MCvAvgComp faceBox, double ratioX, double ratioY, double offsetX, double offsetY, double scale)
        {
            // Find largest box with ratio specified, containing face box
            Rectangle cropBox = new Rectangle();
            double ratio = ratioX/ratioY;

            // set height to floor of face height * (1 + scale), width from ratio
            cropBox.Height = (int)Math.Floor(faceBox.rect.Height*(1 + scale));
            // The width comes from the height and the ratio, truncated toward zero. Example: face
            // height 100 with scale 1.0 gives height 200; at 2:3 the width is (int)133.33 = 133.
            cropBox.Width = (int)(cropBox.Height*ratio);

            // Set box origin by subtracting width dimensions from origin, dividing the difference by two
            cropBox.X = faceBox.rect.X - (cropBox.Width - faceBox.rect.Width)/2;
            cropBox.Y = faceBox.rect.Y - (cropBox.Height - faceBox.rect.Height)/2;

            // apply offset
            cropBox.X = (int)Math.Floor(cropBox.X* (1 + offsetX));
            cropBox.Y = (int)Math.Floor(cropBox.Y * (1 + offsetY));

            // Clip to avoid selecting outside of image
            if (cropBox.X + cropBox.Width < 0)
            {
                cropBox.X = 0;
                cropBox.Width = 0;
            }

            if (cropBox.Y + cropBox.Height < 0)
            {
                cropBox.Y = 0;
                cropBox.Height = 0;
            }

            return cropBox;
        }

        /// <summary>
        /// Converts public enum to internal representation
        /// </summary>
        /// <param name="ratio"> public enum value </param>
        /// <param name="ratioX"> internal ratio X value </param>
        /// <param name="ratioY"> internal ratio Y value</param>
        private static void SetWidthToHeightRatio(TelnerenFaceDetectWidthToHeightRatio ratio, 
            ref double ratioX, ref double ratioY)
        {
            switch (ratio)
            {
                case TelnerenFaceDetectWidthToHeightRatio.TelnerenFdWthr1X1:
                    ratioX = 1.0;
                    ratioY = 1.0;
                    break;
                case TelnerenFaceDetectWidthToHeightRatio.TelnerenFdWthr2X3:
                    ratioX = 2;
                    ratioY = 3;
                    break;
                case TelnerenFaceDetectWidthToHeightRatio.TelnerenFdWthr3X4:
                    ratioX = 3;
                    ratioY = 4;
                    break;
                default:
                    ratioX = 4;
                    ratioY = 5;
                    break;
            }
        }

        /// <summary>
        /// Converts public enum to internal representation
        /// </summary>
        /// <param name="boxSize"> public enum value </param>
        /// <param name="scale"> internal scale value </param>
        private static void SetCropBoxSize(TelnerenFaceDetectCropBoxSize boxSize, ref double scale)
        {
            switch (boxSize)
            {
                case TelnerenFaceDetectCropBoxSize.TelnerenFdCbsSizeSmall:
                    // The scale sets how much larger the crop box height is than the face height:
                    // 0.75 gives 1.75x, 1.0 gives 2x, 2.0 gives 3x.
                    scale = 0.75;
                    break;
                case TelnerenFaceDetectCropBoxSize.TelnerenFdCbsSizeLarge:
                    scale = 2.0;
                    break;
                default:
                    scale = 1.0;
                    break;
            }
        }

        /// <summary>
        /// Converts public enum to internal representation
        /// </summary>
        /// <param name="accuracy"> public enum value </param>
        /// <param name="downSample"> internal accuracy value </param>
        /// <param name="downSampleFactor"> internal accuracy value </param>
        private static void SetDownSampleOption(TelnerenFaceDetectAccuracy accuracy,
            ref bool downSample, ref double downSampleFactor)
        {
            switch (accuracy)
            {
                case TelnerenFaceDetectAccuracy.TelnerenFdAccLow:
                    downSample = true;
                    downSampleFactor = 0.25;
                    return;
                case TelnerenFaceDetectAccuracy.TelnerenFdAccMedium:
                    downSample = true;
                    downSampleFactor = 0.5;
                    return;
                case TelnerenFaceDetectAccuracy.TelnerenFdAccHigh:
                    // The factor is not set here. DetectFace ignores it when downSample is false.
                    downSample = false;
                    return;
                default:
                    // A factor of zero (AutoSelectDownSample) tells DetectFace to choose the size
                    // from MaxSize and DownSampleSize instead of using a fixed factor.
                    downSample = true;
                    downSampleFactor = AutoSelectDownSample;
                    return;
            }
        }
    }
}
