namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Runtime.InteropServices;

    using SyneRa;

    /// <summary>
    /// COM wrapper for the <see cref="AssureTecScannerSettings"/> class.
    /// </summary>
    [Guid("6F5B99C6-4978-4A9C-81CD-BFB3ECA83692")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbAssureTecScannerSettings : IVbAssureTecScannerSettings
    {
        /// <summary>
        /// Never null: the constructor and the setter both give it a value.
        /// </summary>
        private AssureTecScannerSettings _scannerSettings;

        /// <summary>
        /// Gets or sets the scanner settings.
        /// </summary>
        /// <value>The scanner settings.</value>
        public AssureTecScannerSettings ScannerSettings 
        {
            get
             {
                return _scannerSettings;
            }

            set
            {
                if (value == null)
                {
                    _scannerSettings = new AssureTecScannerSettings();
                }
                else
                {
                    // Uses Clone here, while AssignObject uses DeepClone.
                    _scannerSettings = (AssureTecScannerSettings)value.Clone();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VbAssureTecScannerSettings"/> class.
        /// </summary>
        public VbAssureTecScannerSettings()
        {
            _scannerSettings = new AssureTecScannerSettings();
        }

        /// <summary>
        /// Assigns the object.
        /// </summary>
        /// <param name="scannerSettings">The scanner settings.</param>
        public void AssignObject(IVbAssureTecScannerSettings scannerSettings)
        {
            // The cast throws InvalidCastException when the argument is another implementation of
            // the interface; there is no try/catch here, so the exception reaches the COM caller.
            var clone = (VbAssureTecScannerSettings)scannerSettings;

            _scannerSettings = clone._scannerSettings.DeepClone();
        }

        /// <summary>
        /// Reads the object.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public void ReadObject(string buffer)
        {
            // Loads the XML into the current object, so elements missing from the buffer keep
            // their present values.
            _scannerSettings.ReadXml(buffer);
        }

        /// <summary>
        /// Writes the object.
        /// </summary>
        /// <returns></returns>
        public string WriteObject()
        {
            return _scannerSettings.WriteXml();
        }

        /// <summary>
        /// Gets the name of the scanner field.
        /// </summary>
        /// <param name="scannerField">The scanner field.</param>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        public string GetScannerFieldName(GeneralScannerUtilities.DocumentScannerFields scannerField, AssureTecScannerUtilities.AssureTecDocumentTypes documentType)
        {
            // The field name does not depend on the stored settings; this check only returns empty
            // when they are absent.
            if (_scannerSettings == null)
            {
                return string.Empty;
            }

            return AssureTecScannerUtilities.GetScannerFieldName(scannerField, documentType);
        }

        /// <summary>
        /// Gets or sets the display risk factor data.
        /// </summary>
        /// <value>The display risk factor data.</value>
        public bool DisplayRiskFactorData
        {
            get
            {
                return _scannerSettings.DisplayRiskFactorData;
            }

            set
            {
                _scannerSettings.DisplayRiskFactorData = value;
            }
        }
    }
}
