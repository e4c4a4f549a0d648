/*
 * COM-visible contract for batch import settings, with copying, string load and save, an XML tag
 * accessor, flags for loading scans from file or device, and device type and port number.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationDevices
{
	[ComVisible(true)]
	[Guid("8FF89D42-10C9-4542-93A7-763109488E3D")]
	public interface IVbBatchImportSettings
	{
		void AssignObject(IVbBatchImportSettings settings);
		void ReadObject(string buffer);
		string WriteObject();

		string XmlTag();
		bool AllowLoadScansFromFile { get; set; }
		bool AllowLoadScansFromDevice { get; set; }
		BatchImportSettings.BatchBarcodeReaderDevices DeviceType { get; set; }
		int PortNumber { get; set; }
	}
}
