/*
 * Holds the three visit list flags and converts them to and from XML by overriding the base
 * class's ReadXmlElement and WriteXml, keyed by element names equal to the property names. The
 * constructor enables the task and turns both show-for-all flags off, and each ReadBool call is
 * passed that same field's constructor value. IsSameAs, ReadXmlElement, WriteXml and DeepClone
 * each list all three fields, so a new field must be added to every one of them.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    public class VisitListSettings : DalladexBaseClass<VisitListSettings>
    {
        public bool EnableTaskVisitList { get; set; }
        public bool ShowForAllLocations { get; set; }
        public bool ShowForAllCardSources { get; set; }

        public VisitListSettings()
        {
            this.EnableTaskVisitList = true;
            this.ShowForAllCardSources = false;
            this.ShowForAllLocations = false;
        }

        /// <summary>
        /// Compares field by field and returns false at the first difference; a null argument
        /// throws NullReferenceException on the first read, which VbVisitListSettings.IsSameAs
        /// catches and turns into false.
        /// </summary>
        public bool IsSameAs(VisitListSettings settings)
        {
            if (this.EnableTaskVisitList != settings.EnableTaskVisitList)
            {
                return false;
            }

            if (this.ShowForAllCardSources != settings.ShowForAllCardSources)
            {
                return false;
            }

            if (this.ShowForAllLocations != settings.ShowForAllLocations)
            {
                return false;
            }

            return true;
        }

        public override string XmlTag => "VisitListSettings";

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // An element name that matches no case is skipped and leaves every field unchanged.
            switch (currentElement)
            {
                case "EnableTaskVisitList":
                    this.EnableTaskVisitList = reader.ReadBool(true);
                    break;
                case "ShowForAllCardSources":
                    this.ShowForAllCardSources = reader.ReadBool(false);
                    break;
                case "ShowForAllLocations":
                    this.ShowForAllLocations = reader.ReadBool(false);
                    break;
            }
        }

        /// <summary>
        /// The names written here must equal the case labels in ReadXmlElement; if one side
        /// changes, that field is no longer matched on reload and keeps its prior value.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("EnableTaskVisitList", this.EnableTaskVisitList);
            xmlClassWriter.WriteBool("ShowForAllCardSources", this.ShowForAllCardSources);
            xmlClassWriter.WriteBool("ShowForAllLocations", this.ShowForAllLocations);
        }

        /// <summary>
        /// All fields are bools, so the new instance shares nothing with this one;
        /// VbVisitListSettings.AssignObject stores this copy, so later changes to the source do not
        /// reach it.
        /// </summary>
        public override VisitListSettings DeepClone()
        {
            return new VisitListSettings
            {
                EnableTaskVisitList = this.EnableTaskVisitList,
                ShowForAllCardSources = this.ShowForAllCardSources,
                ShowForAllLocations = this.ShowForAllLocations

            };
        }
    }
}
