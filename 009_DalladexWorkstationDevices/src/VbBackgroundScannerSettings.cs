namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Runtime.InteropServices;

    using SyneRa.Exceptions;

    /// <summary>
    /// Summary description for VbBackgroundScannerSettings.
    /// </summary>
    [Guid("BFA03C76-904E-421F-BEDC-1E788C42B157")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbBackgroundScannerSettings : IVbBackgroundScannerSettings
    {
        /// <summary>
        /// Each path that assigns this field gives it a value, so it is never left null.
        /// </summary>
        private BackgroundScannerSettings _scannerSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="VbBackgroundScannerSettings"/> class.
        /// </summary>
        public VbBackgroundScannerSettings()
        {
            _scannerSettings = new BackgroundScannerSettings();
        }


        #region Member Functions

        /// <summary>
        /// Assigns the object.
        /// </summary>
        /// <param name="backgroundScannerSettings">The background scanner settings.</param>
        public void AssignObject(IVbBackgroundScannerSettings backgroundScannerSettings)
        {
            try
            {
                // A null argument resets to default settings instead of throwing.
                if (backgroundScannerSettings == null)
                {
                    _scannerSettings = new BackgroundScannerSettings();
                    return;
                }                    

                // Only this class can be assigned; any other implementation of the interface fails
                // the cast.
                var scannerSettings = (VbBackgroundScannerSettings)backgroundScannerSettings;

                // Deep clone, so the two wrappers no longer share state.
                _scannerSettings = scannerSettings._scannerSettings.DeepClone();
            }
            catch (Exception e)
            {
                // Errors are handled here and not passed on to the COM caller; on failure the
                // earlier settings stay.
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
                _scannerSettings.ReadXml(buffer);
            }
            catch (Exception e)
            {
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
                return _scannerSettings.WriteXml();
            }
            catch (Exception e)
            {
                e.HandleException();
                // An empty string is the failure value the caller sees.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the scanner settings.
        /// </summary>
        /// <returns></returns>
        public BackgroundScannerSettings GetScannerSettings()
        {
            // Returns the live object, not a copy, so changes the caller makes go straight into
            // this wrapper.
            return _scannerSettings;
        }

        /// <summary>
        /// Sets the scanner settings.
        /// </summary>
        /// <param name="scannerSettings">The scanner settings.</param>
        public void SetScannerSettings(BackgroundScannerSettings scannerSettings)
        {
            if (scannerSettings == null)
            {
                _scannerSettings = new BackgroundScannerSettings();
            }
            else
            {
                _scannerSettings = scannerSettings.DeepClone();
            }
        }

        /// <summary>
        /// Gets the com port object.
        /// </summary>
        /// <returns></returns>
        public ComPort.VbComPortSettings GetComPortSettings()
        {
            try
            {
                var retVal = new ComPort.VbComPortSettings();

                // The wrapper is filled from the current port settings; any error becomes a null
                // return.
                retVal.SetSettings(_scannerSettings.PortSettings);

                return retVal;
            }
            catch (Exception e)
            {
                e.HandleException();
                return null;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether convert data from hex.
        /// </summary>
        /// <value><c>true</c> if convert data from hex; otherwise, <c>false</c>.</value>
        public bool ConvertDataFromHex
        {
            get
            {
                return _scannerSettings.ConvertDataFromHex;
            }

            set
            {
                _scannerSettings.ConvertDataFromHex = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [listen to com port].
        /// </summary>
        /// <value><c>true</c> if [listen to com port]; otherwise, <c>false</c>.</value>
        public bool ListenToComPort
        {
            get
            {
                return _scannerSettings.ListenToComPort;
            }

            set
            {
                _scannerSettings.ListenToComPort = value;
            }
        }

        #endregion


        /// <summary>
        /// No try/catch here, unlike ReadObject, so exceptions reach the caller.
        /// </summary>
        public void ReadComPortSettings(string buffer)
        {
            // Reads into the live port settings object that BackgroundScannerSettings holds.
            _scannerSettings.PortSettings.ReadXml(buffer);
        }
    }
}
