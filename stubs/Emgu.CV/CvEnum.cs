// Stands in for Emgu CV 2.x's enums in Emgu.CV.CvEnum (Emgu.CV.dll): the members the code names, valued as OpenCV's flags.
namespace Emgu.CV.CvEnum
{
    /// <summary>Interpolation used by Image.Resize.</summary>
    public enum INTER
    {
        CV_INTER_CUBIC = 2
    }

    /// <summary>Options of the Haar cascade search.</summary>
    public enum HAAR_DETECTION_TYPE
    {
        DO_CANNY_PRUNING = 1
    }
}
