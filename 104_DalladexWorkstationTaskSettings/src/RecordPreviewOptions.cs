/*
 * Stores the record preview choices: whether the preview shows, whether it advances by itself, and
 * the delay length, defaulting to true, true and 5. Values reach and leave XML element by element
 * through ReadXmlElement and WriteXml, IsSameAs compares all three, and DeepClone builds a new
 * object holding the same three values.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    public class RecordPreviewOptions : DalladexBaseClass<RecordPreviewOptions>
    {
        public bool ShowRecordPreview { get; set; }

        public bool AutoAdvanceAfterDelay { get; set; }

        public int DelayLength { get; set; }


        public RecordPreviewOptions()
        {
            ShowRecordPreview = true;
            AutoAdvanceAfterDelay = true;
            DelayLength = 5;
        }

        #region Functions


        /// <summary>
        ///   Compares one object against another for equality
        /// </summary>
        /// <param name="options">the object that we are comparing against</param>
        public bool IsSameAs(RecordPreviewOptions options)
        {
            // Unlike the audit and return settings, a null argument is handled here and counts as
            // different.
            if (options == null) { return false; }
            if (ShowRecordPreview != options.ShowRecordPreview) { return false; }
            if (AutoAdvanceAfterDelay != options.AutoAdvanceAfterDelay) { return false; }
            // DelayLength is compared exactly, so 5 and 6 differ even when AutoAdvanceAfterDelay
            // is false.
            if (DelayLength != options.DelayLength) { return false; }

            return true;
        }

        #endregion

        #region DalladexBaseClass

        public override string XmlTag { get { return "RecordPreviewOptions"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ShowRecordPreview":
                    ShowRecordPreview = reader.ReadBool(defaultData: true);
                    break;
                case "AutoAdvanceAfterDelay":
                    AutoAdvanceAfterDelay = reader.ReadBool(defaultData: true);
                    break;
                case "DelayLength":
                    // Passes 5 as the default, the same value the constructor sets.
                    DelayLength = reader.ReadInt(defaultData: 5);
                    break;
                default:
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("ShowRecordPreview", ShowRecordPreview);
            xmlClassWriter.WriteBool("AutoAdvanceAfterDelay", AutoAdvanceAfterDelay);
            // The delay is written as a number and read back with ReadInt, so the element name
            // must stay the same on both sides.
            xmlClassWriter.WriteNumber("DelayLength", DelayLength);
        }

        public override RecordPreviewOptions DeepClone()
        {
            return new RecordPreviewOptions
            {
                ShowRecordPreview = ShowRecordPreview,
                AutoAdvanceAfterDelay = AutoAdvanceAfterDelay,
                DelayLength = DelayLength
            };
        }

        #endregion
    }
}
