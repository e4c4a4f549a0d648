/*
 * Coordinates one watch list driver per manager type, through a lazily created instance for each
 * closed generic type. The manager holds a private copy of the setup and runs checks through the
 * driver. Callers must call SetInstanceData first; it clones the setup and loads the record's
 * search values into it. AreRequiredFieldsEntered and ExecuteWatchlistCheck then work on that
 * copy. Checks on one manager run one at a time under a lock, and the outcome goes to the database
 * or online side of ActionResults according to WatchListType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    /// Base class for watch list managers
    /// </summary>
    /// <typeparam name="TCs"></typeparam>
    /// <typeparam name="TSd"></typeparam>
    /// <typeparam name="TS"></typeparam>
    /// <typeparam name="TDm"></typeparam>
    /// <typeparam name="TD"></typeparam>
    public class WatchListDriverManager<TCs, TSd, TS, TDm, TD> : IWatchListChecker
        where TCs : WatchListConnectionSettings, new()
        where TSd : WatchListSearchData, new()
        where TS : WatchListSetup<TCs, TSd, TS>, new()
        where TDm : WatchListDriverManager<TCs, TSd, TS, TDm, TD>, new()
        where TD : IWatchListDriver<TCs, TSd, TS>, new()

    {
        #region Instance
        /// <summary>
        /// Per-instance lock around driver calls, so managers of different types can still run
        /// checks at the same time.
        /// </summary>
        private readonly Object _transferLock = new Object();

        protected bool IsInitialized;

        // singleton example code follows
        // note: this does not prevent a new instance from being created if someone calls the new operator
        private static WatchListDriverManager<TCs, TSd, TS, TDm, TD> _instance { get; set; }
        /// <summary>
        /// Static fields are separate for each closed generic type, so every combination of type
        /// arguments has its own instance and lock.
        /// </summary>
        private static readonly object _initLock = new object();
        protected TD Driver;

        /// <summary>
        /// database or online watchlist setup
        /// </summary>
        protected TS Setup { get; set; }

        /// <summary>
        /// identifies watch list type
        /// </summary>
        public WatchListTypes WatchListType { get; set; }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static TDm Instance
        {
            get
            {
                lock (_initLock)
                {
                    // Checked inside the lock, so two threads reading Instance at once create and
                    // initialize only one manager.
                    if (_instance == null)
                    {
                        _instance = new TDm();
                        _instance.Initialize();
                    }

                    return (TDm)_instance;
                }
            }
        }

        protected virtual void Initialize()
        {
            if (!IsInitialized)
            {
                Driver = new TD();
            }
            IsInitialized = true;
        }
        #endregion Instance

        #region Protected

        /// <summary>
        /// Parses the record XML into a document and hands it to the setup's search data. Null or
        /// empty input leaves the search data unchanged. Exceptions go to HandleException and are
        /// rethrown only when it returns true.
        /// </summary>
        private void LoadSearchDataXml(string searchData)
        {
            try
            {
                if (string.IsNullOrEmpty(searchData))
                    return;

                using (var stringReader = new StringReader(searchData))
                {
                    var xmlReader = XmlReader.Create(stringReader);

                    var xmlDoc = new XmlDocument();
                    xmlDoc.Load(xmlReader);

                    Setup.SearchData.LoadSearchData(xmlDoc); 
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;
            }
        }

        #endregion Protected

        #region IWatchListChecker

        /// <summary>
        /// Setup is null until this runs, so the other interface members need this called first.
        /// The passed setup is cast to TS, which throws for any other type. It is then deep cloned,
        /// so loading record data never changes the caller's object. Values from both criteria
        /// lists are appended to the caller's searchableFields list.
        /// </summary>
        public void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, List<string> searchableFields)
        {
            Setup = (TS)((TS)watchlistSetup).DeepClone();

            MiscUtilities.AppendUniqueListItems(searchableFields,
                                                Setup.SearchData.GetUniqueCriteriaValueList());

            LoadSearchDataXml(recordDataXml);
        }

        /// <summary>
        /// Compares the clone, which holds the loaded record data, against the passed setup's
        /// search data as the original mappings. On failure, entries from both criteria lists are
        /// appended to missingFields and false is returned. On success the list is left as it is.
        /// </summary>
        public bool AreRequiredFieldsEntered(IWatchListSetup watchListSetup, List<string> missingFields)
        {
            if (Setup.SearchData.AreWatchListFieldsMapped() && Setup.SearchData.AreRequiredFieldsEntered(((TS)watchListSetup).SearchData))
                return true;

            MiscUtilities.AppendUniqueListItems(missingFields,
                                                DalladexKeyValuePairUtilities.GetMissingValuesFromList(
                                                    Setup.SearchData.SearchCriteria1,
                                                    ((TS)watchListSetup).SearchData
                                                    .SearchCriteria1));

            MiscUtilities.AppendUniqueListItems(missingFields,
                                                DalladexKeyValuePairUtilities.GetMissingValuesFromList(
                                                    Setup.SearchData.SearchCriteria2,
                                                    ((TS)watchListSetup).SearchData
                                                    .SearchCriteria2));

            return false;
        }

        /**
         *  watchlist search should only occur within one at a time.
         *  Both online and database watchlist results could be called,
         *  but the results must be handed back out together.
         * */
        public bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var success = true;

                // Only DbWatchList counts as the database side; FirstAdvantage, for example,
                // writes OnlineResultCode.
                bool isDbResultCode = (WatchListType == WatchListTypes.DbWatchList);

                try
                {
                    lock (_transferLock)
                    {

                        Driver.ExecuteWatchlistCheck(Setup, useRelaxedCheck, showMatchingRecords, actionResults,
                                                     isDbResultCode);

                        // A driver can mark a failure as ErrorOccured without throwing, so success
                        // is read back from the code the driver wrote.
                        success = isDbResultCode 
                                    ? (actionResults.DatabaseResultCode != WatchListResultCodes.ErrorOccured) 
                                    : (actionResults.OnlineResultCode != WatchListResultCodes.ErrorOccured);
                    }
                }
                catch (Exception exception)
                {
                    // Reached if the driver call throws. The same side is marked ErrorOccured
                    // before any rethrow, so actionResults shows the failure either way.
                    var rethrow = exception.HandleException();

                    if (isDbResultCode)
                        actionResults.DatabaseResultCode = WatchListResultCodes.ErrorOccured;
                    else
                        actionResults.OnlineResultCode = WatchListResultCodes.ErrorOccured;

                    success = false;

                    if (rethrow)
                        throw;
                }

                return success;
            }
        }
        #endregion IWatchListChecker
    }
}
