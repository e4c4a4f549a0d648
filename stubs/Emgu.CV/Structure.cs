// Stands in for Emgu CV 2.x's Emgu.CV.Structure (Emgu.CV.dll): the colour types and the detection result the code names.
using System.Drawing;

namespace Emgu.CV.Structure
{
    /// <summary>Colour type of a three-channel blue-green-red image.</summary>
    public struct Bgr
    {
    }

    /// <summary>Colour type of a one-channel grey image.</summary>
    public struct Gray
    {
    }

    /// <summary>One object found by a Haar cascade: its box.</summary>
    public struct MCvAvgComp
    {
        public Rectangle rect;
    }
}
