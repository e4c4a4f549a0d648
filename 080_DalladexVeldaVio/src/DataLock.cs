/*
 * Plain entity with a table name, nullable row and user ids, and hardware id and workstation name
 * strings. It has no navigation properties or fixup, so nothing here checks its ids.
 */
namespace Dalladex.VeldaVio
{
    public class dataLock
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string TableName
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> RowID
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> UserID
        {
            get;
            set;
        }
    
        public virtual string HardwareID
        {
            get;
            set;
        }
    
        public virtual string WorkstationName
        {
            get;
            set;
        }

        #endregion
    }
}
