/*
 * Declares a COM-visible user filter made of a LogChoiceUser option and a VbStringList of users,
 * with copy and string read/write methods.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("92CDB2B7-2660-47CF-963E-DDE69989627E")]
    [ComVisible(true)]
    public interface IVbReportFilterUsers
    {
        #region PROPERTIES

        ReportFilterUsers.LogChoiceUser UserOption { get; set; }

        SyneRa.VbStringList UserList { get; set; }

        #endregion

        void AssignObject(IVbReportFilterUsers userFilter);
        void ReadObject(string buffer);
        string WriteObject();
    }
}
