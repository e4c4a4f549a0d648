/*
 * Exposes VeldaVio data operations to VB6 COM clients and turns results into booleans or nulls.
 * The write calls unwrap the table through GetMapsToTable and treat a positive returned count as
 * success. The read and NDA calls go through the shared VeldaVioDataManager instance, report
 * exceptions through HandleException and return a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using Dalladex.VeldaVio.Models;

namespace Dalladex.VeldaVio
{
    /// <summary>
    /// No class interface is generated, so COM clients bind only through IVb6VeldaVioDataManager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("14904569-683C-466A-8327-936929CCE3C3")]
    public class Vb6VeldaVioDataManager : IVb6VeldaVioDataManager
    {

        /// <summary>
        /// There is no try/catch here, so exceptions from the write reach the COM caller, unlike in
        /// the read and NDA methods.
        /// </summary>
        public bool Insert(IVb6MapsToTable vb6MapsToTable)
        {
            return vb6MapsToTable.GetMapsToTable().AddToVeldaVio() > 0;
        }

        public bool Update(IVb6MapsToTable vb6MapsToTable)
        {
            return vb6MapsToTable.GetMapsToTable().UpdateOnVeldaVio() > 0;
        }

        public bool Delete(IVb6MapsToTable vb6MapsToTable, VbStringList matchColumnNames)
        {
            // The wrapped StringList is passed on as the match columns, and a returned count of
            // zero gives false.
            return vb6MapsToTable.GetMapsToTable().DeleteFromVeldaVio(matchColumnNames.StringList) > 0;
        }

        public Vb6Visit GetVisit(int id)
        {
            try
            {
                // Ids below 1 return null without a query, e.g. GetVisit(0) gives null.
                if (id < 1)
                {
                    return null;
                }

                var visitTable = new VisitTable { Id = id };
                // Read reports whether a matching row was found, and only then is the filled table
                // wrapped for the client.
                return visitTable.Read(VeldaVioDataManager.Instance().Database)
                    ? new Vb6Visit(visitTable)
                    : null;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return null;
            }
        }

        public Vb6Visit GetVisitFromPreRegCode(string preRegCode)
        {
            try
            {
                if (String.IsNullOrEmpty(preRegCode))
                {
                    return null;
                }

                var visitTable = new VisitTable { PreRegCode = preRegCode };
                // Only the PreRegCode column is used to match the row.
                return visitTable.Read(VeldaVioDataManager.Instance().Database, new List<string> { "PreRegCode" }) 
                    ? new Vb6Visit(visitTable) 
                    : null;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return null;
            }
        }

        public void SetNdaSignedOnDate(int logPersonId)
        {
            try
            {
                VeldaVioDataManager.Instance().SetNdaSignedOnDate(logPersonId);
            }
            catch (Exception exception)
            {
                // The error is reported but not returned, so the caller cannot tell whether the
                // date was set.
                exception.HandleException();
            }
        }

        public bool DoesNdaNeedToBeSigned(int cardSourceId, string cardholderId, bool signNdaOnceAYear, bool isrepeatVisitor)
        {
            try
            {
                return VeldaVioDataManager.Instance().DoesNdaNeedToBeSigned(cardSourceId, cardholderId, signNdaOnceAYear, isrepeatVisitor);
            }
            catch (Exception exception)
            {
                exception.HandleException();
                // On failure this answers true, so an error leads to the NDA being required rather
                // than skipped.
                return true;
            }
        }
    }
}
