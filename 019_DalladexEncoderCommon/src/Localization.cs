/*
 * User-facing caption strings for the encoder library, covering connection and printer errors,
 * input-validation messages, tool tips for data-mapping controls and encoder station display
 * names. All of them are compile-time constants, and GetCommonCaptions gathers every one of them
 * into a single new list, so a caller can walk the full set of texts, for example to look each up
 * or translate it.
 */
using System.Collections.Generic;

namespace Dalladex.Encoder.Common
{
	public static class Localization
	{
		public const string NoDeviceFound = "No Device Found - Check Connection";
		/// <summary>
		/// Begins with a space and a bracket, so it reads as a suffix placed directly after other
		/// text rather than as a standalone message.
		/// </summary>
		public const string DeviceNotConnected = " [Not Connected]";
		public const string JobNotInitialized = "Job not initialized";
		public const string TimeOutDuringMove = "Printer timed out while moving card";
		/// <summary>
		/// Ends with a colon and a space, so a code value can be appended straight after it.
		/// </summary>
		public const string ErrorCode = "Error Code: ";
		public const string InvalidDriver = @"The Driver being used is invalid";
		public const string UnableToConnectToPrinter = "Unable to connect to printer";
		public const string UnableToRegister = "Unable to register message";
		public const string PrinterOpen = "The printer is opened.  Close the printer and try again";
		public const string PrinterInUseError = "The printer in use.  Try again later.";
		public const string CardPositioningError = "An error occured while trying to position the card in printer.";
		public const string ConnectionError = "Error Connecting";
		public const string LoadingError = "Error Loading";
		public const string RfidEncodingError = "Error Encoding RFID";
		/// <summary>
		/// The "&lt;ST&gt;" marker is part of the constant text; nothing in this class replaces it,
		/// so any substitution has to happen where the caption is used.
		/// </summary>
		public const string MagEncodingError = "Error Encoding to track <ST>";
		public const string EjectingError = "Error Ejecting";
		public const string DisconnectionError = "Error Disconnecting";
		public const string UnknownError = "An unknown error occurred";
		public const string UnableToAssignAppTag = "Unable to Assign application tag";

		public const string InvalidResponseDataConfiguration = "The response data configuration is not valid.";
		public const string InvalidResponseDataOffset = "The response data offset is not valid.";
		public const string InvalidResponseDataLength = "The response data length is not valid.";
		public const string InvalidP1Data = "The P1 data configuration is not valid.";
		public const string InvalidP2Data = "The P2 data configuration is not valid.";
		public const string InvalidLeData = "The Le data configuration is not valid.";
		public const string InvalidPageNumberData = "The Page Number data is invalid";
		public const string InvalidBufferLength = "The Buffer Length data is invalid";
		public const string InvalidWriteData = "The data to write is invalid";

		public const string InvalidBlockNumber = "The block number is not valid. Please enter a valid number.";
		public const string InvalidKeyLocation = "The key location is not valid. Please enter a valid number.";
		public const string InvalidKeyType = "The key type is not valid. Please enter a valid number.";
		public const string InvalidKeyIndex = "The key index is not valid. Please enter a valid number.";
		public const string InvalidKeyValue = "The key value is not valid. Please enter valid data.";
		public const string DatabaseFieldComboToolTip = "Select the database field to use as the data source";
		public const string DataTypesComboToolTip = "Select the format of the data";
		public const string UpdateMethodsComboToolTip = "Select whether the data will be assigned or appended to the record field";
		public const string ValueTypesComboToolTip = "Select the source for the data";
		public const string FixedValueTextToolTip = "Enter the data value";
		public const string InvalidComPort = "The there is no device connected to the specified COM port.";
		public const string NoCardPresent = "There is no card present at the encoder";
		public const string ResponseDataToolTip = "Select the record field where the response data will be saved";

		/// <summary>
		/// These five station names are plain captions; they are not tied to the EncoderStation
		/// enum values by any code here.
		/// </summary>
		public const string EncoderStationMifare = "MIFARE Card";
		public const string EncoderStationProxCard = "Proximity Card";
		public const string EncoderStationIClassCard = "iClass Card";
		public const string EncoderStationSmartCard = "Smart Card";
		public const string EncoderStationCustomInstall = "Custom Encoder";

		/// <summary>
		/// Returns a freshly built list on each call, so a caller may add, remove or reorder
		/// entries without affecting other callers. It holds all 46 constants declared above, each
		/// exactly once. A new constant is included only if it is also added to this initializer by
		/// hand.
		/// </summary>
		public static List<string> GetCommonCaptions()
		{
			// Entry order differs from declaration order: ErrorCode comes after
			// UnableToAssignAppTag, and the iClass station name comes before the proximity one.
			// Callers should therefore not rely on list positions matching the declaration order.
			return new List<string>
			{
				NoDeviceFound, DeviceNotConnected, JobNotInitialized, TimeOutDuringMove, InvalidDriver,
				UnableToConnectToPrinter, UnableToRegister, PrinterOpen, PrinterInUseError, CardPositioningError,
				ConnectionError, LoadingError, RfidEncodingError, MagEncodingError, EjectingError,
				DisconnectionError, UnknownError, UnableToAssignAppTag, ErrorCode,
				InvalidResponseDataConfiguration, InvalidResponseDataOffset, InvalidResponseDataLength, InvalidP1Data,
				InvalidP2Data, InvalidLeData, InvalidPageNumberData, InvalidBufferLength, InvalidWriteData,InvalidBlockNumber, InvalidKeyLocation,
				InvalidKeyType, InvalidKeyIndex, InvalidKeyValue,DatabaseFieldComboToolTip,DataTypesComboToolTip,UpdateMethodsComboToolTip,ValueTypesComboToolTip,FixedValueTextToolTip,
				InvalidComPort,NoCardPresent,ResponseDataToolTip,
				EncoderStationMifare,EncoderStationIClassCard,EncoderStationProxCard,EncoderStationSmartCard,EncoderStationCustomInstall
			};
		}
	}
}
