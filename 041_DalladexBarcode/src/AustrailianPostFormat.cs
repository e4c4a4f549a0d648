namespace Dalladex.Barcode
{    
    /// <summary>
    /// Enum to be used to specify the Australian post code format
    /// </summary>
    public enum AustrailianPostFormat
    {
        /// <summary>
        /// Australian post format for standard customer
        /// </summary>
        StandardCustomer = 0,
        
        /// <summary>
        /// Australian post format for customer 2
        /// </summary>
        Customer2 = 1,
        
        /// <summary>
        /// Australian post format for customer 3
        /// </summary>
        Customer3 = 2,
        
        /// <summary>
        /// Australian post format for reply paid
        /// </summary>
        ReplyPaid = 3
    }
}
