/*
 * Plain entity keyed by BlockID rather than ID, holding a binary Blob with nullable location and
 * user ids. It has no navigation properties, so nothing here checks those ids.
 */
using System; 
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class prdBlock
    {
        #region Primitive Properties
    
        public virtual int BlockID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> LocationID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> UserID
        {
            get;
            set;
        }
    
        public virtual byte[] Blob
        {
            get;
            set;
        }

        #endregion
    }
}
