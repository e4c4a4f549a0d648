/*
 * Plain entity with a Name, a Description and binary Contents per ID. It has no navigation
 * properties, so nothing keeps references to it in step.
 */
namespace Dalladex.VeldaVio
{
    public class resLocation
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }
    
        public virtual string Description
        {
            get;
            set;
        }
    
        public virtual byte[] Contents
        {
            get;
            set;
        }

        #endregion
    }
}
