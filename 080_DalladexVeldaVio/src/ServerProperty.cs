/*
 * Plain name and value entity; Value is kept as text, and nothing in this class parses or converts
 * it.
 */
namespace Dalladex.VeldaVio
{
    public class serverProperty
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
    
        public virtual string Value
        {
            get;
            set;
        }

        #endregion
    }
}
