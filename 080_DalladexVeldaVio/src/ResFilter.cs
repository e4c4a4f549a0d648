/*
 * Plain entity holding FilterData text for a nullable CardSourceID; the id is a bare value with no
 * navigation property or fixup.
 */
namespace Dalladex.VeldaVio
{
    public class resFilter
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual System.Nullable<int> CardSourceID
        {
            get;
            set;
        }
    
        public virtual string FilterData
        {
            get;
            set;
        }

        #endregion
    }
}
