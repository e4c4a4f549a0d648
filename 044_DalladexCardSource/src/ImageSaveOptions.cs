using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     Image Save options
    /// </summary>
    public class ImageSaveOptions : DalladexBaseClass<ImageSaveOptions>
    {
        #region Fields

        /// <summary>
        ///     Name of image save option block.
        /// </summary>
        public const string BlockName = "PhotoCaptureOptions";

        #endregion

        #region StateProperties

        /// <summary>
        ///     Whether should capture photo
        /// </summary>
        public bool IsCapturePhoto { get; set; }

        /// <summary>
        ///     Image save option
        /// </summary>
        public string ImageSaveOption { get; set; }

        /// <summary>
        ///     Whether should store image path in database
        /// </summary>
        public bool IsSaveImagePathInDb { get; set; }

        /// <summary>
        ///     Image format
        /// </summary>
        public string ImageType { get; set; }

        /// <summary>
        ///     Photo field
        /// </summary>
        public string PhotoField { get; set; }

        /// <summary>
        ///     Stored local path
        /// </summary>
        public string StoredPath { get; set; }

        #endregion

        /// <summary>
        ///     Xml tag
        /// </summary>
        public override string XmlTag => "ImageSaveOptions";

        #region Implemented Abstract Members of DalladexBaseClass

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Any exception here goes to HandleException, and is rethrown only when that returns
            // true; otherwise reading carries on with the property left unchanged.
            try
            {
                // Element names not listed are ignored, so unknown tags in the block leave their
                // properties at their defaults.
                switch (currentElement)
                {
                    case "CapturePhoto":
                        // Convert.ToBoolean accepts only "True" or "False" (any case); other text
                        // throws FormatException, which goes to the catch below.
                        IsCapturePhoto = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "ImageSaveOption":
                        ImageSaveOption = reader.GetElementValue();
                        break;
                    case "SaveImagePathInDb":
                        IsSaveImagePathInDb = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "FileType":
                        ImageType = reader.GetElementValue();
                        break;
                    case "DatabaseFieldName":
                        PhotoField = reader.GetElementValue();
                        break;
                    case "StoredPath":
                        StoredPath = reader.GetElementValue();
                        break;
                    // This spelling differs from "SaveImagePathInDb" only in the case of "DB"; the
                    // switch compares case-sensitively, so both spellings are listed and both set
                    // the same flag.
                    case "SaveImagePathInDB":
                        IsSaveImagePathInDb = Convert.ToBoolean(reader.GetElementValue());
                        break;
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        ///     Write xml content
        /// </summary>
        /// <param name="xmlClassWriter">
        ///     The xml output file object.
        ///     which has data that is not to be saved in CardSourceConfig.xml
        /// </param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // These options are only read from XML and never written back; any attempt to
            // serialize them throws.
            throw new NotSupportedException();
        }

        #endregion

        #region Overrided public methods

        /// <summary>
        ///     Deep clone a new image save options from current instance
        /// </summary>
        /// <returns>The cloned instance</returns>
        public ImageSaveOptions DeepClone()
        {
            // All properties are strings or bools, so copying each value is enough for the copy to
            // be independent of this instance.
            return new ImageSaveOptions
                   {
                       IsCapturePhoto = IsCapturePhoto,
                       ImageSaveOption = ImageSaveOption,
                       IsSaveImagePathInDb = IsSaveImagePathInDb,
                       ImageType = ImageType,
                       PhotoField = PhotoField,
                       StoredPath = StoredPath
                   };
        }

        #endregion
    }
}
