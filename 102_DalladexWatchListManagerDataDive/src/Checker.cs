using System.Collections.Generic;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    ///     these methods will be called by any watchlist service to
    ///     put data into a DataDiver setup class and perform a check
    ///     public methods called from DataCapture when
    ///     watchlist service is executed
    /// </summary>
    public class Checker : IWatchListChecker
    {
        public WatchListTypes WatchListType
        {
            get { return DriverManager.Instance.WatchListType; }
            set { DriverManager.Instance.WatchListType = value; }
        }

        public void SetInstanceData(
            IWatchListSetup watchlistSetup,
            string recordDataXml,
            List<string> searchableFields)
        {
            // The setup must be a DataDiverSetup, since the cast throws InvalidCastException for
            // any other IWatchListSetup.
            DriverManager.Instance.SetInstanceData((DataDiverSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(
            IWatchListSetup watchListSetup,
            List<string> missingFields)
        {
            // The same cast applies here, and missingFields is handed on so the driver can list
            // the empty fields.
            return DriverManager.Instance.AreRequiredFieldsEntered((DataDiverSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(
            bool useRelaxedCheck,
            bool showMatchingRecords,
            ActionResults actionResults)
        {
            // No setup is passed, so this search relies on state the shared DriverManager instance
            // holds.
            return DriverManager.Instance.ExecuteWatchlistCheck(
                useRelaxedCheck,
                showMatchingRecords,
                actionResults);
        }
    }
}
