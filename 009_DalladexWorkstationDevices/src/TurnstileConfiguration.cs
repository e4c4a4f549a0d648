namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Xml;

    using SyneRa;
    using SyneRa.Extensions;
    using Dalladex.ComPort;

    public class TurnstileConfiguration: DalladexBaseClass<TurnstileConfiguration>
    {
        /// <summary>
        /// Never null once the constructor has run: the setter replaces null with a new instance.
        /// </summary>
        private CommPortSettings _portSettings = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="TurnstileConfiguration"/> class.
        /// </summary>
        public TurnstileConfiguration()
        {
            _portSettings = new CommPortSettings();
        }

        /// <summary>
        /// Gets or sets the port settings.
        /// </summary>
        /// <value>The port settings.</value>
        public CommPortSettings PortSettings
        {
            get
            {
                return _portSettings;
            }
            set
            {
                if (value == null)
                {
                    _portSettings = new CommPortSettings();

                    return;
                }

                // A deep clone keeps the caller's port settings separate from this configuration.
                _portSettings = value.DeepClone();
            }
        }

        /// <summary>
        /// Gets or sets the open command.
        /// </summary>
        /// <value>The open command.</value>
        public string OpenCommand { get; set; }

        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        /// <value>The close command.</value>
        public string CloseCommand { get; set; }

        /// <summary>
        /// Gets or sets the length of the delay.
        /// </summary>
        /// <value>The length of the delay.</value>
        public int DelayLength { get; set; }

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
                return "TurnstileConfiguration";
            }
        }

        /// <summary>
        /// Reads the XML element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">The current element.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "OpenCommand":
                    OpenCommand = reader.GetElementValue();
                    break;

                case "CloseCommand":
                    CloseCommand = reader.GetElementValue();
                    break;

                case "DelayLength":
                    // Convert.ToInt32 throws on text that is not a whole number or does not fit in
                    // an int.
                    DelayLength = Convert.ToInt32(reader.GetElementValue());
                    break;

                case "CommPortSettings":
                    // Reads into the existing port settings instance instead of building a new
                    // one.
                    _portSettings.ReadXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML class writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The element name must match the CommPortSettings case in ReadXmlElement.
            xmlClassWriter.WriteClass("CommPortSettings", _portSettings);

            xmlClassWriter.WriteString("OpenCommand", OpenCommand);

            xmlClassWriter.WriteString("CloseCommand", CloseCommand);

            xmlClassWriter.WriteNumber("DelayLength", DelayLength);
        }

        #endregion
    }
}
