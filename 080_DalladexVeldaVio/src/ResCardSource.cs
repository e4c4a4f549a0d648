/*
 * Plain entity storing a named record as two byte arrays, Contents and Document, with a Visibility
 * string and a nullable LastModified. The class never sets LastModified itself.
 */
namespace Dalladex.VeldaVio
{
    public class resCardSource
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
    
        public virtual byte[] Contents
        {
            get;
            set;
        }
    
        public virtual byte[] Document
        {
            get;
            set;
        }
    
        public virtual string Visibility
        {
            get;
            set;
        }
    
        public virtual System.Nullable<System.DateTime> LastModified
        {
            get;
            set;
        }

        #endregion
    }
}
