/*
 * Holds an image save format, a compression setting and a stored path, and round-trips them as XML
 * elements through the base class's read and write hooks. GetVerifiedCompressionMethod reports
 * compression only for JPEG, and DeepClone gives an independent copy.
 */
using System;
using System.Xml;

using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.Imaging.ImagePath
{
    [Serializable]
    public class ImagePathOptions : DalladexBaseClass<ImagePathOptions>
    {
        #region Public Properties
        public ImageSaveFormat FileType { get; set; }
        public ImageSaveQuality CompressionMethod { get; set; }
        public string StoredPath { get; set; }
        #endregion

        #region Public Methods        
        /// <summary>
        /// Compares all three settings. StoredPath uses ordinal, case-sensitive string equality, so
        /// two null paths match but paths that differ only in case do not.
        /// </summary>
        public bool IsSameAs(ImagePathOptions optionsImagePath)
        {
            if (optionsImagePath == null) 
                return false;

            if (FileType != optionsImagePath.FileType || CompressionMethod != optionsImagePath.CompressionMethod || StoredPath != optionsImagePath.StoredPath) 
                return false;

            return true;
        }

        /// <summary>
        /// Formats other than JPEG always report Normal, whatever CompressionMethod holds; Tiff
        /// with any stored setting yields Normal.
        /// </summary>
        public ImageSaveQuality GetVerifiedCompressionMethod()
        {
            if (FileType != ImageSaveFormat.Jpeg)
                return ImageSaveQuality.Normal;

            return CompressionMethod;
        }
        #endregion

        #region Overridden Implementations of XmlBaseClass
        public override string XmlTag => "OptionsImagePath";

        /// <summary>
        /// Handles one element by name and ignores unknown names. Enum values are read as integers
        /// and cast without range checks. An exception is rethrown only when HandleException
        /// returns true; otherwise the property keeps its prior value.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            try
            {
                switch (currentElement)
                {
                    case "FileType":
                        FileType = (ImageSaveFormat) Convert.ToInt32(reader.GetElementValue());
                        break;
                    
                    case "CompressionMethod":
                        CompressionMethod = (ImageSaveQuality) Convert.ToInt32(reader.GetElementValue());
                        break;
                    
                    case "StoredPath":
                        StoredPath = reader.GetElementValue();
                        break;
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;
            }
        }
        
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("FileType", FileType);
            xmlClassWriter.WriteEnum("CompressionMethod", CompressionMethod);
            xmlClassWriter.WriteString("StoredPath", StoredPath);
        }

        /// <summary>
        /// All three properties are enums or immutable strings, so copying them yields a fully
        /// independent object.
        /// </summary>
        public override ImagePathOptions DeepClone()
        {
            return new ImagePathOptions
            {
                FileType = FileType,
                CompressionMethod = CompressionMethod,
                StoredPath = StoredPath
            };
        }
        #endregion
    }
}
