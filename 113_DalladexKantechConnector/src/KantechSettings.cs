/*
 * Groups the connection settings, field mappings and advanced options into one object under the
 * tag settings, which is the element DriverManager selects at /settings or
 * /accessmanager/settings. Each part is read and written as a nested class.
 */
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.KantechConnector
{
    /// <summary>
    /// Maintains the connector settings for connecting and transferring data to the Kantech software
    /// </summary>
    internal class KantechSettings : DalladexBaseClass<KantechSettings>
    {
        public KantechConnectionSettings ConnectionSettings { get; set; }
        public KantechFieldMappings FieldMappings { get; set; }
        public AcsAdvancedOptions AdvancedOptions { get; set; }

        /// <summary>
        /// Every part is created here, so an instance read from XML that lacks a part still has an
        /// empty object for it.
        /// </summary>
        public KantechSettings()
        {
            ConnectionSettings = new KantechConnectionSettings();
            FieldMappings = new KantechFieldMappings();
            AdvancedOptions = new AcsAdvancedOptions();
        }

        public override string XmlTag
        {
            get { return "settings"; }
        }

        #region DeepClone Override

        /// <summary>
        /// Each part is cloned on its own, so the copy can be changed without touching the
        /// original.
        /// </summary>
        public override KantechSettings DeepClone()
        {
            var kantechSettings = new KantechSettings
                                      {
                                          ConnectionSettings = ConnectionSettings.DeepClone(),
                                          FieldMappings = FieldMappings.DeepClone(),
                                          AdvancedOptions = AdvancedOptions.DeepClone()
                                      };

            return kantechSettings;
        }

        #endregion

        #region Read and Write QuaneDor Settings Xml

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ConnectionSettings":
                    // Parts are read into the existing objects in place rather than replaced.
                    ConnectionSettings.ReadXml(reader);
                    break;
                case "FieldMappings":
                    FieldMappings.ReadXml(reader);
                    break;
                // The element name KantechAdvancedOptions differs from the property name; WriteXml
                // uses the same name, so renaming one side alone would make saved options stop
                // loading.
                case "KantechAdvancedOptions":
                    AdvancedOptions.ReadXml(reader);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteClass("ConnectionSettings", ConnectionSettings);
            xmlClassWriter.WriteClass("FieldMappings", FieldMappings);
            xmlClassWriter.WriteClass("KantechAdvancedOptions", AdvancedOptions);
        }

        #endregion
    }
}
