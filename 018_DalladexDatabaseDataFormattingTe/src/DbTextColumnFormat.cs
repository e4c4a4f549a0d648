/*
 * Holds the settings of one text column: a transform applied to its values, plus capture device,
 * image editor, drop-down list and image path options. GetFormattedData applies the transform,
 * IsSameAs compares two instances setting by setting, and DeepClone copies all seven settings.
 * ReadXmlElement handles one XML element at a time by name, and WriteXml writes the settings back.
 * PathOptions is never null, and comparing, cloning and reading all rely on that.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.Imaging;
using Dalladex.Imaging.ImagePath;

namespace Dalladex.Database.DataFormattingTextFieldFormatting
{
    /// <summary>
    /// TextFormat is read back from XML as an integer and cast, so these values must stay fixed for
    /// saved data to keep its meaning.
    /// </summary>
    public enum TextColumnFormatOptions
    {
        None = 0,
        Capitalize = 1,
        Uppercase = 2,
        Lowercase = 3,
        Masked = 4,
        Count = 5,
    }

    [Serializable]
    public class DbTextColumnFormat : DalladexBaseClass<DbTextColumnFormat>
    {
        private ImagePathOptions _imagePathOptions;

        public string DeviceName { set; get; }

        public string DropDownListName { set; get; }

        public bool ShowDeviceSelection { set; get; }

        public bool ShowImageEditor { set; get; }

        public bool GenerateDropDownListFromDb { set; get; }

        public TextColumnFormatOptions TextFormat { set; get; }

        public ImagePathOptions PathOptions
        {
            get { return _imagePathOptions; }
            set {
                // A null assignment becomes a fresh default ImagePathOptions, so other members
                // call into PathOptions with no null check.
                if (value == null)
                    _imagePathOptions = new ImagePathOptions();
                else
                    _imagePathOptions = value;
            }
        }

        public DbTextColumnFormat()
        {
            _imagePathOptions = new ImagePathOptions();
        }

        /// <summary>
        /// Null gives false. Otherwise each of the seven settings is compared in turn, stopping at
        /// the first difference, and PathOptions is compared through its own IsSameAs.
        /// </summary>
        public bool IsSameAs(DbTextColumnFormat dBColumnFormatText)
        {
            if (dBColumnFormatText == null)
                return false;

            if (TextFormat != dBColumnFormatText.TextFormat)
                return false;

            if (DeviceName != dBColumnFormatText.DeviceName)
                return false;

            if (ShowDeviceSelection != dBColumnFormatText.ShowDeviceSelection)
                return false;

            if (ShowImageEditor != dBColumnFormatText.ShowImageEditor)
                return false;

            if (!PathOptions.IsSameAs(dBColumnFormatText.PathOptions))
                return false;

            if (DropDownListName != dBColumnFormatText.DropDownListName)
                return false;

            if (GenerateDropDownListFromDb != dBColumnFormatText.GenerateDropDownListFromDb)
                return false;

            return true;
        }

        /// <summary>
        /// Uppercase and Lowercase call into data directly, so they need a non-null value, and they
        /// use the current culture. Count, or any other number read from XML that is not listed,
        /// falls to default and returns data unchanged.
        /// </summary>
        public string GetFormattedData(string data)
        {
            switch (TextFormat)
            {
                case TextColumnFormatOptions.None:
                    return data;
                case TextColumnFormatOptions.Capitalize:
                    return StringHelper.CapitalizeString(data, false);
                case TextColumnFormatOptions.Masked:
                    return StringHelper.ReplaceAllCharacters(data, '*');
                case TextColumnFormatOptions.Uppercase:
                    return data.ToUpper();
                case TextColumnFormatOptions.Lowercase:
                    return data.ToLower();
                default:
                    return data;
            }
        }

        public override string XmlTag { get { return "DbTextColumnFormat"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "TextFormat":
                    // The text is parsed as an integer and cast with no range check, so 7, for
                    // example, is kept as it is and later formats like None.
                    TextFormat = (TextColumnFormatOptions)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "DeviceName":
                    DeviceName = reader.GetElementValue();
                    break;
                case "ShowDeviceSelection":
                    ShowDeviceSelection = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "ShowImageEditor":
                    ShowImageEditor = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "GenerateDropDownListFromDB":
                    GenerateDropDownListFromDb = Convert.ToBoolean(reader.GetElementValue());
                    break;
                case "DropDownListName":
                    DropDownListName = reader.GetElementValue();
                    break;
                // AutonameFormat, ImageFileType and OptionsImagePath are accepted on read, but
                // WriteXml writes only a PathOptions element. The first two each set one path
                // field, and the last reads a whole path block.
                case "AutonameFormat":
                    PathOptions.StoredPath = reader.GetElementValue();
                    break;
                case "ImageFileType":
                    PathOptions.FileType = (ImageSaveFormat)Convert.ToInt32(reader.GetElementValue());
                    break;
                case "PathOptions":
                    PathOptions.ReadXml(reader);
                    break;
                case "OptionsImagePath":
                    PathOptions.ReadXml(reader);
                    break;
            }
        }
        /// <summary>
        /// These element names match the cases in ReadXmlElement, including the capital DB in
        /// GenerateDropDownListFromDB. Names with no matching case are ignored on read.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("TextFormat", TextFormat);
            xmlClassWriter.WriteString("DeviceName", DeviceName);
            xmlClassWriter.WriteBool("ShowDeviceSelection", ShowDeviceSelection);
            xmlClassWriter.WriteBool("ShowImageEditor", ShowImageEditor);
            xmlClassWriter.WriteBool("GenerateDropDownListFromDB", GenerateDropDownListFromDb);
            xmlClassWriter.WriteString("DropDownListName", DropDownListName);
            xmlClassWriter.WriteClass("PathOptions", PathOptions);
        }

        /// <summary>
        /// PathOptions is cloned too, so the copy and the original never share an ImagePathOptions.
        /// The other settings are strings, bools or an enum.
        /// </summary>
        public override DbTextColumnFormat DeepClone()
        {
            return new DbTextColumnFormat()
                       {
                           DeviceName = DeviceName,
                           DropDownListName = DropDownListName,
                           GenerateDropDownListFromDb = GenerateDropDownListFromDb,
                           ShowDeviceSelection = ShowDeviceSelection,
                           ShowImageEditor = ShowImageEditor,
                           TextFormat = TextFormat,
                           PathOptions = PathOptions.DeepClone()
                       };
        }
    }
}
