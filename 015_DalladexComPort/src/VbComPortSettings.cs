/*
 * Exposes a CommPortSettings instance to COM clients through a registered interface and forwards
 * each property to the wrapped object. AssignObject, the ComPortSettings setter and SetSettings
 * copy their input with DeepClone, so later edits to the source do not reach this wrapper.
 * GetSettings and the getter hand out the live instance, so changes made through them do show
 * here. ReadObject and WriteObject move the whole configuration through the XML string form of
 * CommPortSettings.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.ComPort
{
    /// <summary>
    /// The fixed Guid values identify the interface and the class in COM registration, so clients
    /// built against them depend on these exact ids.
    /// </summary>
    [Guid("3FC2C516-C433-4CCD-93F5-A649FF6E4E98"), ComVisible(true)]
    public interface IVbComPortSettings
    {
        void AssignObject(IVbComPortSettings comPortSettings);
        void ReadObject(string buffer);
        string WriteObject();
        CommPortSettings GetSettings();

        int PortNumber { get; set; }
        ComBaudRate BaudRate { get; set; }
        ComParity Parity { get; set; }
        ComDataBits DataBits { get; set; }
        ComStopBits StopBits { get; set; }
    }

    [Guid("BF4816F2-1260-454E-9302-73B84BE1A95F"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbComPortSettings : IVbComPortSettings
    {
        private CommPortSettings _portSettings;

        public VbComPortSettings()
        {
            _portSettings = new CommPortSettings();
        }

        #region IVbComPortSettings Members

        /// <summary>
        /// The argument must be a non-null VbComPortSettings: any other implementation fails the
        /// cast, and null fails when its settings are read.
        /// </summary>
        public void AssignObject(IVbComPortSettings comPortSettings)
        {
            var settings = (VbComPortSettings) comPortSettings;
            _portSettings = settings._portSettings.DeepClone();
        }

        public CommPortSettings ComPortSettings
        {
            get
            {
                return _portSettings;
            }
            set
            {
                _portSettings = value.DeepClone();
            }
        }

        public void ReadObject(string buffer)
        {
            _portSettings.ReadXml(buffer);
        }
        
        public string WriteObject()
        {
            return _portSettings.WriteXml();
        }

        #endregion

        /// <summary>
        /// Returns the wrapped object itself, not a copy, so callers who edit it change this
        /// wrapper.
        /// </summary>
        public CommPortSettings GetSettings()
        {
            return _portSettings;
        }

        #region Public Properties

        public int PortNumber
        {
            get { return _portSettings.PortNumber; }
            set { _portSettings.PortNumber = value; }
        }

        public ComBaudRate BaudRate
        {
            get { return _portSettings.BaudRate; }
            set { _portSettings.BaudRate = value; }
        }

        public ComParity Parity
        {
            get { return _portSettings.Parity; }
            set { _portSettings.Parity = value; }
        }
        
        public ComDataBits DataBits
        {
            get { return _portSettings.DataBits; }
            set { _portSettings.DataBits = value; }
        }

        public ComStopBits StopBits
        {
            get { return _portSettings.StopBits; }
            set { _portSettings.StopBits = value; }
        }
        #endregion
        #region " Methods "
        public void SetSettings(CommPortSettings portSettings)
        {
            // A null argument resets to default settings instead of keeping the old ones.
            if (portSettings == null)
            {
                _portSettings = new CommPortSettings();
                return;
            }

            _portSettings = portSettings.DeepClone();
        }

        #endregion
    }
}
