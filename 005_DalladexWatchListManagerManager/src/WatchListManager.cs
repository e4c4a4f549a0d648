/*
 * Runs a record through a database watch list, an online watch list or both, as chosen by a
 * configuration XML, and returns the outcome as result XML. ExecuteWatchListCheck parses the
 * configuration and gets one checker per enabled list from GetCheckerForWatchListType.
 * SetWatchListData then loads the setup and record into each checker, and the required fields are
 * verified before either check runs. The database check always runs before the online one, and a
 * database outcome other than not-listed or allowed stops the online check. Results, error
 * messages and searched fields build up in one ActionResults object. The remaining public members
 * test connection settings and show the configuration dialog that rewrites the configuration XML.
 */
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.WatchListManager.AmberRoad;
using Dalladex.WatchListManager.Configuration;
using Dalladex.WatchListManager.DataDiver;
using Dalladex.WatchListManager.Database;
using Dalladex.WatchListManager.FirstAdvantage;
using Dalladex.WatchListManager.MKDenial;
using Dalladex.WatchListManager.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Driver = Dalladex.WatchListManager.Database.Driver;
using DriverManager = Dalladex.WatchListManager.Database.DriverManager;

namespace Dalladex.WatchListManager.Manager
{
    [ComVisible(false)]
    public sealed class WatchListManager
    {
        /// <summary>
        /// The private constructor keeps outside code from creating instances, so Instance is the
        /// only entry point.
        /// </summary>
        public static WatchListManager Instance => Singleton<WatchListManager>.Instance;

        private WatchListManager()
        {

        }

        /// <summary>
        /// Sets resultXml on every path. Returns false when required fields are missing or an
        /// enabled check fails, and true when both list types are disabled.
        /// </summary>
        public bool ExecuteWatchListCheck(string configurationXml, string recordDataXml, bool useRelaxedCheck, bool showMatchingRecords, out string resultXml)
        {
            bool isCheckOk = true;
            WatchListConfiguration watchListConfiguration = GetWatchListConfigFromXml(configurationXml);
            var actionResults = new ActionResults();

            // With neither list enabled, nothing is parsed from the record, and the XML holds only
            // the default ActionResults values.
            if (!watchListConfiguration.CheckDatabaseWatchList && !watchListConfiguration.CheckOnlineWatchList)
            {
                resultXml = actionResults.WriteXml();
                return true;
            }

            // actionResults.SearchedFields is handed to both checkers, so they fill the same list.
            SetWatchListData(watchListConfiguration, recordDataXml, actionResults.SearchedFields, out var dbChecker, out var onlineChecker);
            // Required fields are checked only after SetWatchListData, because each checker tests
            // the record data loaded into it.
            if (!AreRequiredFieldsEntered(configurationXml, watchListConfiguration, actionResults, dbChecker, onlineChecker))
            {
                resultXml = actionResults.WriteXml();
                return false;
            }

            if (watchListConfiguration.CheckDatabaseWatchList)
            {
                // Matching records are shown only when the caller asks for them and the
                // configuration also enables ShowMatches.
                bool showMatchFlag = showMatchingRecords && watchListConfiguration.ShowMatches;
                if (!ExecuteSpecifiedWatchListCheck(useRelaxedCheck, showMatchFlag, actionResults, dbChecker))
                {
                    isCheckOk = false;
                }
            }

            // Reached when the database check ran and gave neither plain match result: a database
            // failure, a missing checker or a denied person. The online check is then skipped and the
            // XML so far is returned. With database checking off the default code passes on.
            if (actionResults.DatabaseResultCode != WatchListResultCodes.PersonNotOnWatchList
                && actionResults.DatabaseResultCode != WatchListResultCodes.PersonOnWatchListAllowed)
            {
                resultXml = actionResults.WriteXml();
                return isCheckOk;
            }

            if (watchListConfiguration.CheckOnlineWatchList)
            {
                // Reached only after the database gate above, so an online failure leaves any
                // database results already in actionResults unchanged.
                bool showMatchFlag = showMatchingRecords && watchListConfiguration.ShowMatches;
                if (!ExecuteSpecifiedWatchListCheck(useRelaxedCheck, showMatchFlag, actionResults, onlineChecker))
                {
                    isCheckOk = false;
                }
            }

            resultXml = actionResults.WriteXml();
            return isCheckOk;
        }

        /// <summary>
        /// Parses configurationXml again and passes the setups from that fresh copy to the
        /// checkers, not the ones used in SetWatchListData. A failure is always recorded under the
        /// database result code, even when only the online fields are missing.
        /// </summary>
        private bool AreRequiredFieldsEntered(string configurationXml, WatchListConfiguration watchListConfiguration, ActionResults actionResults, IWatchListChecker dbChecker, IWatchListChecker onlineChecker)
        {
            var searchedFields = new List<string>();
            bool isEnough = true;

            var testConfiguration = GetWatchListConfigFromXml(configurationXml);
            if (watchListConfiguration.CheckDatabaseWatchList)
            {
                // isEnough starts as true, so a plain assignment here gives the same result as the
                // &= used below.
                isEnough = dbChecker.AreRequiredFieldsEntered(testConfiguration.DatabaseWatchListSetup, searchedFields);
            }
            if (watchListConfiguration.CheckOnlineWatchList)
            {
                // The &= still calls the online checker after a database failure, so both checkers
                // add their missing fields to searchedFields.
                isEnough &= onlineChecker.AreRequiredFieldsEntered(testConfiguration.OnlineWatchListSetup, searchedFields);
            }

            if (!isEnough)
            {
                // Replaces the list shared with the checkers by the missing-field names gathered
                // here.
                actionResults.SearchedFields = searchedFields;
                actionResults.DatabaseResultCode = WatchListResultCodes.RequiredFieldsMissing;
            }

            return isEnough;
        }

        /// <summary>
        /// Returns true when neither list is enabled, since only enabled lists are tested.
        /// </summary>
        public bool AreSettingsConfigured(string configurationXml)
        {
            var watchListConfiguration = GetWatchListConfigFromXml(configurationXml);
            if (watchListConfiguration == null)
            {
                return false;
            }

            bool flag = true;
            if (watchListConfiguration.CheckDatabaseWatchList)
            {
                flag = watchListConfiguration.DatabaseWatchListSetup.AreConnectionSettingsConfigured();
            }

            if (watchListConfiguration.CheckOnlineWatchList)
            {
                // The && skips the online test once the database settings have failed.
                flag = flag && watchListConfiguration.OnlineWatchListSetup.AreConnectionSettingsConfigured();
            }

            return flag;
        }

        /// <summary>
        /// configurationXml is changed only when the dialog closes with OK; otherwise the caller's
        /// string stays as it was.
        /// </summary>
        public bool ShowConfigurationUi(ref string configurationXml, string cardSourceProperitesXml)
        {
            var watchListConfiguration = GetWatchListConfigFromXml(configurationXml);
            var cardSourceProperites = GetCardSourcePropertiesFromXml(cardSourceProperitesXml);

            // A null or empty configuration means a first-time setup, so database fields are
            // mapped automatically from the card source fields before the dialog opens.
            if (string.IsNullOrEmpty(configurationXml))
            {
                watchListConfiguration.DatabaseWatchListSetup.AutoMapFields(cardSourceProperites.CardSourceDatabaseFields);
            }

            using (var watchListConfigurationDialog = new WatchListConfigurationDialog())
            {
                watchListConfigurationDialog.InitializeDialog(watchListConfiguration, cardSourceProperites);
                watchListConfigurationDialog.ShowDialog();

                bool dialogResult = watchListConfigurationDialog.DialogResult == DialogResult.OK;
                if (dialogResult)
                {
                    // The edited configuration is serialized back into the ref parameter, which
                    // then replaces the parsed defaults for the caller.
                    watchListConfiguration = watchListConfigurationDialog.GetWatchListConfiguration();
                    configurationXml = watchListConfiguration.WriteXml();
                }

                watchListConfigurationDialog.Dispose();

                return dialogResult;
            }
        }

        /// <summary>
        /// A list type that is disabled, or that GetCheckerForWatchListType does not map, leaves
        /// its checker null. The ?. calls then skip loading its data.
        /// </summary>
        private void SetWatchListData(WatchListConfiguration watchListConfiguration, string recordDataXml, List<string> searchableFields, out IWatchListChecker dbChecker, out IWatchListChecker onlineChecker)
        {
            dbChecker = null;
            onlineChecker = null;
            if (watchListConfiguration.CheckDatabaseWatchList)
            {
                dbChecker = GetCheckerForWatchListType(WatchListTypes.DbWatchList);
                dbChecker?.SetInstanceData(watchListConfiguration.DatabaseWatchListSetup, recordDataXml, searchableFields);
            }

            if (watchListConfiguration.CheckOnlineWatchList)
            {
                // The online provider comes from the configuration, while the database checker
                // type is fixed.
                onlineChecker = GetCheckerForWatchListType(watchListConfiguration.OnlineWatchListType);
                onlineChecker?.SetInstanceData(watchListConfiguration.OnlineWatchListSetup, recordDataXml, searchableFields);
            }
        }

        /// <summary>
        /// Returns false for a null checker, for a check that reports failure, or for an exception
        /// that HandleException does not ask to rethrow.
        /// </summary>
        private bool ExecuteSpecifiedWatchListCheck(bool useRelaxedCheck, bool showMatchingRecord, ActionResults actionResults, IWatchListChecker watchListChecker)
        {
            if (watchListChecker == null)
            {
                return false;
            }

            try
            {
                if (!watchListChecker.ExecuteWatchlistCheck(useRelaxedCheck, showMatchingRecord, actionResults))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // HandleException runs before the result codes are set. The error message and the
                // ErrorOccured code are therefore recorded on actionResults even when the
                // exception is rethrown.
                bool rethrow = e.HandleException();

                // The checker's own WatchListType chooses the fields, so one failing online check
                // never overwrites the database error.
                if (watchListChecker.WatchListType == WatchListTypes.DbWatchList)
                {
                    actionResults.DatabaseErrorMessage = e.Message;
                    actionResults.DatabaseResultCode = WatchListResultCodes.ErrorOccured;
                }
                else
                {
                    actionResults.OnlineErrorMessage = e.Message;
                    actionResults.OnlineResultCode = WatchListResultCodes.ErrorOccured;
                }

                if (rethrow)
                {
                    throw;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each list type to the Instance of a WatchListDriverManager closed over that
        /// provider's settings, search data, setup and driver types.
        /// </summary>
        private static IWatchListChecker GetCheckerForWatchListType(WatchListTypes watchListType)
        {
            switch (watchListType)
            {
                case WatchListTypes.DbWatchList:
                    return WatchListDriverManager<DbWatchListConnectionSettings, DbWatchListSearchData, DbWatchListSetup, DriverManager, Driver>.Instance;
                case WatchListTypes.FirstAdvantage:
                    return WatchListDriverManager<FirstAdvantageConnectionSettings, FirstAdvantageSearchData, FirstAdvantageSetup, FirstAdvantage.DriverManager, FirstAdvantage.Driver>.Instance;
                case WatchListTypes.MkDenial:
                    return WatchListDriverManager<MkDenialConnectionSettings, MkDenialSearchData, MkDenialSetup, MKDenial.DriverManager, MKDenial.Driver>.Instance;
                case WatchListTypes.AmberRoad:
                    return WatchListDriverManager<AmberRoadConnectionSettings, AmberRoadSearchData, AmberRoadSetup, AmberRoad.DriverManager, AmberRoad.Driver>.Instance;
                case WatchListTypes.DataDiver:
                    return WatchListDriverManager<DataDiverConnectionSettings, DataDiverSearchData, DataDiverSetup, DataDiver.DriverManager, DataDiver.Driver>.Instance;
                // Unmapped types give null, which ExecuteSpecifiedWatchListCheck treats as a
                // failed check.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Always returns an object. If parsing throws and HandleException does not rethrow, the
        /// caller gets the defaults plus whatever ReadXml managed to fill before the exception.
        /// </summary>
        private WatchListConfiguration GetWatchListConfigFromXml(string configXml)
        {
            var watchListConfiguration = new WatchListConfiguration();
            try
            {
                // The tag is tested on the raw string before ReadXml, and its presence decides
                // whether the SearchData elements are read separately below.
                bool hasSearchData = StringHelper.IsXmlTagPresent(configXml, "size");
                watchListConfiguration.ReadXml(configXml);

                // A setup flagged as pointing at the Dalladex server has its connection info
                // replaced by the linked group-tables connection, so any stored connection values
                // for that case are not used.
                if (watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.IsVeldaVio)
                {
                    watchListConfiguration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo = Desktop.Common.Services.ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
                }

                if (hasSearchData)
                {
                    // The setup writes its element as DbWatchListSetup; the older tag is read as well.
                    string databaseSetupXml = StringHelper.ReadTagValue(configXml, DbWatchListSetup.DefaultDbXmlTagText);
                    if (string.IsNullOrEmpty(databaseSetupXml))
                        databaseSetupXml = StringHelper.ReadTagValue(configXml, "DatabaseWatchListSetup");
                    // SearchData is taken from inside the setup element, so only the database
                    // setup's own search data is read here.
                    string databaseSearchDataElement = StringHelper.ReadTagValue(databaseSetupXml, "SearchData");
                    watchListConfiguration.DatabaseWatchListSetup.ReadSearchData(databaseSearchDataElement);

                    // The online setup is read only under its single tag name, with no fallback as
                    // for the database setup.
                    string onlineSetupXml = StringHelper.ReadTagValue(configXml, "OnlineWatchListSetup");
                    string onlineSearchDataElement = StringHelper.ReadTagValue(onlineSetupXml, "SearchData");
                    watchListConfiguration.OnlineWatchListSetup.ReadSearchData(onlineSearchDataElement);
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }

            return watchListConfiguration;
        }

        /// <summary>
        /// A null or empty string gives default properties without parsing. Parse errors that
        /// HandleException does not rethrow also return the defaults or a partly read object.
        /// </summary>
        private CardSourceProperties GetCardSourcePropertiesFromXml(string propertiesXml)
        {
            var cardSourceProperties = new CardSourceProperties();

            if (string.IsNullOrEmpty(propertiesXml))
                return cardSourceProperties;

            try
            {
                cardSourceProperties.ReadXml(propertiesXml);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }

            return cardSourceProperties;
        }
    }
}
