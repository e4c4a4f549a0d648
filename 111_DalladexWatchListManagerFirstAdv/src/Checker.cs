/*
 * Implements the watch-list checker interface by forwarding every member to the shared
 * DriverManager.Instance, so watch-list type and instance data set through any Checker are shared
 * by all of them.
 */
namespace Dalladex.WatchListManager.FirstAdvantage
{
    using System.Collections.Generic;
    using Utilities;

    public class Checker : IWatchListChecker
    {
        #region Public Methods

        public WatchListTypes WatchListType
        {
            get { return DriverManager.Instance.WatchListType; }
            set { DriverManager.Instance.WatchListType = value; }
        }

        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml,
                                    List<string> searchableFields)
        {
            // The setup is cast to FirstAdvantageSetup, so passing any other IWatchListSetup
            // implementation throws InvalidCastException instead of reaching the driver.
            DriverManager.Instance.SetInstanceData((FirstAdvantageSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            // Same cast rule; the result comes straight from the driver, which also receives the
            // missingFields list.
            return DriverManager.Instance.AreRequiredFieldsEntered((FirstAdvantageSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            // The three arguments go to the driver unchanged.
            return DriverManager.Instance.ExecuteWatchlistCheck(useRelaxedCheck, showMatchingRecords, actionResults);
        }

        #endregion
    }
}
