using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;
using System;
using System.Xml;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     Options for Track Info
    /// </summary>
    public class OptionsPgTrackInfo : DalladexBaseClass<OptionsPgTrackInfo>
    {
        #region Fields

        /// <summary>
        ///     Field count for manual update fields on check-in and check-out
        /// </summary>
        public const int ManualUpdateFieldsOnCheckInOutCount = 8;

        /// <summary>
        ///     Field count for manual update fields on fixed assed present
        /// </summary>
        public const int ManualUpdateFieldsOnFixedAssetPresentCount = 4;

        #region StateProperties

        /// <summary>
        ///     Gets or sets image save options
        /// </summary>
        public ImageSaveOptions ImageSaveOptions { get; set; }

        /// <summary>
        ///     Gets or sets whether should update manually on checkin
        /// </summary>
        public bool ManualUpdateOnCheckIn { get; set; }

        /// <summary>
        ///     Gets or sets manually update fields on check-in
        /// </summary>
        public string[] ManualUpdateFieldsOnCheckIn { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should perform manual update before check in.
        /// </summary>
        public bool PerformManualUpdateBeforeCheckIn { get; set; }

        /// <summary>
        ///     Gets or sets whether should update manually on check-out
        /// </summary>
        public bool ManualUpdateOnCheckOut { get; set; }

        /// <summary>
        ///     Gets or sets manually update fields on check-out
        /// </summary>
        public string[] ManualUpdateFieldsOnCheckOut { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should perform manual update before check out.
        /// </summary>
        public bool PerformManualUpdateBeforeCheckOut { get; set; }

        /// <summary>
        ///     Gets or sets whether should update manually on fixed asset present.
        /// </summary>
        public bool ManualUpdateOnFixedAssetPresent { get; set; }


        /// <summary>
        ///     Gets or sets fields to be updated on fixed asset present.
        /// </summary>
        public string[] ManualUpdateFieldsOnFixedAssetPresent { get; set; }

        /// <summary>
        ///     Gets or sets the options for PG Auto select
        /// </summary>
        public OptionsPgAutoSelect OptionsPgAutoSelect { get; set; }

        /// <summary>
        ///     Gets or sets the options for PG record lookup.
        /// </summary>
        public OptionsPgRecordLookup OptionsPgRecordLookup { get; set; }

        /// <summary>
        ///     Gets or sets the options for inventory control.
        /// </summary>
        public OptionsInventoryControl OptionsInventoryControl { get; set; }

        /// <summary>
        ///     Gets or sets the options for Library Check Out.
        /// </summary>
        public IDalladexSerializableObject LibraryCheckOutSettings { get; set; }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        ///     Instantiate a new instance of OptionsPgTrackInfo
        /// </summary>
        public OptionsPgTrackInfo()
        {
            // Every sub-object and array is created up front, so reading can index the arrays and
            // DeepClone can call through the children without null checks.
            ImageSaveOptions = new ImageSaveOptions();
            // Fixed at 8 slots, which matches the CheckIn1 to CheckIn8 elements read below; slots
            // with no matching element stay null.
            ManualUpdateFieldsOnCheckIn = new string[ManualUpdateFieldsOnCheckInOutCount];
            ManualUpdateFieldsOnCheckOut = new string[ManualUpdateFieldsOnCheckInOutCount];
            ManualUpdateFieldsOnFixedAssetPresent = new string[ManualUpdateFieldsOnFixedAssetPresentCount];
            OptionsPgAutoSelect = new OptionsPgAutoSelect();
            OptionsPgRecordLookup = new OptionsPgRecordLookup();
            OptionsInventoryControl = new OptionsInventoryControl();
        }

        #endregion

        /// <summary>
        ///     Gets Xml element tag
        /// </summary>
        public override string XmlTag => "OptionsPGTrack";

        /// <summary>
        ///     Name of current block
        /// </summary>
        private string _currentBlockName;

        #region Implemented Abstract Members of DalladexBaseClass

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current xml element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            try
            {
                // The block name is stored so that a later "Block" element knows which options it
                // holds; BlockName has to appear before its Block.
                if (currentElement == "BlockName")
                {
                    _currentBlockName = reader.GetElementValue();
                }

                if (currentElement == "BlockSize")
                {
                    //not in use
                }
                else if (currentElement == "Block")
                {
                    // If a Block comes before any BlockName, _currentBlockName is null, so this
                    // call throws and the exception goes to HandleException.
                    if (_currentBlockName.Equals(ImageSaveOptions.BlockName))
                    {
                        // A new instance replaces the old one, so values from an earlier block are
                        // not merged into this one.
                        ImageSaveOptions = new ImageSaveOptions();
                        ImageSaveOptions.ReadXml(reader);
                    }
                }
                else if (currentElement == "ManualUpdateOnCheckIn")
                {
                    ManualUpdateOnCheckIn = Convert.ToBoolean(reader.GetElementValue());
                }
                else if (currentElement == "PerformManualUpdateBeforeCheckIn")
                {
                    PerformManualUpdateBeforeCheckIn = Convert.ToBoolean(reader.GetElementValue());
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn1")
                {
                    // The element suffixes 1 to 8 map to array indexes 0 to 7.
                    ManualUpdateFieldsOnCheckIn[0] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn2")
                {
                    ManualUpdateFieldsOnCheckIn[1] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn3")
                {
                    ManualUpdateFieldsOnCheckIn[2] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn4")
                {
                    ManualUpdateFieldsOnCheckIn[3] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn5")
                {
                    ManualUpdateFieldsOnCheckIn[4] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn6")
                {
                    ManualUpdateFieldsOnCheckIn[5] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn7")
                {
                    ManualUpdateFieldsOnCheckIn[6] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckIn8")
                {
                    ManualUpdateFieldsOnCheckIn[7] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateOnCheckOut")
                {
                    ManualUpdateOnCheckOut = Convert.ToBoolean(reader.GetElementValue());
                }
                else if (currentElement == "PerformManualUpdateBeforeCheckOut")
                {
                    PerformManualUpdateBeforeCheckOut = Convert.ToBoolean(reader.GetElementValue());
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut1")
                {
                    ManualUpdateFieldsOnCheckOut[0] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut2")
                {
                    ManualUpdateFieldsOnCheckOut[1] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut3")
                {
                    ManualUpdateFieldsOnCheckOut[2] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut4")
                {
                    ManualUpdateFieldsOnCheckOut[3] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut5")
                {
                    ManualUpdateFieldsOnCheckOut[4] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut6")
                {
                    ManualUpdateFieldsOnCheckOut[5] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut7")
                {
                    ManualUpdateFieldsOnCheckOut[6] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnCheckOut8")
                {
                    ManualUpdateFieldsOnCheckOut[7] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateOnFixedAssetPresent")
                {
                    ManualUpdateOnFixedAssetPresent = Convert.ToBoolean(reader.GetElementValue());
                }
                else if (currentElement == "ManualUpdateFieldsOnFixedAssetPresent1")
                {
                    ManualUpdateFieldsOnFixedAssetPresent[0] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnFixedAssetPresent2")
                {
                    ManualUpdateFieldsOnFixedAssetPresent[1] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnFixedAssetPresent3")
                {
                    ManualUpdateFieldsOnFixedAssetPresent[2] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnFixedAssetPresent4")
                {
                    ManualUpdateFieldsOnFixedAssetPresent[3] = reader.GetElementValue();
                }
                else if (currentElement == "ManualUpdateFieldsOnFixedAssetPresent") // string array of fields
                {
                    // This is the list form of the numbered FixedAssetPresent1 to 4 elements; the
                    // numbered and list forms write to the same slots, so whichever is read later
                    // wins.
                    // Read through a subtree reader, which leaves the reader on this element's end
                    // tag; ReadInnerXml would leave it on the next node, which the reading loop
                    // then skips.
                    string[] fields;
                    using (var subtree = reader.ReadSubtree())
                    {
                        subtree.MoveToContent();
                        fields = XmlUtilities.GetStringArrayFromXmlString(subtree.ReadInnerXml());
                    }

                    // An empty or missing list leaves the existing field names as they are.
                    if (fields == null || fields.Length < 1)
                    {
                        return;
                    }

                    // At most 4 entries are taken, so extra names are dropped. For example, given
                    // 6 names, the first 4 are stored, lowercased.
                    for (int i = 0; i < ManualUpdateFieldsOnFixedAssetPresentCount; i++)
                    {
                        // A shorter list fills only the leading slots. For example, given 2 names,
                        // slots 0 and 1 are set and slots 2 and 3 keep their earlier values.
                        if (i >= fields.Length)
                        {
                            return;
                        }

                        ManualUpdateFieldsOnFixedAssetPresent[i] = fields[i].ToLower();
                    }
                }
                else if (currentElement == OptionsPgAutoSelect.XmlTag)
                {
                    // A child section replaces the current child object and reads from the same
                    // reader.
                    OptionsPgAutoSelect = new OptionsPgAutoSelect();
                    OptionsPgAutoSelect.ReadXml(reader);
                }
                else if (currentElement == OptionsPgRecordLookup.XmlTag)
                {
                    OptionsPgRecordLookup = new OptionsPgRecordLookup();
                    OptionsPgRecordLookup.ReadXml(reader);
                }
                else if (currentElement == OptionsInventoryControl.XmlTag)
                {
                    OptionsInventoryControl = new OptionsInventoryControl();
                    OptionsInventoryControl.ReadXml(reader);
                }
                else if (currentElement == "LibraryCheckOutSettings")
                {
                    // The settings type is loaded by assembly and type name when this element is
                    // reached; it is null until this element has been read.
                    LibraryCheckOutSettings = CardSourceXmlParser.LoadIDalladexSerializableObject(
                        "Dalladex.TaskWizards.LibraryCheckOut.dll", "Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings",
                        string.Empty);

                    LibraryCheckOutSettings.ReadXml(reader);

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
            // Reading only; serializing this class always throws.
            throw new NotSupportedException();
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Performs a deep clone of current instance
        /// </summary>
        /// <returns>Returns a deep cloned instance</returns>
        public OptionsPgTrackInfo DeepClone()
        {
            // Every child object is cloned and the three arrays are copied, so changes made through
            // either instance are not seen by the other. LibraryCheckOutSettings is loaded by type
            // name, so its own DeepClone is called late-bound; it stays null until it has been read.
            return new OptionsPgTrackInfo
                   {
                       ImageSaveOptions = ImageSaveOptions.DeepClone(),
                       ManualUpdateOnCheckIn = ManualUpdateOnCheckIn,
                       ManualUpdateFieldsOnCheckIn = (string[])ManualUpdateFieldsOnCheckIn?.Clone(),
                       PerformManualUpdateBeforeCheckIn = PerformManualUpdateBeforeCheckIn,
                       ManualUpdateOnCheckOut = ManualUpdateOnCheckOut,
                       ManualUpdateFieldsOnCheckOut = (string[])ManualUpdateFieldsOnCheckOut?.Clone(),
                       PerformManualUpdateBeforeCheckOut = PerformManualUpdateBeforeCheckOut,
                       ManualUpdateOnFixedAssetPresent = ManualUpdateOnFixedAssetPresent,
                       ManualUpdateFieldsOnFixedAssetPresent = (string[])ManualUpdateFieldsOnFixedAssetPresent?.Clone(),
                       OptionsPgAutoSelect = OptionsPgAutoSelect.DeepClone(),
                       OptionsPgRecordLookup = OptionsPgRecordLookup.DeepClone(),
                       OptionsInventoryControl = OptionsInventoryControl.DeepClone(),
                       LibraryCheckOutSettings = ((dynamic)LibraryCheckOutSettings)?.DeepClone(),
                   };
        }

        #endregion
    }
}
