/*
 * Declares a COM-visible flag filter holding one ActionTypeFlag option, with a copy-from-instance
 * method and string read and write methods.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("2AB05E2C-7FBB-400F-8E0A-2BD442AA9F6A")]
    [ComVisible(true)]
    public interface IVbReportFilterFlags
    {
        #region PROPERTIES

        ActionTypeFlag FlagOption { get; set; }

        #endregion

        void AssignObject(IVbReportFilterFlags flagFilter);
        void ReadObject(string buffer);
        string WriteObject();
    }
}
