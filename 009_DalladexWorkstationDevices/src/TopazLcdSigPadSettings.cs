namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Xml;

    using SyneRa;
    using SyneRa.Extensions;


    /// <summary>
    /// Summary description for TopazLCDSigPadOptions.
    /// </summary>
    public class TopazLcdSigPadSettings : DalladexBaseClass<TopazLcdSigPadSettings>
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show nda on Sig Pad.
        /// </summary>
        /// <value><c>true</c> if show NDA on sig pad; otherwise, <c>false</c>.</value>
        public bool ShowNdaOnSigPad { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display standby message].
        /// </summary>
        /// <value><c>true</c> if [display standby message]; otherwise, <c>false</c>.</value>
        public bool DisplayStandbyMessage { get; set; }

        /// <summary>
        /// Gets or sets the standby message.
        /// </summary>
        /// <value>The standby message.</value>
        public string StandbyMessage { get; set; }


        /// <summary>
        /// Gets or sets the lines per refresh.
        /// </summary>
        /// <value>The lines per refresh.</value>
        public int LinesPerRefresh { get; set; }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Gets the XML tag.
        /// </summary>
        /// <value>The XML tag.</value>
        public override string XmlTag
        {
            get
            {
                // The name of the saved element; changing it stops older saved data from loading.
                return "TopazLcdSigPadSettings";
            }
        }

        /// <summary>
        /// Reads the XML element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">The current element.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // LinesPerRefresh has no case here and is not written below, so it is never saved and
            // reads back as its default of 0.
            switch (currentElement)
            {
                case "ShowNdaOnSigPad":
                    // Convert.ToBoolean accepts only "True" or "False" text and throws on anything
                    // else.
                    ShowNdaOnSigPad = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "DisplayStandbyMessage":
                    DisplayStandbyMessage = Convert.ToBoolean(reader.GetElementValue());
                    break;

                case "StandbyMessage":
                    // The raw element text is taken as is, with no default when it is missing.
                    StandbyMessage = reader.GetElementValue();
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML class writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("ShowNdaOnSigPad", ShowNdaOnSigPad);
            
            xmlClassWriter.WriteBool("DisplayStandbyMessage", DisplayStandbyMessage);

            // StandbyMessage can be null when it has never been set or read.
            xmlClassWriter.WriteString("StandbyMessage", StandbyMessage);
        }

        #endregion
    }
}
