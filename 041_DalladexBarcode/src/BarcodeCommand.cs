namespace Dalladex.Barcode
{
    /// <summary>
    /// Type of different calling commands
    /// </summary>
    public enum BarcodeCommand
    {
        /// <summary>
        /// Gets the calculated check digit based on the given refined data
        /// </summary>
        GetCheckDigit = 0,

        /// <summary>
        /// Gets the refined barcode data
        /// </summary>
        GetRefinedData = 1,

        /// <summary>
        /// Gets the formatted data for the barcode
        /// </summary>
        GetFormattedData = 2,

        /// <summary>
        /// Gets the total bars to be generated for the barcode
        /// </summary>
        GetTotalItemsInBarStream = 3,

        /// <summary>
        /// Gets the barcode bar stream
        /// </summary>
        GetBarStream = 4,

        /// <summary>
        /// Gets the final barcode data that is used to generate the bar stream
        /// </summary>
        GetFinalData = 5,

        /// <summary>
        /// Gets the refined data for the thermal barcode generation
        /// </summary>
        GetThermalRefinedData = 6,

        /// <summary>
        /// Gets the final data to be used for extension barcode generation
        /// </summary>
        GetExtensionFinalData = 7,

        /// <summary>
        /// checks whether the FNC1 data is required
        /// </summary>
        IsFnc1CharRequired = 8,

        /// <summary>
        /// Converts the barcode data from the UPC-A to UPC-E
        /// </summary>
        ConvertFromUpcAToUpcE = 9,
    }
}
