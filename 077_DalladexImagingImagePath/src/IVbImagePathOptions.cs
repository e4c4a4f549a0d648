/*
 * COM-visible contract, with a fixed GUID, for copying image path options, reading and writing
 * them as XML text, and reading their format, compression and path.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Imaging.ImagePath
{
    [Guid("467EDA71-C032-42AB-B498-8C3D6F57A6B4")]
    [ComVisible(true)]
    public interface IVbImagePathOptions
    {
        void AssignObject(IVbImagePathOptions imagePathOptions);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        ImageSaveFormat GetFileType();
        ImageSaveQuality GetVerifiedCompressionMethod();
        string GetStoredPath();
    }
}
