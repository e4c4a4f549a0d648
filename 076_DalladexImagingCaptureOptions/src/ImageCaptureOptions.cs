using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.Imaging.ImagePath;

namespace Dalladex.Imaging.CaptureOptions
{
    /// <summary>
    /// Settings for keeping one captured image. Serialized as XML under the tag in XmlTag.
    /// </summary>
    [Serializable]
    public class ImageCaptureOptions : DalladexBaseClass<ImageCaptureOptions>
    {
        private ImagePathOptions _imagePathOptions;

        /// <summary>
        /// Gets or sets the path options for capturing the image.
        /// </summary>
        public ImagePathOptions PathOptions
        {
            get { return _imagePathOptions; }
            // Never stores null, and keeps the result of value.DeepClone() rather than the
            // caller's instance.
            set
            {
                if (value == null)
                {
                    _imagePathOptions = new ImagePathOptions();
                }
                else
                {
                    _imagePathOptions = value.DeepClone();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value identifying whether the image path should be saved in database.
        /// </summary>
        public bool SaveImagePathInDb { get; set; }

        /// <summary>
        /// Specifies whether the image path is automatically generated.
        /// </summary>
        public bool AutoGenerateImagePath { get; set; }

        /// <summary>
        /// Gets or sets a value specifying if new images should be captured for repeat visitor.
        /// </summary>
        public bool SkipCaptureForRepeatVisitors { get; set; }

        /// <summary>
        /// Gets or sets the name of the database field where the image data should be saved.
        /// </summary>
        public string DatabaseFieldName { get; set; }

        public ImageSaveOption ImageSaveOption { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCaptureOptions" /> class.
        /// </summary>
        public ImageCaptureOptions()
        {
            _imagePathOptions = new ImagePathOptions();
        }

        /// <summary>
        /// This tag does not match the class name. Stored settings are found by this text, so
        /// renaming it stops existing XML from being read.
        /// </summary>
        public override string XmlTag { get { return "ImageSaveOptions"; } }

        /// <summary>
        /// Reads a single xml element into this object.
        /// </summary>
        /// <param name="reader">The reader object providing xml data.</param>
        /// <param name="currentElement">The current xml element from reader.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            #region Switch solution
            // Elements not listed here are ignored. The boolean elements must hold "True" or
            // "False" in any case; other text makes Convert.ToBoolean throw FormatException.
            switch (currentElement)
            {
                // The number is cast to the enum without a range check, so an unknown value is
                // kept as is.
                case "ImageSaveOption":
                    ImageSaveOption = (ImageSaveOption)Convert.ToInt32(reader.GetElementValue());
                    break;

                case "SaveImagePathInDB":
                    SaveImagePathInDb = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "SkipCaptureForRepeatVisitors":
                    SkipCaptureForRepeatVisitors = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "AutoGenerateImagePath":
                    AutoGenerateImagePath = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "DatabaseFieldName":
                    DatabaseFieldName = reader.GetElementValue();
                    break;

                // Sets a single field on the existing PathOptions instead of replacing it.
                case "AutonameFormat":
                    PathOptions.StoredPath = reader.GetElementValue();
                    break;

                case "ImageFileType":
                    PathOptions.FileType = (ImageSaveFormat)Convert.ToInt32(reader.GetElementValue());
                    break;

                // "PathOptions" and "OptionsImagePath" both load the same object. WriteXml only
                // ever writes "PathOptions".
                case "PathOptions":
                    PathOptions.ReadXml(reader);
                    break;

                case "OptionsImagePath":
                    PathOptions.ReadXml(reader);
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Tag spellings must stay identical to the cases in ReadXmlElement, including the "DB"
        /// casing of SaveImagePathInDB.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("ImageSaveOption", ImageSaveOption);
            xmlClassWriter.WriteBool("SaveImagePathInDB", SaveImagePathInDb);
            xmlClassWriter.WriteBool("SkipCaptureForRepeatVisitors", SkipCaptureForRepeatVisitors);
            xmlClassWriter.WriteBool("AutoGenerateImagePath", AutoGenerateImagePath);
            xmlClassWriter.WriteString("DatabaseFieldName", DatabaseFieldName);
            xmlClassWriter.WriteClass("PathOptions", PathOptions);
        }

        public override ImageCaptureOptions DeepClone()
        {
            return new ImageCaptureOptions
            {
                ImageSaveOption = ImageSaveOption,
                SaveImagePathInDb = SaveImagePathInDb,
                SkipCaptureForRepeatVisitors = SkipCaptureForRepeatVisitors,
                AutoGenerateImagePath = AutoGenerateImagePath,
                DatabaseFieldName = DatabaseFieldName,
                PathOptions = PathOptions.DeepClone()
            };
        }

        /// <summary>
        /// Checks if the settings are valid.
        /// </summary>
        /// <param name="binaryFields">Collection of binary fields from database.</param>
        /// <param name="asciiFields">Collection of ascii fields from database.</param>
        /// <returns>Whether the settings are valid is returned.</returns>
        public bool AreSettingsValid(IEnumerable<string> binaryFields, IEnumerable<string> asciiFields)
        {
            // Field names are matched exactly and case-sensitively, so "photo" or " Photo" does
            // not match "Photo". An ImageSaveOption value not listed here counts as valid.
            switch (ImageSaveOption)
            {
                case ImageSaveOption.SaveToDatabase:
                    return binaryFields.Contains(DatabaseFieldName);
                case ImageSaveOption.SaveToFile:
                    // A file save needs somewhere to keep the path: either in a database field or
                    // as a generated path.
                    if (!SaveImagePathInDb && !AutoGenerateImagePath)
                    {
                        return false;
                    }
                    // The path goes into a text field, while image data (SaveToDatabase) must go
                    // into a binary field.
                    if (SaveImagePathInDb && !asciiFields.Contains(DatabaseFieldName))
                    {
                        return false;
                    }
                    // Auto-generation needs a non-empty stored path format.
                    if (AutoGenerateImagePath && PathOptions.StoredPath.Length == 0)
                    {
                        return false;
                    }
                    return true;
                case ImageSaveOption.DoNotSave:
                    return true;
            }
            return true;
        }


        /// <summary>
        /// Returns a value specifying whether the capture settings are using a database field to save image.
        /// </summary>
        /// <returns>A boolean value is returned.</returns>
        public bool DoSettingsUseDatabaseField()
        {
            // True whenever a database field receives something: the image data itself, or the
            // path of the saved file.
            switch (ImageSaveOption)
            {
                case ImageSaveOption.SaveToDatabase:
                    return true;
                case ImageSaveOption.SaveToFile:
                    return SaveImagePathInDb;
                case ImageSaveOption.DoNotSave:
                    return false;
            }
            return false;
        }
    }
}
