/*
 * Finds a face in an image file with an Emgu CV Haar cascade and works out a crop rectangle around
 * it with a chosen aspect ratio and margin, optionally saving the cropped image. COM callers pass
 * integer codes that are cast to the enums at the bottom. DetectFace loads the image, makes a
 * grayscale copy, optionally shrinks and equalizes it, writes the embedded cascade XML to a temp
 * file, loads and runs the detector, scales the first hit back to full size, then crops. The
 * resulting bounds are kept in a field that GetCropBounds reads, so GetCropBounds reports the most
 * recent DetectFace call.
 */
using System;
using System.Text;
using System.IO;
using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Dalladex.FaceDetect
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through IFaceDetect, under
    /// the fixed GUID.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None),
    ComVisible(true),
    Guid("12D1EB0F-3E39-4848-8EC8-6A9BC319B08F")]
    public class JFaceDetect : IFaceDetect
    {
        /// <summary>
        /// Zero works as a flag rather than a scale: with downsampling on, a factor of zero makes
        /// DetectFace choose the size from the image dimensions.
        /// </summary>
        private const double AutoSelectDownSample = 0.0; //determined by image size at runtime

        /// <summary>
        /// Reset to an empty rectangle at the start of every DetectFace, so any call that returns
        /// false leaves all four bounds at zero.
        /// </summary>
        private Rectangle _detectedFace;
        /// <summary>
        /// Holds the temp cascade path while that file exists and the empty string otherwise.
        /// </summary>
        private string _cascadeFileName;

        /// <summary>
        /// Removes a temp cascade file left behind when DetectFace returned early, for example
        /// after the HaarCascade constructor threw.
        /// </summary>
        ~JFaceDetect()
        {
            DeleteCascadeFile();
        }

        #region Active Methods

        /// <summary>
        /// Always returns true, even when no face was found, in which case every value is zero.
        /// </summary>
        public bool GetCropBounds(ref int left, ref int top, ref int width, ref int height)
        {
            left = Convert.ToInt32(_detectedFace.Left);
            top = Convert.ToInt32(_detectedFace.Top);
            width = Convert.ToInt32(_detectedFace.Width);
            height = Convert.ToInt32(_detectedFace.Height);
            return true;
        }

        /// <summary>
        /// Returns false if the source cannot be loaded, the cascade cannot be written or loaded,
        /// or no face is found. Out-of-range codes fall to the default cases: a 4:5 ratio, a scale
        /// of 1.0 and automatic downsampling.
        /// </summary>
        public bool DetectFace(
            string sourceFile,
            string destFile,
            int widthToHeight,
            int boxSize,
            int accuracy)
        {
            // gather input parameters
            double ratioX = 0, ratioY = 0;
            SetWidthToHeightRatio((TelnerenFaceDetectWidthToHeightRatio)widthToHeight, ref ratioX, ref ratioY);
            double boundingBoxScale = 0;
            SetCropBoxSize((TelnerenFaceDetectCropBoxSize)boxSize, ref boundingBoxScale);
            bool downsample = false;
            double downSampleFactor = 0;
            SetDownSampleOption((TelnerenFaceDetectAccuracy)accuracy, ref downsample, ref downSampleFactor);

            // clear output variables
            _detectedFace = new Rectangle();

            // attempt to load the specified image
            Image<Bgr, Byte> inputImage;
            try
            {
                inputImage = new Image<Bgr, byte>(sourceFile);
            }
            catch
            {
                return false;
            }

            // convert to greyscale and pre-process with histogram normalization
            Image<Gray, Byte> improvedGrayscale = inputImage.Convert<Gray, Byte>();

            // down-sample for faster
            if (downsample == true)
            {
                // The automatic mode shrinks only images whose longer side exceeds 500, fitting
                // them within 300x300 with the aspect ratio kept; smaller images are searched at
                // full size.
                if (downSampleFactor == AutoSelectDownSample)
                {
                    // if large image then shrink it to fit 300x300
                    if (Math.Max(improvedGrayscale.Width, improvedGrayscale.Height) > 500)
                    {
                        // The using block disposes the full-size grayscale image once the resized
                        // copy has replaced the variable.
                        using (Image<Gray, Byte> fullImage = improvedGrayscale) improvedGrayscale = fullImage.Resize(300, 300, Emgu.CV.CvEnum.INTER.CV_INTER_CUBIC, true);
                    }
                }
                else
                {
                    // A fixed factor scales both sides, e.g. 0.25 turns 1000x800 into 250x200.
                    using (Image<Gray, Byte> fullImage = improvedGrayscale) improvedGrayscale = fullImage.Resize(downSampleFactor, Emgu.CV.CvEnum.INTER.CV_INTER_CUBIC);
                }
            }

            // Equalization runs after resizing, so it works on exactly the pixels the detector
            // sees.
            improvedGrayscale._EqualizeHist();

            // first create the cascade file
            if (!CreateCascadeFile())
            {
                improvedGrayscale.Dispose();
                inputImage.Dispose();
                return false;
            }

            // attempt to locate the cascade
            HaarCascade faceDetect;
            // Any failure here returns false without deleting the temp file; the next
            // CreateCascadeFile or the finalizer removes it.
            try
            {
                faceDetect = new HaarCascade(_cascadeFileName);
            }
            catch
            {
                improvedGrayscale.Dispose();
                inputImage.Dispose();
                return false;
            }

            // we no longer need the temp cascade file
            DeleteCascadeFile();

            // attempt to locate face in image
            var resultAvgCompArray = faceDetect.Detect(
                improvedGrayscale,
                1.1,
                5,
                Emgu.CV.CvEnum.HAAR_DETECTION_TYPE.DO_CANNY_PRUNING,
                new Size(20, 20));
            // The cascade is disposed as soon as detection ends, because it is reloaded from a
            // fresh temp file on every call.
            faceDetect.Dispose();

            // was a face detected?
            // if not then bail with error
            if (resultAvgCompArray.Length == 0)
            {
                improvedGrayscale.Dispose();
                inputImage.Dispose();
                return false;
            }

            // take the first detected face
            Emgu.CV.Structure.MCvAvgComp detectedFaceBounds = resultAvgCompArray[0];

            // if the image was down sampled correct the coordinates due to the resize factor
            if (downsample == true)
            {
                // Only the width ratio is used, which holds for both axes because every resize
                // keeps the aspect ratio. With 1000 wide input and 250 wide grayscale the ratio is
                // 4.0, so a hit at x=30 with width 40 becomes x=120 with width 160. In auto mode
                // without a resize the ratio is 1.
                double downSampleRatio = (double)inputImage.Width / improvedGrayscale.Width;
                detectedFaceBounds.rect.X = Math.Max((Int32)(detectedFaceBounds.rect.X * downSampleRatio), 0);
                detectedFaceBounds.rect.Y = Math.Max((Int32)(detectedFaceBounds.rect.Y * downSampleRatio), 0);
                detectedFaceBounds.rect.Width = Math.Min((Int32)(detectedFaceBounds.rect.Width * downSampleRatio), inputImage.Width);
                detectedFaceBounds.rect.Height = Math.Min((Int32)(detectedFaceBounds.rect.Height * downSampleRatio), inputImage.Height);
            }

            // crop to selected aspect ratio, center in face box and set as region of interest
            inputImage.ROI = CropToFace(detectedFaceBounds, ratioX, ratioY, 0.0, 0.0, boundingBoxScale);

            // save the cropped output
            if (destFile != null)
            {
                // The image's ROI is the crop set just above, so the saved file holds the cropped
                // area.
                inputImage.Save(destFile);
            }

            // store our detected face bounds
            _detectedFace = new Rectangle(
                inputImage.ROI.Left,
                inputImage.ROI.Top,
                inputImage.ROI.Width,
                inputImage.ROI.Height);
            // The bounds are read back from the ROI rather than taken from CropToFace, so they
            // match what the image accepted as its region.
            improvedGrayscale.Dispose();
            inputImage.Dispose();

            return true;
        }

        #endregion // Active Methods

        #region Helper Methods

        /// <summary>
        /// Deletes any previous temp file, then copies the embedded cascade XML into a new temp
        /// file. Any exception, such as a missing resource producing a null stream for the
        /// StreamReader, turns into false.
        /// </summary>
        private bool CreateCascadeFile()
        {
            try
            {
                // clean up stale files by deleting it
                DeleteCascadeFile();

                // create the cascade file
                _cascadeFileName = Path.GetTempFileName();
                // GetTempFileName has already created an empty file, so OpenOrCreate opens that
                // file.
                FileStream file = new FileStream(_cascadeFileName, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter writeInCascade = new StreamWriter(file);

                // get our executable main stream
                Assembly executableAssembly = Assembly.GetExecutingAssembly();
                if (executableAssembly == null)
                {
                    return false;
                }

                // jump to our resource location
                Stream cascadeResourceStream = executableAssembly.GetManifestResourceStream("Dalladex.FaceDetect.haarcascade_frontalface_alt_tree.xml");
                StreamReader resourceLocator = new StreamReader(cascadeResourceStream);

                // write out the face detection cascade file
                writeInCascade.Write(resourceLocator.ReadToEnd());
                writeInCascade.Close();
                file.Close();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Errors during deletion are swallowed and the name is cleared regardless, so a file that
        /// cannot be deleted is not tried again.
        /// </summary>
        private void DeleteCascadeFile()
        {
            try
            {
                if (!string.IsNullOrEmpty(_cascadeFileName))
                {
                    File.Delete(_cascadeFileName);
                }
            }
            catch (Exception) { }
            _cascadeFileName = string.Empty;
        }

        /// <summary>
        /// Height grows by (1 + scale) and width follows from the ratio, then the box is centred on
        /// the face. For a 100x100 face at (200,150) with scale 1.0 and 3:4: height 200, width
        /// (int)(200*0.75)=150, X=200-(150-100)/2=175, Y=150-(200-100)/2=100.
        /// </summary>
        private static Rectangle CropToFace(
            MCvAvgComp faceBox,
            double ratioX,
            double ratioY,
            double offsetX,
            double offsetY,
            double scale)
        {
            // default our return value
            Rectangle modifiedCrop = new Rectangle();

            // first calculate the requested width to height ratio
            double faceWtoH = ratioX / ratioY;

            // take the detected height and scale it appropriately
            modifiedCrop.Height = (int)Math.Floor(faceBox.rect.Height * (1.0 + scale));

            // calculate width using the widthtoheight ratio
            modifiedCrop.Width = (int)(modifiedCrop.Height * faceWtoH);

            // center the cropped area on the face creating the detected face
            modifiedCrop.X = faceBox.rect.X - (modifiedCrop.Width - faceBox.rect.Width) / 2;
            modifiedCrop.Y = faceBox.rect.Y - (modifiedCrop.Height - faceBox.rect.Height) / 2;

            // called for the nudge option
            modifiedCrop.X = (int)Math.Floor(modifiedCrop.X * (1.0 + offsetX));
            // DetectFace passes zero offsets, so these two lines leave X and Y unchanged.
            modifiedCrop.Y = (int)Math.Floor(modifiedCrop.Y * (1.0 + offsetY));

            // dont allow bogus boxes
            if ((modifiedCrop.X + modifiedCrop.Width) < 0)
            {
                modifiedCrop.X = 0;
                modifiedCrop.Width = 0;
            }

            if ((modifiedCrop.Y + modifiedCrop.Height) < 0)
            {
                modifiedCrop.Y = 0;
                modifiedCrop.Height = 0;
            }
            return modifiedCrop;
        }

        /// <summary>
        /// Any code not matched, including the 4x5 value, gives 4:5.
        /// </summary>
        private static void SetWidthToHeightRatio(TelnerenFaceDetectWidthToHeightRatio ratio, ref double ratioX, ref double ratioY)
        {
            switch (ratio)
            {
                case TelnerenFaceDetectWidthToHeightRatio.TelnerenFdWthr1X1:
                    ratioX = 1;
                    ratioY = 1;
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
        /// The detected height is multiplied by 1 + scale: small gives 1.75x, large 3x and medium
        /// or any other code 2x.
        /// </summary>
        private static void SetCropBoxSize(TelnerenFaceDetectCropBoxSize boxSize, ref double scale)
        {
            switch (boxSize)
            {
                case TelnerenFaceDetectCropBoxSize.TelnerenFdCbsSizeSmall:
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
        /// Low and medium accuracy use fixed factors of 0.25 and 0.5, high skips downsampling, and
        /// auto or an unknown code uses the size-based flag.
        /// </summary>
        private static void SetDownSampleOption(TelnerenFaceDetectAccuracy accuracy, ref bool downSample, ref double downSampleFactor)
        {
            switch (accuracy)
            {
                case TelnerenFaceDetectAccuracy.TelnerenFdAccLow:
                    downSample = true;
                    downSampleFactor = 0.25;
                    break;

                case TelnerenFaceDetectAccuracy.TelnerenFdAccMedium:
                    downSample = true;
                    downSampleFactor = 0.5;
                    break;

                case TelnerenFaceDetectAccuracy.TelnerenFdAccHigh:
                    downSample = false;
                    break;

                default:
                    downSample = true;
                    downSampleFactor = AutoSelectDownSample;
                    break;
            }
        }

        #endregion // Helper Methods
    }

    /// <summary>
    /// A dual interface lets COM clients call it either through the vtable or by late binding.
    /// </summary>
    [ComVisible(true),
    Guid("36E8331D-8530-447d-855C-6AD283FE9634"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFaceDetect
    {
        bool DetectFace(string sourceFile, string destFile, int widthToHeight, int boxSize, int accuracy);
        bool GetCropBounds(ref int left, ref int top, ref int width, ref int height);
    };

    /// <summary>
    /// Values start at 0 in declaration order, matching the integer codes that DetectFace casts.
    /// </summary>
    enum TelnerenFaceDetectWidthToHeightRatio
    {
        TelnerenFdWthr1X1 = 0,   // 1 to 1 ratio width divided by height
        TelnerenFdWthr2X3,       // 2 to 3 ratio
        TelnerenFdWthr3X4,       // 3 to 4 ratio
        TelnerenFdWthr4X5        // 4 to 5 ratio
    };

    enum TelnerenFaceDetectCropBoxSize
    {
        TelnerenFdCbsSizeSmall = 0,
        TelnerenFdCbsSizeMedium,
        TelnerenFdCbsSizeLarge
    };

    enum TelnerenFaceDetectAccuracy
    {
        TelnerenFdAccAuto = 0,
        TelnerenFdAccLow,
        TelnerenFdAccMedium,
        TelnerenFdAccHigh
    };
}
