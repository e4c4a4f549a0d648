/*
 * Carries one persisted switch for the audit task, on by default, with XML read and write under
 * the AuditTaskSettings element, a field-wise comparison and a copy.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;


namespace Dalladex.WorkstationTaskSettings
{
    public class AuditTaskSettings : DalladexBaseClass<AuditTaskSettings>
    {
        public bool EnableAuditTask { get; set; }

        public AuditTaskSettings()
        {
            EnableAuditTask = true;
        }

        public bool IsSameAs(AuditTaskSettings settings)
        {
            // settings must not be null; a null argument throws NullReferenceException here.
            if (EnableAuditTask != settings.EnableAuditTask) { return false; }

            return true;
        }

        #region DalladexBaseClass

        public override string XmlTag { get { return "AuditTaskSettings"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Other element names are ignored; a stored value passes true as the default, matching
            // the constructor.
            if (currentElement == "EnableAuditTask") { EnableAuditTask = reader.ReadBool(defaultData: true); }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("EnableAuditTask", EnableAuditTask);
        }

        public override AuditTaskSettings DeepClone()
        {
            return new AuditTaskSettings
            {
                EnableAuditTask = EnableAuditTask
            };
        }

        #endregion
    }
}
