using System.Collections.Generic;
using Dalladex.WatchListManager.Database.Gui;
using Dalladex.WatchListManager.Utilities;
using Dalladex.WatchListManager.Utilities.Base;

namespace Dalladex.WatchListManager.Database
{
    /// <summary>
    /// Entry point used by the watch-list tool. It passes every call to the DriverManager
    /// singleton, so all checker instances share one state.
    /// </summary>
    public class Checker : IWatchListChecker
    {
        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, List<string> searchableFields)
        {
            // Throws InvalidCastException unless the setup object is a DbWatchListSetup.
            DriverManager.Instance.SetInstanceData((DbWatchListSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            return DriverManager.Instance.AreRequiredFieldsEntered((DbWatchListSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            // useRelaxedCheck is not passed on, so the search ignores it.
            return DriverManager.Instance.ExecuteWatchListSearch(showMatchingRecords, actionResults);
        }
    }
}
