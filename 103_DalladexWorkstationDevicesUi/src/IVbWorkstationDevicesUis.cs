/*
 * Declares a COM-visible interface, fixed by its GUID, that lets a COM client open device settings
 * windows and look up a batch-import scanner's name from a device value.
 */
namespace Dalladex.WorkstationDevices.Ui
{
	/// <summary>
	/// For COM.
	/// </summary>
	[System.Runtime.InteropServices.Guid("1B7165FB-ADB4-42DA-8C08-8A2667773574")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IVbWorkstationDevicesUis
	{
		/// <summary>
		/// Passing the configuration by ref lets the implementation hand a changed or replaced
		/// object back to the COM caller alongside the bool result.
		/// </summary>
		bool ShowTurnstileConfigurationWindow(ref Dalladex.WorkstationDevices.VbTurnstileConfiguration vbConfiguration);
		bool ShowBackgroundScanSettingsWindow(ref Dalladex.WorkstationDevices.VbBackgroundScannerSettings vbSettings);
		bool ShowBatchImportSettingsWindow(ref Dalladex.WorkstationDevices.VbBatchImportSettings vbSettings);
		string GetBatchImportScannerName(Dalladex.WorkstationDevices.BatchImportSettings.BatchBarcodeReaderDevices device);
	}
}
