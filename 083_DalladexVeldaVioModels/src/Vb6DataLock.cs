/*
 * A COM-visible data lock with a string Id. ClassInterfaceType.None means COM clients reach its
 * members only through IDataLock.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("32A9484D-31CB-47D0-9C1A-4B44512F7BF6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6DataLock : IDataLock
    {
        public string Id { get; set; }

        public string LockedTableName { get; set; }

        public int RowId { get; set; }

        public int UserId { get; set; }

        public string HardwareId { get; set; }

        public string WorkstationName { get; set; }
    }
}
