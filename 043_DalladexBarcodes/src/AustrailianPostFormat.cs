using System;

namespace Dalladex.Barcodes
{
    /// <summary>
    /// An enumeration to represent the formats supported for the Australian post 4-State barcode.
    /// </summary>
    [Serializable]
    public enum AustrailianPostFormat
    {
        /// <summary>
        /// Represents the standard customer format.
        /// </summary>
        StandardCustomer = 0,
        /// <summary>
        /// Represents the Customer2 format.
        /// </summary>
        Customer2 = 1,
        /// <summary>
        /// Represents the Customer3 format.
        /// </summary>
        Customer3 = 2,
        /// <summary>
        /// Represents the Reply Paid format.
        /// </summary>
        ReplyPaid = 3,
    }
}
