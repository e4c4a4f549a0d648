using System;

namespace Dalladex.Barcodes
{
    /// <summary>
    /// An enumeration to represent text formats available for barcodes.
    /// </summary>
    /// <example>
    /// Following is an example for Extended Style.
    /// <code>
    /// 1 002140 952 3 2
    /// </code>
    /// Following is an example for Standard Style.
    /// <code>
    /// 1.0 0021409 52 3.2
    /// </code>
    /// </example>
    [Serializable]
    public enum BarcodeTextStyle
    {
        /// <summary>
        /// Represents the standard HRText style.
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Represents the extended HRText style.
        /// </summary>
        Extended = 1
    }
}
