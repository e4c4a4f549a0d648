/*
 * Plain entity holding one binary Configuration per ID; nothing here reads or parses the bytes.
 */
namespace Dalladex.VeldaVio
{
    public class prdServerConfiguration
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual byte[] Configuration
        {
            get;
            set;
        }

        #endregion
    }
}
