/*
 * Holds the settings for importing images, exporting them or generating image paths: the image
 * field, whether and where to store an export path, and a nested path-options object. The class
 * serializes itself to XML through the base-class hooks, compares itself field by field with
 * IsSameAs, and copies itself with DeepClone. Together these let the dialog code tell whether an
 * edit changed anything.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.Imaging.ImagePath;

namespace Dalladex.Imaging.ImportExport
{
    [Serializable]
    public class ImportExportOptions : DalladexBaseClass<ImportExportOptions>
    {
        private ImagePathOptions _imagePathOptions;

        public ImportExportOptions()
        {
            _imagePathOptions = new ImagePathOptions();
        }

        public ImagePathOptions PathOptions
        {
            get { return _imagePathOptions; }
            // A null value resets to a fresh default, and any other value is cloned, so later
            // edits to the caller's object never reach this one.
            set
            {
                if (value == null)
                {
                    _imagePathOptions = new ImagePathOptions();
                    return;
                }
                _imagePathOptions = value.DeepClone();
            }
        }

        public string ImageField { get; set; }
        
        public bool SaveExportPathToDb { get; set; }
        
        public string ExportPathDbField { get; set; }

        /// <summary>
        /// Strings compare ordinally and case-sensitively, and options must not be null, because
        /// its members are read without a check.
        /// </summary>
        public bool IsSameAs(ImportExportOptions options)
        {
            if (ImageField != options.ImageField) return false;
            if (SaveExportPathToDb != options.SaveExportPathToDb) return false;
            if (ExportPathDbField != options.ExportPathDbField) return false;

            return PathOptions.IsSameAs(options.PathOptions);
        }

        #region XmlRepresentable

        public override string XmlTag
        {
            get { return "OptionsImageExport"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ImageField":
                    ImageField = reader.GetElementValue();
                    break;
                case "SaveExportPathToDB":
                    // Convert.ToBoolean accepts "True" or "False" in any case and throws on other
                    // text.
                    SaveExportPathToDb = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "ExportPathDBField":
                    ExportPathDbField = reader.GetElementValue();
                    break;
                // Both element names fill the same existing path-options object, and any element
                // not listed here is ignored.
                case "PathOptions":
                case "OptionsImagePath":
                    _imagePathOptions.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteString("ImageField", ImageField);
            xmlClassWriter.WriteBool("SaveExportPathToDB", SaveExportPathToDb);
            xmlClassWriter.WriteString("ExportPathDBField", ExportPathDbField);
            xmlClassWriter.WriteClass("PathOptions", _imagePathOptions);
        }

        #endregion

        #region IDeepClonable Members

        /// <summary>
        /// The PathOptions setter clones again, so the copy shares no path-options instance with
        /// the source.
        /// </summary>
        public override ImportExportOptions DeepClone()
        {
            return new ImportExportOptions
            {
                ImageField = ImageField,
                SaveExportPathToDb = SaveExportPathToDb,
                ExportPathDbField = ExportPathDbField,
                PathOptions = PathOptions.DeepClone()
            };
        }

        #endregion
    }
}
