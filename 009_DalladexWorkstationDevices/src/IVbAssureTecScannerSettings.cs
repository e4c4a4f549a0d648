/*
 * COM-visible contract for scanner settings that can be copied from another instance, loaded from
 * and saved to a string, and asked for a field name per document type.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationDevices
{
	[ComVisible(true)]
	[Guid("7C5492AB-62F8-4D70-A753-FC37842AC5F5")]
	public interface IVbAssureTecScannerSettings
	{
		void AssignObject(IVbAssureTecScannerSettings scannerSettings);
		void ReadObject(string buffer);
		string WriteObject();

		bool DisplayRiskFactorData { get; set; }
		string GetScannerFieldName(GeneralScannerUtilities.DocumentScannerFields scannerField,
			AssureTecScannerUtilities.AssureTecDocumentTypes documentType);
	}
}
