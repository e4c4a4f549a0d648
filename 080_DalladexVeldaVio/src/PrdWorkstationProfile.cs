/*
 * Plain entity pairing a Name with a Profile string under an ID; the class stores the text without
 * parsing it.
 */
namespace Dalladex.VeldaVio
{
    public class prdWorkstationProfile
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
    
        public virtual string Profile
        {
            get;
            set;
        }

        #endregion
    }
}
