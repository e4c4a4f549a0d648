using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;
using Dalladex.Database;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     TrackInfo options for auto select
    /// </summary>
    public class OptionsPgAutoSelect : DalladexBaseClass<OptionsPgAutoSelect>
    {
        #region StateProperties

        /// <summary>
        ///     Gets or sets value indicating whether auto select is enabled
        /// </summary>
        public bool AutoSelectIsEnabled { get; set; }

        /// <summary>
        ///     Gets or sets auto select compare method
        /// </summary>
        public DalladexCompareMethod AutoSelectCompareMethod { get; set; }

        /// <summary>
        ///     Gets or sets auto select compare value
        /// </summary>
        public string AutoSelectCompareValue { get; set; }

        #endregion

        #region State property (overrided)

        /// <summary>
        ///     Gets xml tag
        /// </summary>
        public override string XmlTag => "OptionsPGAutoSelect";

        #endregion

        #region Overrided Methods

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Errors are passed to HandleException and never rethrown here, whatever it returns,
            // so a bad value is skipped and reading goes on.
            try
            {
                switch (currentElement)
                {
                    case "AutoSelect":
                        AutoSelectIsEnabled = Convert.ToBoolean(reader.GetElementValue());
                        break;
                    case "CompareMethod":
                        // The stored integer is cast to the enum without a range check, so a
                        // number with no named member is kept as it is.
                        AutoSelectCompareMethod = (DalladexCompareMethod)Convert.ToInt32(reader.GetElementValue());
                        break;
                    case "CompareValue":
                        AutoSelectCompareValue = reader.GetElementValue();
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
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
            xmlClassWriter.WriteBool("AutoSelect", AutoSelectIsEnabled);
            // Written as an int so that it reads back through the Convert.ToInt32 cast in
            // ReadXmlElement.
            xmlClassWriter.WriteNumber("CompareMethod", (int)AutoSelectCompareMethod);
            xmlClassWriter.WriteString("CompareValue", AutoSelectCompareValue);
        }

        #endregion

        #region Overrided public methods

        /// <summary>
        ///     Deep clones a new options PG auto select from current instance
        /// </summary>
        /// <returns>The cloned instance</returns>
        public OptionsPgAutoSelect DeepClone()
        {
            // The enum, bool and string are copied by value, so the clone is independent.
            return new OptionsPgAutoSelect
                   {
                       AutoSelectIsEnabled = AutoSelectIsEnabled,
                       AutoSelectCompareMethod = AutoSelectCompareMethod,
                       AutoSelectCompareValue = AutoSelectCompareValue
                   };
        }

        #endregion
    }
}
