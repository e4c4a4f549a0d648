/*
 * Forwards every member of the watch-list checker interface to the single DriverManager.Instance,
 * so the instance data, watch-list type and check results live in that shared object rather than
 * in Checker.
 */
using System.Collections.Generic;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database
{
    public class Checker : IWatchListChecker
    {
        /// <summary>
        /// Not stored per Checker: setting it on one instance changes it for every Checker, since
        /// all of them read the same DriverManager.Instance.
        /// </summary>
        public WatchListTypes WatchListType
        {
            get { return DriverManager.Instance.WatchListType; }
            set { DriverManager.Instance.WatchListType = value; }
        }

        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, List<string> searchableFields)
        {
            // The cast to DbWatchListSetup throws InvalidCastException if the caller passes any
            // other IWatchListSetup implementation, and AreRequiredFieldsEntered casts the same
            // way.
            DriverManager.Instance.SetInstanceData((DbWatchListSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            return DriverManager.Instance.AreRequiredFieldsEntered((DbWatchListSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            return DriverManager.Instance.ExecuteWatchlistCheck(useRelaxedCheck, showMatchingRecords, actionResults);
        }
    }
}
