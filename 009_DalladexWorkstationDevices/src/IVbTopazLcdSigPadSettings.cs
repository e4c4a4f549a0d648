/*
 * COM-visible contract for signature pad settings: copying, string load and save, and flags and
 * text for what the pad shows.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationDevices
{
	[ComVisible(true)]
	[Guid("577B1F0B-7F80-4A7B-84AB-2A1A2238E38B")]
	public interface IVbTopazLcdSigPadSettings
	{
		void AssignObject(IVbTopazLcdSigPadSettings settings);
		void ReadObject(string buffer);
		string WriteObject();

		bool ShowNdaOnSigPad { get; set; }
		bool DisplayStandbyMessage { get; set; }
		string StandbyMessage { get; set; }
	}
}
