namespace Dalladex.WorkstationDevices
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Summary description for VbTopazLCDSigPadOptions.
    /// </summary>
    [Guid("E3B629C8-BABC-4D91-8ED5-3CA91006B68A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbTopazLcdSigPadSettings : IVbTopazLcdSigPadSettings
    {
        /// <summary>
        /// Set in the constructor and replaced only by a deep clone in AssignObject.
        /// </summary>
        private TopazLcdSigPadSettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="VbTopazLcdSigPadSettings"/> class.
        /// </summary>
        public VbTopazLcdSigPadSettings()
        {
            _settings = new TopazLcdSigPadSettings();
        }

        /// <summary>
        /// Gets the sig pad settings.
        /// </summary>
        /// <returns></returns>
        public TopazLcdSigPadSettings GetSigPadSettings()
        {
            // Returns the live object, not a copy.
            return _settings;
        }

        /// <summary>
        /// Assigns the object.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void AssignObject(IVbTopazLcdSigPadSettings settings)
        {
            // A null argument or another implementation of the interface throws, and there is no
            // try/catch here.
            var clone = (VbTopazLcdSigPadSettings)settings;

            _settings = clone._settings.DeepClone();
        }

        /// <summary>
        /// Reads the object.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public void ReadObject(string buffer)
        {
            // No try/catch here, so a bad boolean value in the buffer throws to the caller.
            _settings.ReadXml(buffer);
        }

        /// <summary>
        /// Writes the object.
        /// </summary>
        /// <returns></returns>
        public string WriteObject()
        {
            // LinesPerRefresh is not part of the written XML.
            return _settings.WriteXml();
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to show nda on Sig Pad.
        /// </summary>
        /// <value><c>true</c> if show NDA on sig pad; otherwise, <c>false</c>.</value>
        public bool ShowNdaOnSigPad
        {
            get
            {
                return _settings.ShowNdaOnSigPad;
            }

            set
            {
                _settings.ShowNdaOnSigPad = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display standby message].
        /// </summary>
        /// <value><c>true</c> if [display standby message]; otherwise, <c>false</c>.</value>
        public bool DisplayStandbyMessage
        {
            get
            {
                return _settings.DisplayStandbyMessage;
            }
            
            set
            {
                _settings.DisplayStandbyMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets the standby message.
        /// </summary>
        /// <value>The standby message.</value>
        public string StandbyMessage
        {
            get
            {
                return _settings.StandbyMessage;
            }

            set
            {
                _settings.StandbyMessage = value;
            }
        }
        #endregion
    }
}
