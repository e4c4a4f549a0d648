/*
 * Holds a lock on one row of a named table, with the holding user, hardware and workstation.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class DataLock : IHasId, IDataLock
    {
        public int? Id { get; set; }

        /// <summary>
        /// IDataLock sees Id as text: a null Id gives an empty string, and values set through the
        /// interface are ignored.
        /// </summary>
        string IDataLock.Id
        {
            get { return Id.ToString(); }
            set { }
        }

        public string LockedTableName { get; set; }

        public int RowId { get; set; }

        public int UserId { get; set; }

        public string HardwareId { get; set; }

        public string WorkstationName { get; set; }
    }
}
