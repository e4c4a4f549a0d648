// Stands in for Emgu CV 2.x's Emgu.CV.HaarCascade (Emgu.CV.dll), over OpenCvSharp's CascadeClassifier.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using OpenCvSharp;

namespace Emgu.CV
{
    /// <summary>A Haar classifier cascade read from an OpenCV cascade XML file.</summary>
    public class HaarCascade : IDisposable
    {
        private readonly CascadeClassifier _classifier;

        public HaarCascade(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("File " + fileName + " does not exist", fileName);
            }
            _classifier = new CascadeClassifier(fileName);
            if (_classifier.Empty())
            {
                throw new ArgumentException("Unable to read a Haar cascade from " + fileName);
            }
        }

        /// <summary>Finds the objects in a one-channel image.</summary>
        internal MCvAvgComp[] Detect(Mat gray, double scaleFactor, int minNeighbors, HAAR_DETECTION_TYPE flag, System.Drawing.Size minSize)
        {
            Rect[] found = _classifier.DetectMultiScale(gray, scaleFactor, minNeighbors, (HaarDetectionTypes)flag,
                new OpenCvSharp.Size(minSize.Width, minSize.Height));
            return found.Select(r => new MCvAvgComp { rect = new Rectangle(r.X, r.Y, r.Width, r.Height) }).ToArray();
        }

        public void Dispose()
        {
            _classifier.Dispose();
        }
    }
}
