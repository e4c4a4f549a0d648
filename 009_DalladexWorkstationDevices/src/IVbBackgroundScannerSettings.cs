/*
 * COM-visible contract for background scanner settings: copying, string load and save,
 * hex-conversion and port-listening flags, and serial port settings that can also be read from
 * their own string.
 */
using System.Runtime.InteropServices;
using Dalladex.ComPort;

namespace Dalladex.WorkstationDevices
{
	[ComVisible(true)]
	[Guid("B654BBE4-7909-4888-908D-C0BDB5004D04")]
	public interface IVbBackgroundScannerSettings
	{
		void AssignObject(IVbBackgroundScannerSettings backgroundScannerSettings);
		void ReadObject(string buffer);
		string WriteObject();
        VbComPortSettings GetComPortSettings();

        bool ConvertDataFromHex { get; set; }
        bool ListenToComPort { get; set; }
        void ReadComPortSettings(string buffer);
	}
}
