using System;
using System.Xml;

namespace Dalladex.Barcode
{
    /// <summary>
    /// This is an abstract class. Derived classes of this class
    /// will support almost all 1-D barcodes. If there is a property common
    /// to all the derived classes, it must be placed in this class
    /// </summary>
    public abstract partial class Barcode
    {
        #region Constructor

        /// <summary>
        /// Constructor for this class
        /// </summary>
        protected Barcode()
        {
        }
        #endregion

        #region Abstract Functions

        /// <summary>
        /// Generates the Check Digit for the Barcode
        /// </summary>
        /// <param name="refinedData">Refined data whose check digit is to be generated</param>
        /// <returns>Check Digit</returns>
        public abstract string GetCheckDigit(string refinedData);

        /// <summary>
        /// Makes the Refined Data from the Barcode String
        /// </summary>
        /// <param name="barcodeData">Raw Barcode String</param>
        /// <returns>Refined String</returns>
        public abstract string GetRefinedData(string barcodeData);

        /// <summary>
        /// Generates the Formatted Data from the Barcode String
        /// </summary>
        /// <param name="barcodeData">Raw Barcode String</param>
        /// <returns>Formatted String</returns>
        public abstract string GetFormattedData(string barcodeData);

        /// <summary>
        /// Gets the total number of bars in the Original Data
        /// </summary>
        /// <param name="originalData">Raw Barcode String</param>
        /// <returns>Number of Bars</returns>
        public abstract int GetTotalItemsInBarStream(string originalData);

        /// <summary>
        /// Formats the Data into a 1's and 0's bar stream
        /// </summary>
        /// <param name="refinedData">Refined String</param>
        /// <returns>1-D Barcode Bar Stream</returns>
        public abstract string GetBarStream(string refinedData);

        #endregion

        #region Virtual Functions

        /// <summary>
        /// This function is used to get the Final Data string used to draw the Barcode.
        /// </summary>
        /// <param name="refinedData">Refined String</param>
        /// <returns>Final Data</returns>
        public virtual string GetFinalData(string refinedData)
        {
            // By default the final data is the refined data unchanged; derived types override this
            // to add their own framing.
            return refinedData;
        }

        /// <summary>
        /// Returns Refined Data for Thermal Printing
        /// </summary>
        /// <param name="refinedData">Refined Data</param>
        /// <returns>Refined Data</returns>
        public virtual string GetThermalRefinedData(string refinedData)
        {
            return refinedData;
        }

        /// <summary>
        /// Used internally to get the data to be encoded as a part
        /// of Extension in a Final Data String
        /// </summary>
        /// <param name="refinedData">Refined Data</param>
        /// <returns>Refined Data</returns>
        public virtual string GetExtensionFinalData(string refinedData)
        {
            return refinedData;
        }

        /// <summary>
        /// Reads the relevent data from the XML Node. If this
        /// barcode contains any further data specific to the derived
        /// type, this function must be overridden in the derived class.
        /// </summary>
        /// <param name="node">Xml Node holding the Barcode String</param>
        public virtual void ReadXmlData(XmlNode node)
        {
            // A null node or one with no children leaves both properties at their current values.
            if (node == null)
            {
                return;
            }

            if (node.ChildNodes.Count < 1)
            {
                return;
            }

            // Both child nodes must exist once the node has children; a missing one throws rather
            // than being skipped.
            IncludeCheckDigit = Convert.ToBoolean(node.SelectSingleNode("IncludeCheckDigit").InnerText);
            // Parsed with the current culture, so the saved decimal separator must match the
            // machine reading it.
            BarRatio = double.Parse(node.SelectSingleNode(@"BarcodeProperties/BarRatio").InnerText);
        }

        #endregion

        #region Examined Properties

        /// <summary>
        /// Gets/Sets whether the Check Digit must also be drawn or not,
        /// Note that not all barcodes support the concept of a check digit
        /// </summary>
        public bool IncludeCheckDigit { get; set; }

        /// <summary>
        /// Gets/Sets the Ratio of Wide and Narrow Bars to the supported 1-D
        /// barcodes. Note that not all 1-D barcodes use Wide and Narrow Bars
        /// </summary>
        public double BarRatio { get; set; }

        #endregion
    }

}
