using System;
using System.Runtime.InteropServices;
using CommPortSettings=Dalladex.ComPort.CommPortSettings;
using VbComPortSettings=Dalladex.ComPort.VbComPortSettings;

namespace Dalladex.Turnstile
{
    /// <summary>
    /// Exposed interface for the Turnstile configuration settings
    /// </summary>
    [Guid("9F5BDDD1-B016-4F65-93DD-9112EC5D529E")]
    [ComVisible(true)]
    public interface IVbTurnstileConfiguration
    {
        /// <summary>
        /// Assign all the internal data from the provided source
        /// </summary>
        /// <param name="turnstileConfirguration"></param>
        void AssignObject(IVbTurnstileConfiguration turnstileConfirguration);

        /// <summary>
        /// Read the configured object from the provided buffer
        /// </summary>
        /// <param name="buffer"></param>
        void ReadObject(String buffer);

        /// <summary>
        /// Write all the internal data to a buffer
        /// </summary>
        /// <returns></returns>
        String WriteObject();

        /// <summary>
        /// Get the com port settings of the port used for control
        /// </summary>
        /// <returns>Requested com ports settings</returns>
        VbComPortSettings GetComPortSettings();
        
        /// <summary>
        /// Set the com port settings of the port used for control
        /// </summary>
        /// <param name="comPortSettings">New com port settings</param>
        void SetComPortSettings(VbComPortSettings comPortSettings);

        /// <summary>
        /// Get/Set the command to open the turnstile
        /// </summary>
        String OpenCommand { get; set; }

        /// <summary>
        /// Get/Set the command to close the turnstile
        /// </summary>
        String CloseCommand { get; set; }

        /// <summary>
        /// Get/Set the length of the delay during I/O transaction
        /// </summary>
        Int32 DelayLength { get; set; }
    }

    /// <summary>
    /// VB interface for the Turnstile configuration class allowing VB programs to use the library. 
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("4A3910E2-C854-41A1-A2D6-C72E7913FC0E")]
    public class VbTurnstileConfiguration : IVbTurnstileConfiguration
    {
        #region Private variables
        private TurnstileConfiguration _turnstileConfiguration;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for the Vb turnstile configuration class
        /// </summary>
        public VbTurnstileConfiguration()
        {
            _turnstileConfiguration = new TurnstileConfiguration();
        }
        #endregion

        #region IVbTurnstileConfiguration methods
        /// <summary>
        /// Assigns all the data of the provided turnstile configuration to the internal object
        /// </summary>
        /// <param name="turnstileConfirguration"></param>
        public void AssignObject(IVbTurnstileConfiguration turnstileConfirguration)
        {
            VbTurnstileConfiguration vbTurnstileConfiguration = (VbTurnstileConfiguration)turnstileConfirguration;
            // The cast only succeeds for this concrete class; any other IVbTurnstileConfiguration
            // implementation throws InvalidCastException, and a null source throws
            // NullReferenceException. The wrapped configuration is deep-cloned, so the two objects
            // share no state afterwards.
            _turnstileConfiguration = vbTurnstileConfiguration._turnstileConfiguration.DeepClone();
        }

        /// <summary>
        /// Reads the provided XML buffer for information defining the turnstile's configuration
        /// </summary>
        /// <param name="buffer"></param>
        public void ReadObject(String buffer)
        {
            // Loads into the current object rather than a fresh one, so any field whose element is
            // absent from the buffer keeps its previous value.
            _turnstileConfiguration.ReadXml(buffer);
        }

        /// <summary>
        /// Turns the turnstile's configuration into an XML blurb
        /// </summary>
        /// <returns>Requested XML configuration</returns>
        public String WriteObject()
        {
            return _turnstileConfiguration.WriteXml();
        }

        /// <summary>
        /// Get the com port used for controlling the turnstile
        /// </summary>
        /// <returns>Requested com port settings</returns>
        public VbComPortSettings GetComPortSettings()
        {
            // Returns a new wrapper on every call; how far changes made through it reach this
            // configuration depends on SetSettings, so callers should pass the result back through
            // SetComPortSettings to apply edits.
            VbComPortSettings settings = new VbComPortSettings();
            settings.SetSettings(_turnstileConfiguration.PortSettings);
            return settings;
        }

        /// <summary>
        /// Set the com port used for controlling the turnstile
        /// </summary>
        /// <param name="vbComPortSettings">New com port settings</param>
        public void SetComPortSettings(VbComPortSettings vbComPortSettings)
        {
            // A null argument throws here before reaching the PortSettings setter. The value is
            // cloned here and again by that setter, so the caller's settings object stays
            // independent of this configuration.
            _turnstileConfiguration.PortSettings = vbComPortSettings.ComPortSettings.DeepClone();
        }

        /// <summary>
        /// Get/Set the command to open the turnstile
        /// </summary>
        public String OpenCommand
        {
            // These properties pass straight through to the wrapped configuration with no checks,
            // so null commands and negative delays are stored as given.
            get { return _turnstileConfiguration.OpenCommand; }
            set { _turnstileConfiguration.OpenCommand = value; }
        }

        /// <summary>
        /// Get/Set the command to close the turnstile
        /// </summary>
        public String CloseCommand
        {
            get { return _turnstileConfiguration.CloseCommand; }
            set { _turnstileConfiguration.CloseCommand = value; }
        }

        /// <summary>
        /// Get/Set the length of the delay during I/O transaction
        /// </summary>
        public Int32 DelayLength
        {
            get { return _turnstileConfiguration.DelayLength; }
            set { _turnstileConfiguration.DelayLength = value; }
        }
        #endregion
    }
}
