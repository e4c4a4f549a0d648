/*
 * Combines connection settings, field mappings and advanced options, and saves and loads them as
 * three child classes of the "settings" element. DriverManager replaces its instance with a new
 * one before each command. Reads therefore fill fresh parts and never mix in values from an
 * earlier command.
 */
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.S2
{
    internal class S2Settings : DalladexBaseClass<S2Settings>
    {
        public S2Settings()
        {
            // All three parts are created here so that ReadXmlElement and WriteXml can read each
            // part's XmlTag without a null check.
            ConnectionSettings = new S2ConnectionSettings();
            FieldMappings = new S2FieldMappings();
            AdvancedOptions = new AcsAdvancedOptions();
        }
        #region Properties
        public S2ConnectionSettings ConnectionSettings { get; set; }
        public S2FieldMappings FieldMappings { get; set; }
        public AcsAdvancedOptions AdvancedOptions { get; set; }
        #endregion

        #region Xml Interface

        public override string XmlTag => "settings";

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteClass(ConnectionSettings.XmlTag, ConnectionSettings);
            xmlClassWriter.WriteClass(FieldMappings.XmlTag, FieldMappings);
            xmlClassWriter.WriteClass(AdvancedOptions.XmlTag, AdvancedOptions);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Picks the part whose XmlTag equals the element name, such as "connectionsettings" or
            // "fieldMappings". That part reads the values into itself. Unmatched elements are
            // ignored.
            if (currentElement == ConnectionSettings.XmlTag)
            {
                ConnectionSettings.ReadXml(reader);
            }
            else if (currentElement == FieldMappings.XmlTag)
            {
                FieldMappings.ReadXml(reader);
            }
            else if (currentElement == AdvancedOptions.XmlTag)
            {
                AdvancedOptions.ReadXml(reader);
            }
        }
        #endregion

        /// <summary>
        /// The constructor's three new parts are replaced with DeepClone copies of this object's
        /// parts, so the copy shares none of the part objects.
        /// </summary>
        public override S2Settings DeepClone()
        {
            var settings = new S2Settings
            {
                ConnectionSettings = ConnectionSettings.DeepClone(),
                FieldMappings = FieldMappings.DeepClone(),
                AdvancedOptions = AdvancedOptions.DeepClone()
            };
            return settings;
        }
    }
}
