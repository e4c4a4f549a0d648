/*
 * Wraps one ImagePathOptions instance for COM callers and passes each interface call to it. Values
 * passed in are deep-cloned, but GetImagePathOptions hands back the held instance itself, so
 * changes made to it show through the wrapper.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Imaging.ImagePath
{
    [Guid("F7E151AA-2456-4110-943A-0AFD4D8AA55B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbImagePathOptions : IVbImagePathOptions
    {
        private ImagePathOptions _imagePathOptions;

        public VbImagePathOptions()
        {
            _imagePathOptions = new ImagePathOptions();
        }

        public void SetImagePathOptions(ImagePathOptions imagePathOptions)
        {
            // Cloning keeps later changes to the caller's object from reaching this wrapper.
            _imagePathOptions = imagePathOptions.DeepClone();
        }

        public ImagePathOptions GetImagePathOptions()
        {
            return _imagePathOptions;
        }

        // IVbImagePathOptions implementations
        public void AssignObject(IVbImagePathOptions imagePathOptions)
        {
            // The argument must be a VbImagePathOptions; any other implementation makes this cast
            // throw InvalidCastException.
            var vbImagePathOptions = (VbImagePathOptions) imagePathOptions;
            _imagePathOptions = vbImagePathOptions.GetImagePathOptions().DeepClone();
        }

        public void ReadObject(string buffer)
        {
            // Reads into the instance already held, not into a new one.
            _imagePathOptions.ReadXml(buffer);
        }

        public string WriteObject()
        {
            return _imagePathOptions.WriteXml();
        }

        /// <summary>
        /// Returns the XML element name of the options, "OptionsImagePath".
        /// </summary>
        public string GetSaveTag()
        {
            return _imagePathOptions.XmlTag;
        }

        public ImageSaveFormat GetFileType()
        {
            return _imagePathOptions.FileType;
        }

        public string GetStoredPath()
        {
            return _imagePathOptions.StoredPath;
        }

        public ImageSaveQuality GetVerifiedCompressionMethod()
        {
            return _imagePathOptions.GetVerifiedCompressionMethod();
        }
    }
}
