/*
 * Holds the two persisted switches for the check-out and return tasks, both on after construction.
 * IsSameAs compares them field by field, ReadXmlElement and WriteXml map them to child elements of
 * the same names, and DeepClone copies both into a new object.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    public class CheckOutReturnTaskSettings : DalladexBaseClass<CheckOutReturnTaskSettings>
    {
        public bool EnableCheckOutTask { get; set; }

        public bool EnableReturnTask { get; set; }

        public CheckOutReturnTaskSettings()
        {
            EnableCheckOutTask = true;
            EnableReturnTask = true;
        }

        public bool IsSameAs(CheckOutReturnTaskSettings settings)
        {
            // A null settings argument throws NullReferenceException here; each flag is compared
            // in turn and the first difference returns false.
            if (EnableCheckOutTask != settings.EnableCheckOutTask) { return false; }

            if (EnableReturnTask != settings.EnableReturnTask) { return false; }

            return true;
        }

        #region DalladexBaseClass

        /// <summary>
        /// The element is named ReturnTaskSettings, not after the class, so XML written by this
        /// class carries that tag.
        /// </summary>
        public override string XmlTag { get { return "ReturnTaskSettings"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "EnableCheckOutTask":
                    EnableCheckOutTask = reader.ReadBool(defaultData: true);
                    break;
                case "EnableReturnTask":
                    EnableReturnTask = reader.ReadBool(defaultData: true);
                    break;
                // Unknown element names fall through and leave the current values unchanged.
                default:
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("EnableCheckOutTask", EnableCheckOutTask);

            xmlClassWriter.WriteBool("EnableReturnTask", EnableReturnTask);
        }

        public override CheckOutReturnTaskSettings DeepClone()
        {
            return new CheckOutReturnTaskSettings
            {
                EnableCheckOutTask = EnableCheckOutTask,
                EnableReturnTask = EnableReturnTask
            };
        }

        #endregion
    }
}
