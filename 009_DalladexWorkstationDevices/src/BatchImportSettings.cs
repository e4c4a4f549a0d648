namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;

    using SyneRa;
    using SyneRa.Extensions;

    /// <summary>
    /// Summary description for ClassBatchImportSettings.
    /// </summary>
    public class BatchImportSettings : DalladexBaseClass<BatchImportSettings>
    {
        /// <summary>
        /// 
        /// </summary>
        [ComVisible(true)]
        public enum BatchBarcodeReaderDevices
        {
            /// <summary>
            /// Opticon Model 2001.
            /// </summary>
            Opticon2001 = 0,
            /// <summary>
            /// Opticon Count.
            /// </summary>
            Count
        }

        /// <summary>
        /// Allow Load scans from a file.
        /// </summary>
        public bool AllowLoadScansFromFile { get; set; }

        /// <summary>
        /// Allow Load scans from the device.
        /// </summary>
        public bool AllowLoadScansFromDevice { get; set; }

        /// <summary>
        /// Opticon Device Type.
        /// </summary>
        public BatchBarcodeReaderDevices DeviceType { get; set; }

        /// <summary>
        /// COM Port the device will be using.
        /// </summary>
        public int PortNumber { get; set; }

        #region Overriden Methods

        /// <summary>
        /// Gets the XML tag.
        /// </summary>
        /// <value>The XML tag.</value>
        public override string XmlTag
        {
            get
            {
                // The saved tag differs from the class name; changing it stops settings saved
                // earlier from loading.
                return "BatchCheckInOutOptions";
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
                case "AllowLoadScansFromFile":
                    // Both allow flags default to true when the element cannot be read.
                    AllowLoadScansFromFile = reader.ReadBool(true);
                    break;

                case "AllowLoadScansFromDevice":
                    AllowLoadScansFromDevice = reader.ReadBool(true);
                    break;

                case "ScanDeviceType":
                    // An unreadable value falls back to Opticon2001.
                    DeviceType = reader.ReadEnum(BatchBarcodeReaderDevices.Opticon2001);
                    break;

                case "DeviceCOMPort":
                    // An unreadable port value falls back to 0.
                    PortNumber = reader.ReadInt(0);
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlClassWriter">The XML class writer.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("AllowLoadScansFromFile", AllowLoadScansFromFile);

            xmlClassWriter.WriteBool("AllowLoadScansFromDevice", AllowLoadScansFromDevice);

            // Written under the name ScanDeviceType and read back under the same name; the
            // property name differs.
            xmlClassWriter.WriteEnum("ScanDeviceType", DeviceType);

            // The element name DeviceCOMPort must match the read case above.
            xmlClassWriter.WriteNumber("DeviceCOMPort", PortNumber);
        }

        #endregion
    }
}
