namespace Dalladex.VeldaVio.Models
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The post check-in card process status.
    /// </summary>
    [Guid("42619DF8-2933-43B2-9296-83110E64787D")]
    [ComVisible(true)]
    public enum ActivitySessionItemStatus
    {
        /// <summary>
        /// Unprocessed (default state)
        /// </summary>
        Unprocessed,

        /// <summary>
        /// New visitor/asset
        /// </summary>
        New,

        /// <summary>
        /// Present visitor/asset
        /// </summary>
        Present,

        /// <summary>
        /// To be deleted visitor/asset
        /// </summary>
        ToBeDeleted
    }
}
