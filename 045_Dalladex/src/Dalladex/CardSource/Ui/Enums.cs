/*
 * Numeric codes for the card source property categories and the groups that hold them, marked
 * COM-visible; Localization maps each member to translated caption and description text.
 */
using System.Runtime.InteropServices;

namespace Dalladex.CardSource.Ui
{
    public class Enums
    {

        [ComVisible(true)]
        public enum CardSourcePropertiesCategories
        {
            All = -1,
            GroupIdentification = 0,
            Database = 1,
            SearchSettings = 2,
            CardDesign = 3,
            CardPrinting = 4,
            LogFields = 5,
            PreRegistration = 6,
            SignIn = 7,
            SignOut = 8,
            Registration = 9,
            CheckIn = 10,
            CheckOut = 11,
            LibraryCheckOut = 12,
            Audit = 13,
            Depreciation = 14,
            InventoryScan = 15,
            /// <summary>
            /// Count takes the value 16, one past InventoryScan; Localization returns an empty
            /// string for it and for All.
            /// </summary>
            Count
        }

        [ComVisible(true)]
        public enum CardSourcePropertiesCategoryGroups
        {
            General = 0,
            Database = 1,
            Design = 2,
            Tasks = 3
        }
    }
}
