/*
 * Declares the dual COM interface through which callers add, update, delete and auto sign out
 * visits, each call returning whether it succeeded.
 */
using Dalladex.VeldaVio.Models;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Visit
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("2DBBD902-0106-48A3-A772-29CDE3355E0E")]
    [ComVisible(true)]
    public interface IVeldaVioVisit
    {
        #region functions

        bool AddVisit(Vb6Visit visit);
        bool UpdateVisit(Vb6Visit visit);
        bool DeleteVisit(int visitId);
        /// <summary>
        /// Rewrites only the visitor lookup and report fields, matching rows by CardSourceId and
        /// VisitorPrimaryKey.
        /// </summary>
        bool UpdateVisitorDataForVisits(Vb6Visit visit);

        bool AutoSignOutVisit(int visitId);

        #endregion
    }
}
