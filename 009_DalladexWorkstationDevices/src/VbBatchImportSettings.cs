namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Runtime.InteropServices;

    using SyneRa.Exceptions;

    /// <summary>
    /// Summary description for VbBatchImportSettings.
    /// </summary>
    [Guid("9B004F85-B9AC-45A7-8DFD-B84A1BCF738D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbBatchImportSettings : IVbBatchImportSettings
    {
        /// <summary>
        /// Set in the constructor; SetSettings and AssignObject always assign a new or cloned
        /// object.
        /// </summary>
        private BatchImportSettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="VbBatchImportSettings"/> class.
        /// </summary>
        public VbBatchImportSettings()
        {
            _settings = new BatchImportSettings();
        }

        /// <summary>
        /// Returns the actual class type to C-sharp wrapper classes.
        /// </summary>
        /// <returns></returns>
        public BatchImportSettings GetSettings()
        {
            // Only returns null if _settings is null; otherwise it hands back the live object, not
            // a copy.
            if (_settings == null)
            {
                return null;
            }

            return _settings;
        }

        /// <summary>
        /// Sets the settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void SetSettings(BatchImportSettings settings)
        {
            // A null argument resets to defaults.
            if (settings == null || _settings == null)
            {
                _settings = new BatchImportSettings();
            }
            else
            {
                // A deep clone keeps the caller's object separate from the wrapper.
                _settings = settings.DeepClone();
            }
        }

        /// <summary>
        /// Assigns the object.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void AssignObject(IVbBatchImportSettings settings)
        {
            try
            {
                // A null argument or another implementation throws here, and the catch handles it
                // while the current settings stay.
                var clone = (VbBatchImportSettings)settings;

                _settings = clone._settings.DeepClone();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Reads the object.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _settings.ReadXml(buffer);
            }
            catch (Exception e)
            {
                // A failed read is handled here; values already applied before the failure stay.
                e.HandleException();
            }
        }

        /// <summary>
        /// Writes the object.
        /// </summary>
        /// <returns></returns>
        public string WriteObject()
        {
            try
            {
                return _settings.WriteXml();
            }
            catch (Exception e)
            {
                e.HandleException();
                // An empty string is what the caller gets back when writing fails.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the XML tag.
        /// </summary>
        /// <returns></returns>
        public string XmlTag()
        {
            // Returns "BatchCheckInOutOptions", the saved element name, not the class name.
            return _settings.XmlTag;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow load scans from file].
        /// </summary>
        /// <value><c>true</c> if [allow load scans from file]; otherwise, <c>false</c>.</value>
        public bool AllowLoadScansFromFile
        {
            get
            {
                return _settings.AllowLoadScansFromFile;
            }

            set
            {
                _settings.AllowLoadScansFromFile = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow load scans from device].
        /// </summary>
        /// <value><c>true</c> if [allow load scans from device]; otherwise, <c>false</c>.</value>
        public bool AllowLoadScansFromDevice
        {
            get
            {
                return _settings.AllowLoadScansFromDevice;
            }

            set
            {
                _settings.AllowLoadScansFromDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public BatchImportSettings.BatchBarcodeReaderDevices DeviceType
        {
            get
            {
                return _settings.DeviceType;
            }

            set
            {
                _settings.DeviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        /// <value>The port number.</value>
        public int PortNumber
        {
            get
            {
                return _settings.PortNumber;
            }

            set
            {
                _settings.PortNumber = value;
            }
        }
    }
}
