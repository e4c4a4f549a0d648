using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// An IDataLock represents a "locked" row in another table.
    /// </summary>
    [Guid("C8C0C622-AEF8-4623-A32F-B4A3E2A6290B")]
    public interface IDataLock
    {
        /// <summary>
        /// Id is a string here while RowId and UserId are ints, so the lock's own key and the keys
        /// it points at use different types.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Name of the table that holds the locked row
        /// </summary>
        string LockedTableName { get; set; }

        /// <summary>
        /// Represents the 'Id' field value of the locked row
        /// </summary>
        int RowId { get; set; }

        /// <summary>
        /// Represents a dbo.User 'Id' field value
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        /// HardwareId and WorkstationName identify the machine holding the lock, alongside the user
        /// in UserId.
        /// </summary>
        string HardwareId { get; set; }

        string WorkstationName { get; set; }
    }
}
