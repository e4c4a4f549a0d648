using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using Dalladex.VeldaVio.Models;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Visit
{
    /// <summary>
    /// COM-visible class exposing visit changes to the desktop client; ClassInterfaceType.None
    /// means callers reach it only through IVeldaVioVisit.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("98EE39AB-9D8C-4123-A5FB-347C46749707")]
    [ComVisible(true)]
    public class VeldaVioVisit : IVeldaVioVisit
    {
        #region functions

        public bool AddVisit(Vb6Visit visit)
        {
            try
            {
                // Succeeds only when the insert reports at least one affected row; zero rows
                // returns false rather than throwing.
                return new VisitTable(visit).AddToVeldaVio() > 0;
            }
            catch (Exception exception)
            {
                // HandleException decides whether the error goes back to the caller; if it returns
                // false the caller just gets false.
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public bool UpdateVisit(Vb6Visit visit)
        {
            try
            {
                return new VisitTable(visit).UpdateOnVeldaVio() > 0;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        public bool DeleteVisit(int visitId)
        {
            try
            {
                // Only the Id is set, so the delete is keyed on the visit id alone.
                return new VisitTable { Id = visitId }.DeleteFromVeldaVio() > 0;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return false;
            }
        }

        /// <summary>
        /// This is to be used when the Visitor's primary key is unchanged but the Visitor's primary key
        /// did exist and that was used in the visit.  Since the Visitor's primary key is unchanged 
        /// the only changes that could have affected the visit are in the visitor lookup and report fields
        /// that were used when data was printed on the card.  We will update those.
        /// </summary>
        public bool UpdateVisitorDataForVisits(Vb6Visit changedVisitData)
        {
            try
            {
                VisitTable visitTable = new VisitTable(changedVisitData);

                // Only the copied lookup and report fields are rewritten; every other visit column
                // stays as it is.
                List<KeyValuePair<string, object>> columnKeyValues =
                new List<KeyValuePair<string, object>>
                {
                    new KeyValuePair<string, object>("VisitorLookupField1", visitTable.VisitorLookupField1),
                    new KeyValuePair<string, object>("VisitorLookupField2", visitTable.VisitorLookupField2),
                    new KeyValuePair<string, object>("VisitorLookupField3", visitTable.VisitorLookupField3),
                    new KeyValuePair<string, object>("VisitorLookupField4", visitTable.VisitorLookupField4),
                    new KeyValuePair<string, object>("VisitorReportField1", visitTable.VisitorReportField1),
                    new KeyValuePair<string, object>("VisitorReportField2", visitTable.VisitorReportField2),
                    new KeyValuePair<string, object>("VisitorReportField3", visitTable.VisitorReportField3),
                    new KeyValuePair<string, object>("VisitorReportField4", visitTable.VisitorReportField4),
                    new KeyValuePair<string, object>("VisitorReportField5", visitTable.VisitorReportField5),
                    new KeyValuePair<string, object>("VisitorReportField6", visitTable.VisitorReportField6),
                    new KeyValuePair<string, object>("VisitorReportField7", visitTable.VisitorReportField7),
                    new KeyValuePair<string, object>("VisitorReportField8", visitTable.VisitorReportField8),
                };

                // Every visit with the same CardSourceId and VisitorPrimaryKey gets the new
                // values, so more than one visit can change.
                List<string> keyNames = new List<string>
                {
                    "CardSourceId",
                    "VisitorPrimaryKey",                // we have not changed the primary key of the Visitor so this will match.
                };

                visitTable.Update(VeldaVioDataManager.Instance().Database, columnKeyValues, keyNames, true);

                // Returns true even when no visit matched, because the count of updated rows is
                // not checked.
                return true;
            }
            catch (Exception exception)
            {
                // Unlike the methods above, the result of HandleException is ignored here, so an
                // error never reaches the caller and comes back as false.
                exception.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Given a visitId, auto sign out the visit.  This should only be called for visits at locations that do not have their own sign-out mechanism.
        /// </summary>
        public bool AutoSignOutVisit(int visitId)
        {
            try
            {
                VisitTable visit = new VisitTable { Id = visitId };

                // Returns false when no visit has this Id, without trying an update.
                if (!visit.ReadFromVeldaVio(new List<string> { "ID" }, true))
                {
                    return false;
                }
                visit.ArrivalStatus = VisitArrivalStatuses.Departed;
                // Milliseconds are dropped, so the stored departure time holds whole seconds only.
                visit.ActualDepartureDate = DateTime.Now.RemoveMilliseconds();

                // Succeeds only when exactly one row is updated.
                return visit.Update(VeldaVioDataManager.Instance().Database) == 1;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }

        #endregion
    }
}
