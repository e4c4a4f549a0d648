/*
 * Forwards every IWatchListChecker member to the single shared DriverManager.Instance, so the
 * watch list type and instance data live in that one object and are shared by all Checker
 * instances.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.WatchListManager.Utilities;


namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// Wrapper class for exposing the checker functionality by the DLL.  All references to the DLL
    /// will be through this class.
    /// </summary>
    public class Checker : IWatchListChecker
    {
        /// <summary>
        /// Reading or setting this on any Checker changes the value seen by every other Checker.
        /// </summary>
        public WatchListTypes WatchListType
        {
            get { return DriverManager.Instance.WatchListType; }
            set { DriverManager.Instance.WatchListType = value; }
        }

        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, List<string> searchableFields)
        {
            // The cast throws InvalidCastException for any setup that is not an AmberRoadSetup; a
            // null setup passes through as null.
            DriverManager.Instance.SetInstanceData((AmberRoadSetup)watchlistSetup, recordDataXml, searchableFields);
        }

        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            // Same cast rule as SetInstanceData.
            return DriverManager.Instance.AreRequiredFieldsEntered((AmberRoadSetup)watchListSetup, missingFields);
        }

        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            return DriverManager.Instance.ExecuteWatchlistCheck(useRelaxedCheck, showMatchingRecords, actionResults);
        }
    }
}
