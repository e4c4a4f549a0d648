// Stands in for Emgu CV 2.x's Emgu.CV.Image<TColor, TDepth> (Emgu.CV.dll), over an OpenCvSharp Mat; byte depth only.
using System;
using System.Drawing;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using OpenCvSharp;

namespace Emgu.CV
{
    /// <summary>An image of colour type TColor (Bgr or Gray) with a region of interest that Save and the detectors use.</summary>
    public class Image<TColor, TDepth> : IDisposable where TColor : struct
    {
        private static readonly int Channels = typeof(TColor) == typeof(Gray) ? 1 : 3;
        private readonly Mat _mat;
        private Rectangle _roi = Rectangle.Empty;

        /// <summary>Loads the image file; throws when it cannot be read.</summary>
        public Image(string fileName)
        {
            _mat = Cv2.ImRead(fileName, Channels == 1 ? ImreadModes.Grayscale : ImreadModes.Color);
            if (_mat.Empty())
            {
                throw new ArgumentException("Unable to load image from file " + fileName);
            }
        }

        private Image(Mat mat)
        {
            _mat = mat;
        }

        public int Width
        {
            get { return ROI.Width; }
        }

        public int Height
        {
            get { return ROI.Height; }
        }

        /// <summary>The region of interest, the whole image when none is set. A new one is clipped to the image; Rectangle.Empty clears it.</summary>
        public Rectangle ROI
        {
            get { return _roi.IsEmpty ? new Rectangle(0, 0, _mat.Width, _mat.Height) : _roi; }
            set { _roi = value.IsEmpty ? Rectangle.Empty : Rectangle.Intersect(value, new Rectangle(0, 0, _mat.Width, _mat.Height)); }
        }

        /// <summary>Copy of the region of interest in another colour type.</summary>
        public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth>() where TOtherColor : struct
        {
            int channels = typeof(TOtherColor) == typeof(Gray) ? 1 : 3;
            var result = new Mat();
            using (Mat view = View())
            {
                if (channels == Channels)
                {
                    view.CopyTo(result);
                }
                else
                {
                    Cv2.CvtColor(view, result, channels == 1 ? ColorConversionCodes.BGR2GRAY : ColorConversionCodes.GRAY2BGR);
                }
            }
            return new Image<TOtherColor, TOtherDepth>(result);
        }

        /// <summary>Resized copy; with preserveScale the image keeps its aspect ratio and fits inside width x height.</summary>
        public Image<TColor, TDepth> Resize(int width, int height, INTER interpolationType, bool preserveScale)
        {
            if (preserveScale)
            {
                return Resize(Math.Min((double)width / Width, (double)height / Height), interpolationType);
            }
            var result = new Mat();
            using (Mat view = View())
            {
                Cv2.Resize(view, result, new OpenCvSharp.Size(width, height), 0, 0, (InterpolationFlags)interpolationType);
            }
            return new Image<TColor, TDepth>(result);
        }

        /// <summary>Copy resized by the scale factor on both sides.</summary>
        public Image<TColor, TDepth> Resize(double scale, INTER interpolationType)
        {
            return Resize((int)(Width * scale), (int)(Height * scale), interpolationType, false);
        }

        /// <summary>Equalises the histogram of the region of interest in place.</summary>
        public void _EqualizeHist()
        {
            using (Mat view = View())
            {
                Cv2.EqualizeHist(view, view);
            }
        }

        /// <summary>Writes the region of interest to the file, in the format its extension names.</summary>
        public void Save(string fileName)
        {
            using (Mat view = View())
            {
                if (!Cv2.ImWrite(fileName, view))
                {
                    throw new InvalidOperationException("Unable to save image to file " + fileName);
                }
            }
        }

        /// <summary>Runs the cascade over each channel of the region of interest: one array of found objects per channel, in its coordinates.</summary>
        public MCvAvgComp[][] DetectHaarCascade(HaarCascade haarObj, double scaleFactor, int minNeighbors, HAAR_DETECTION_TYPE flag, System.Drawing.Size minSize)
        {
            using (Mat view = View())
            {
                Mat[] channels = Cv2.Split(view);
                var result = new MCvAvgComp[channels.Length][];
                for (int i = 0; i < channels.Length; i++)
                {
                    result[i] = haarObj.Detect(channels[i], scaleFactor, minNeighbors, flag, minSize);
                    channels[i].Dispose();
                }
                return result;
            }
        }

        internal Mat View()
        {
            Rectangle roi = ROI;
            return new Mat(_mat, new Rect(roi.X, roi.Y, roi.Width, roi.Height));
        }

        public void Dispose()
        {
            _mat.Dispose();
        }
    }
}
