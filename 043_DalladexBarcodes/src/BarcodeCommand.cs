namespace Dalladex.Barcodes
{
    /// <summary>
    /// An enumeration that defines the commands used to retrieve specialized
    /// barcode information from the barcode control.
    /// </summary>
    public enum BarcodeCommand
    {
        /// <summary>
        /// The command used to display the barcode check digit.
        /// </summary>
        GetCheckDigit = 0,
        /// <summary>
        /// The command used to display the refined data.
        /// </summary>
        GetRefinedData = 1,
        /// <summary>
        /// The command used to display the barcode that is dependent on the position of data entry.
        /// </summary>
        GetFormattedData = 2,
        /// <summary>
        /// The command used to display total items in bar stream.
        /// </summary>
        GetTotalItemsInBarStream = 3,
        /// <summary>
        /// The command used to display the bar stream.
        /// </summary>
        GetBarStream = 4,
        /// <summary>
        /// The command used to display the final data.
        /// </summary>
        GetFinalData = 5, 
        /// <summary>
        /// The command used to display the thermal refined data.
        /// </summary>
        GetThermalRefinedData = 6,
        /// <summary>
        /// The command used to display the Extension final data.
        /// </summary>
        GetExtensionFinalData = 7,
        /// <summary>
        /// The command used to determine whether the function character is required in barcode data.
        /// </summary>
        IsFnc1CharRequired = 8,
        /// <summary>
        /// The command used to convert upca data to upce data.
        /// </summary>
        ConvertFromUpcAToUpcE = 9
    }
}
