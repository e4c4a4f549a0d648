/*
 * Exposes a TurnstileConfiguration to COM clients through IVbTurnstileConfiguration, forwarding
 * every member to one private instance. AssignObject, SetConfiguration and SetComPortSettings
 * store a DeepClone of what they are given, while ReadObject and WriteObject move the whole
 * configuration through XML text.
 */
using System.Runtime.InteropServices;
using Dalladex.ComPort;

namespace Dalladex.WorkstationDevices
{ 
	[ComVisible(true)]
	[Guid("03771174-7B66-4800-9C5F-9CF71F059FAE")]
	[ClassInterface(ClassInterfaceType.None)]
	public class VbTurnstileConfiguration : IVbTurnstileConfiguration
	{
		/// <summary>
		/// Replaced outright, not edited, by AssignObject and SetConfiguration.
		/// </summary>
		private TurnstileConfiguration _turnstileConfiguration;

		public VbTurnstileConfiguration()
		{
			_turnstileConfiguration = new TurnstileConfiguration();
		}

		#region Interface Implementation

		public void AssignObject(IVbTurnstileConfiguration turnstileConfirguration)
		{
			// The cast needs this concrete class to reach its private field, so any other
			// IVbTurnstileConfiguration implementation throws InvalidCastException here.
			VbTurnstileConfiguration vbTurnstileConfiguration = (VbTurnstileConfiguration)turnstileConfirguration;
			this._turnstileConfiguration = vbTurnstileConfiguration._turnstileConfiguration.DeepClone();
		}

		public void ReadObject(string buffer)
		{
			this._turnstileConfiguration.ReadXml(buffer);
		}

		public string WriteObject()
		{
			return this._turnstileConfiguration.WriteXml();
		}

		public VbComPortSettings GetComPortSettings()
		{
			VbComPortSettings comPortSettings = new VbComPortSettings();
			// A new wrapper is built around the current PortSettings on each call.
			comPortSettings.SetSettings(this._turnstileConfiguration.PortSettings);
			return comPortSettings;
		}

		public void SetComPortSettings(VbComPortSettings vbComPortSettings)
		{
			this._turnstileConfiguration.PortSettings = vbComPortSettings.ComPortSettings.DeepClone();
		}

		public void SetConfiguration(TurnstileConfiguration configuration)
		{
			this._turnstileConfiguration = configuration.DeepClone();
		}

		public TurnstileConfiguration GetConfiguration()
		{
			// Unlike SetConfiguration, no clone is made here.
			return this._turnstileConfiguration;
		}

		#endregion // iface Implementation

        #region Public Properties

		/// <summary>
		/// These properties pass values straight through to the wrapped configuration without
		/// checks of their own.
		/// </summary>
		public string OpenCommand
		{
			get { return this._turnstileConfiguration.OpenCommand; }
			set { this._turnstileConfiguration.OpenCommand = value; }
		}

		public string CloseCommand
		{
			get { return this._turnstileConfiguration.CloseCommand; }
			set { this._turnstileConfiguration.CloseCommand = value; }
		}

		public int DelayLength
		{
			get { return this._turnstileConfiguration.DelayLength; }
			set { this._turnstileConfiguration.DelayLength = value; }
		}

        #endregion //Public Properties

        /// <summary>
        /// Allow us to read com port settings from a string.
        /// </summary>
        public void ReadComPortSettings(string buffer)
        {
            // Only the port settings are loaded, into the existing PortSettings object, so the
            // commands and the delay stay as they were.
            this._turnstileConfiguration.PortSettings.ReadXml(buffer);
        }
		}
	}
