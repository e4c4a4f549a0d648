/*
 * Adapts the IWatchListChecker contract to the MK denial driver by forwarding each call to the
 * DriverManager singleton. The Checker keeps no state of its own, so every Checker instance reads
 * and changes the same driver state.
 */
using System.Collections.Generic;

using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    public class Checker : IWatchListChecker
    {
        public WatchListTypes WatchListType
        {
            get { return DriverManager.Instance.WatchListType; }
            set { DriverManager.Instance.WatchListType = value; }
        }

        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, 
            List<string> searchableFields)
        {
            // The explicit casts here and below throw InvalidCastException when given a setup of
            // another type, so only MkDenialSetup objects are accepted.
            DriverManager.Instance.SetInstanceData(
                (MkDenialSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            return DriverManager.Instance.AreRequiredFieldsEntered(
                (MkDenialSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            return DriverManager.Instance.ExecuteWatchlistCheck(useRelaxedCheck, showMatchingRecords, actionResults);
        }
    }
}
