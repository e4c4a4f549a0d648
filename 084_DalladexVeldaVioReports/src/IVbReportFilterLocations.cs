/*
 * Declares a COM-visible location filter made of a LogChoiceLocation option, a VbStringList of
 * locations and an AllowOverride flag, with copy and string read/write methods.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("25A1CBB3-6ACB-4301-A8BF-9F5E3AD604BA")]
    [ComVisible(true)]
    public interface IVbReportFilterLocations
    {
        #region PROPERTIES

        LogChoiceLocation LocationOption { get; set; }

        SyneRa.VbStringList LocationList { get; set; }

        bool AllowOverride { get; set; }

        #endregion

        void AssignObject(IVbReportFilterLocations locationFilter);
        void ReadObject(string buffer);
        string WriteObject();
     }
}
