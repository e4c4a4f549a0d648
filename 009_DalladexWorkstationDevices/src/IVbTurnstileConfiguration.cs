/*
 * COM-visible contract for turnstile settings: copying, string load and save, open and close
 * commands, a delay length, and serial port settings exchanged as VbComPortSettings or read from a
 * string.
 */
using System.Runtime.InteropServices;
using Dalladex.ComPort;

namespace Dalladex.WorkstationDevices
{
	[ComVisible(true)]
	[Guid("A77C1B23-E988-4CDE-BA18-95FEF5CB60ED")]
	public interface IVbTurnstileConfiguration
	{
		void AssignObject(IVbTurnstileConfiguration turnstileConfirguration);
		void ReadObject(string buffer);
		string WriteObject();
		VbComPortSettings GetComPortSettings();
		void SetComPortSettings(VbComPortSettings comPortSettings);

		string OpenCommand { get; set; }
		string CloseCommand { get; set; }
		int DelayLength { get; set; }
        void ReadComPortSettings(string buffer);
	}
}
