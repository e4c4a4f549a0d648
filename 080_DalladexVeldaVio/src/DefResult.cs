/*
 * Plain entity pairing an ID with a Result string; no navigation properties link it to
 * logPerson.ResultID.
 */
namespace Dalladex.VeldaVio
{
    public class defResult
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string Result
        {
            get;
            set;
        }

        #endregion
    }
}
