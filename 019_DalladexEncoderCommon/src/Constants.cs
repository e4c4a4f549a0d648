/*
 * Shared names and enumerations for the encoder library: string names of XML elements and one
 * attribute for settings and command results, plus enums for printer kinds, encoder stations,
 * secure-communication methods, chip types and result and error codes.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Encoder.Common
{
	/// <summary>
	/// ComVisible(false) keeps this constant holder out of the COM type library, while the two
	/// enums below are explicitly exposed to COM.
	/// </summary>
	[ComVisible(false)]
	public static class Constants
	{
		public const string XmlNodeSettings = "settings";
		public const string XmlNodeDbColumn = "databasecolumn";
		public const string XmlNodeCommandResult = "commandresult";
		public const string XmlNodeResultCode = "resultcode";
		public const string XmlNodeErrorMessage = "errormessage";
		public const string XmlNodeResultText = "resulttext";
		public const string XmlNodeDbColumnUpdate = "dbcolumnupdate";
		public const string XmlNodeRecordValues = "recordvalues";

		public const string XmlAttributeColumnName = "columnname";
	}

	/// <summary>
	/// Members are numbered implicitly from 0 in declaration order, so Prima4 is 18; inserting or
	/// reordering members shifts the numbers that stored or COM-passed values map to.
	/// </summary>
	[ComVisible(true)]
	public enum PrinterType
	{
		TelnerenZebraPrinter,
		TelnerenFargoPrinter,
		TelnerenMagicardPrinter,
		TelnerenDatacardPrinter,
		TelnerenMaticaPrinter,
		TelnerenEvolisPrinter,
		TelnerenEpl2Printer,
		TelnerenZpl2Printer,
		TelnerenUnknownPrinter,
		TelnerenWindowsPrinter,
		TelnerenJavelinPrinter,
		TelnerenNiscaPrinter,
		TelnerenEdisecurePrinter,
		TelnerenDnpPrinter,
		TelnerenIdpPrinter,
		TelnerenToppanPrinter,
		TelnerenEdiSecurePrinter2,
		TelnerenPointManPrinter,
		Prima4
	}

	[ComVisible(true)]
	public enum EncoderStation
	{
		Mifare,
		ProximityCard,
		Rfid,
		SmartCard,
		iClass,
		MagStripe,
		CustomEncoder,
		Preclean,
		Hopper,
		Read,
		Write
	}

	public enum SecureCommunicationMethod
	{
		OmniKeySyncApi,
		Omnikey5x27Sdk
	}

	public enum RfidEncoderType
	{
		ThingMagicMercury
	}

	/// <summary>
	/// Both members have explicit values, so Success stays 0 and UnknownError stays -1 regardless
	/// of member order.
	/// </summary>
	public enum CommandResultCodes
	{
		Success = 0,
		UnknownError = -1
	}

	public enum ChipType
	{
		ChipTypeContact,
		ChipTypeContactless
	}

	/// <summary>
	/// Each member carries an explicit negative value, -1 through -13, so reordering them keeps
	/// their numbers, unlike the implicitly numbered enums above.
	/// </summary>
	public enum GetPacBitsErrorCodes
	{
		ErrorGeneratingNonce = -1,
		ErrorStoringMasterKey = -2,
		ErrorTransmittingAuth1 = -3,
		ErrorDecodingAuth1 = -4,
		InvalidAuth1ResponseCode = -5,
		ErrorAuth1CheckFailed = -6,
		ErrorTransmittingAuth2 = -7,
		ErrorDecodingAuth2 = -8,
		InvalidAuth2ResponseCode = -9,
		ErrorUnwrappingAuth2 = -10,
		ErrorConnectionNotEstablished = -11,
		ErrorRetrievingPacBits = -12,
		ErrorConvertingToArray = -13,
	}
}
