/*
 * Serves as a COM entry point: ExecuteBarcodeCommand turns integer codes from a native caller into
 * a Barcode object and a BarcodeCommand, then dispatches through PerformBarcodeCommand, which
 * returns each result as a string. The AI database path is stored in the static UccAiDb before the
 * barcode reads its XML settings or runs the command. That path stays set for later calls in the
 * process. An unknown barcode type yields an empty string, as does a command the switch does not
 * handle.
 */
using System;

using Dalladex.Barcode;
using Dalladex.Barcode.Database;
using Dalladex.Barcode.Symbologies1D;

namespace Dalladex.Barcode
{
    /// <summary>
    /// For C&C++
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("7F7C5AA2-89DF-4ecd-9C1C-619CD28E1842")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BarcodeComInterface : IBarcodeComInterface
    {
        #region IBarcodeComInterface Members

        /// <summary>
        /// Parameters arrive as plain ints and strings so COM clients need no .NET types; the int
        /// casts to the enums accept any value, matched or not.
        /// </summary>
        public string ExecuteBarcodeCommand(int barcodeCommand, int barcodeType, string encodedData, string barcodeXmlData, string databasePath)
        {
            Barcode barcode = Barcode.CreateBarcodeObject((BarcodeType)barcodeType);
            if (barcode == null)
            {
                return string.Empty;
            }
            // Every call overwrites the process-wide path, so the last caller's path is the one
            // used by any later AI lookup.
            UccAiDb.InitializeDatabase(databasePath);
            // IsFnc1CharRequired skips reading the XML settings, so for that command barcodeXmlData
            // may be absent or unparsable.
            if (!barcodeCommand.Equals((int)BarcodeCommand.IsFnc1CharRequired))
            {
                barcode.ReadXmlData(Barcode.CreateBarcodeXmlNodeFromString(barcodeXmlData));
            }
            return PerformBarcodeCommand((BarcodeCommand)barcodeCommand, encodedData, barcode);
        }

        public string GenerateBarcode2DArray(int barcode2DType, string encodedData)
        {
            return String.Empty;
        }

        #endregion


        /// <summary>
        /// Most commands call instance methods of the given barcode; IsFnc1CharRequired and
        /// ConvertFromUpcAToUpcE call static methods instead, so the barcode's type and settings
        /// play no part in their results.
        /// </summary>
        private static string PerformBarcodeCommand(BarcodeCommand barcodeCommand, string encodedData, Barcode barcode)
        {
            string resultString = String.Empty;
            switch (barcodeCommand)
            {
                case BarcodeCommand.GetBarStream:
                    resultString = barcode.GetBarStream(encodedData);
                    break;
                case BarcodeCommand.GetCheckDigit:
                    resultString = barcode.GetCheckDigit(encodedData);
                    break;
                case BarcodeCommand.GetFormattedData:
                    resultString = barcode.GetFormattedData(encodedData);
                    break;
                case BarcodeCommand.GetRefinedData:
                    resultString = barcode.GetRefinedData(encodedData);
                    break;
                case BarcodeCommand.GetTotalItemsInBarStream:
                    // The count is turned into text so every command returns the same string type
                    // across the COM boundary.
                    resultString = barcode.GetTotalItemsInBarStream(encodedData).ToString();
                    break;
                case BarcodeCommand.GetFinalData:
                    resultString = barcode.GetFinalData(encodedData);
                    break;
                case BarcodeCommand.GetThermalRefinedData:
                    resultString = barcode.GetThermalRefinedData(encodedData);
                    break;
                case BarcodeCommand.GetExtensionFinalData:
                    resultString = barcode.GetExtensionFinalData(encodedData);
                    break;
                case BarcodeCommand.IsFnc1CharRequired:
                    resultString = Ucc128.IsFnc1CharRequired(encodedData).ToString();
                    break;
                case BarcodeCommand.ConvertFromUpcAToUpcE:
                    resultString = UpcE.ConvertFromUpcAToUpcE(encodedData);
                    break;
                // An enum value with no case, such as an arbitrary int cast from the caller,
                // leaves the empty string.
                default:
                    break;
            }
            return resultString;
        }
    }
}
