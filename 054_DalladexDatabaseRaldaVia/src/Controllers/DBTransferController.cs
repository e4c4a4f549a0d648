/*
 * Runs a database-to-database transfer through DbTransferServices and reports its progress in a
 * modal StatusWindow. TransferData creates and shows that window, passing this controller in as
 * its IStatusWindowController. StartProcess uses the window, so TransferData must have created it
 * first. StartProcess wires private handlers to the service's events and runs the transfer with
 * settings built from the raw connection strings and a mapping XML file. The handlers turn table
 * and record events into progress-bar and log updates. Connection errors, adapter errors and
 * cancel requests are passed on through this controller's own public events.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database.DataTransfer;
using Dalladex.Database.Extensions;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;



namespace Dalladex.Database.RaldaVia.Controllers
{
    public class DbTransferController : IStatusWindowController
    {
        #region Delegates
        public delegate void TransferCompleteDelegate();
        public delegate void ConnectionErrorDelegate(DbTransferServicesEventArgs e);
        public delegate void TransferCancelDelegate(DbTransferServicesEventArgs e);
        #endregion

        #region Events
        public event TransferCompleteDelegate TransferCompleteEvent;
        public event ConnectionErrorDelegate ConnectionErrorEvent;
        /// <summary>
        /// Subscribers can set Cancel on the event args they receive, and OnTransferCancelEvent
        /// reads it back after they run.
        /// </summary>
        public event TransferCancelDelegate TransferCancelEvent;
        #endregion


        #region Constants
        ///<summary>Password used by the Internal Dalladex Server if in access</summary>
        internal const string DalladexAccessPassword = "<ACCESS_DATABASE_PASSWORD>";

        ///<summary>Connection string to use for the Internal Dalladex Server</summary>
        public const string InternalVeldaVioConnectionString =
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1}";

        /// <summary>
        /// Provider invariant name paired with InternalVeldaVioConnectionString, whose {0} takes
        /// the data source and {1} the database password.
        /// </summary>
        public const string InternalVeldaVioConnectionProviderName = "System.Data.OleDb";

        ///<summary>Connection string to use for the External Dalladex Server</summary>
        public const string ExternalVeldaVioConnectionString =
            "Data Source={0}\\Dalladex;Initial Catalog=Dalladex;User ID={1};Password={2}";

        ///<summary>Provider name to use for the External Dalladex Server</summary>
        public const string ExternalVeldaVioConnectionProviderName = "System.Data.SqlClient";


        ///<summary>Transfer mapping xml file</summary>
        private const string TransferMappingXmlFile = "TransferMapping.xml";
        #endregion

        #region Private Member Fields
        /// <summary>
        /// Created by TransferData and used by every progress handler and by StartProcess, so it is
        /// null until TransferData has run.
        /// </summary>
        StatusWindow _statusWindow;
        /// <summary>
        /// Counts AfterCurrentRecord events for the current table. It is reset when each table
        /// starts and reported when that table ends.
        /// </summary>
        int _recordsProcessed;

        /// <summary>
        /// Set by a validation failure and cleared only at the start of StartProcess. Once set, it
        /// hides the per-table record-count line for the rest of that run.
        /// </summary>
        bool _validationError;
        #endregion

        #region Public Properties
        /// <summary>
        /// The Raw strings are what get validated and handed to the transfer. The Display strings
        /// are not read anywhere in this class.
        /// </summary>
        public string SourceProviderName { get; set; }
        public string RawSourceConnectionString { get; set; }
        public string DisplaySourceConnectionString { get; set; }

        public string DestinationProviderName { get; set; }
        public string RawDestinationConnectionString { get; set; }
        public string DisplayDestinationConnectionString { get; set; }

        /// <summary>
        /// Server name, user and password are parsed again from the raw destination string on every
        /// read.
        /// </summary>
        public string DestinationServerName => DatabaseExtension.GetServerName(RawDestinationConnectionString);
        public string DestinationUserId => DatabaseExtension.GetUser(RawDestinationConnectionString);
        public string DestinationPassword => DatabaseExtension.GetPassword(RawDestinationConnectionString);

        /// <summary>
        /// Holds the result of the service's TransferData. It stays false if StartProcess throws
        /// before that call returns.
        /// </summary>
        public bool TransferSuccess { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Starts every string as empty rather than null, so validation and the parsing properties
        /// get a value even before the caller sets them.
        /// </summary>
        public DbTransferController()
        {
            SourceProviderName = string.Empty;
            RawSourceConnectionString = string.Empty;
            DisplaySourceConnectionString = string.Empty;

            DestinationProviderName = string.Empty;
            RawDestinationConnectionString = string.Empty;
            DisplayDestinationConnectionString = string.Empty;


            _recordsProcessed = 0;

            TransferSuccess = false;
        }
        #endregion


        #region Public Routines
        /// <summary>
        /// ShowDialog blocks until the window closes, and the transfer itself is started from
        /// StartProcess. The close-button handler is attached before the window is shown and
        /// detached in finally. An exception is rethrown only when HandleException returns true;
        /// otherwise it is swallowed and the method returns normally.
        /// </summary>
        public void TransferData(IWin32Window owner)
        {
            try
            {
                _statusWindow = new StatusWindow(this, "RaldaVia Tool".Translate());
                _statusWindow.Init();
                _statusWindow.CloseButtonEvent += StatusWindowCloseButtonEvent;
                _statusWindow.Resize(400,400);

                _statusWindow.ShowDialog(owner);

                return;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                _statusWindow.CloseButtonEvent -= StatusWindowCloseButtonEvent;
            }
        }

        /// <summary>
        /// Checks the raw source string against the source provider through the shared service; the
        /// Display string plays no part.
        /// </summary>
        public bool IsValidSourceString()
        {
            return DbTransferServices.Instance().IsValidConnectionString(SourceProviderName, RawSourceConnectionString);
        }

        public bool IsValidDestinationString()
        {
            return DbTransferServices.Instance().IsValidConnectionString(DestinationProviderName, RawDestinationConnectionString);
        }
        #endregion


        #region Support Routines
        /// <summary>
        /// Built fresh for each run. The table mapping is loaded from TransferMapping.xml in the
        /// common library folder into the DataMappingInfo of the new object.
        /// </summary>
        private DataTransferInfo GetDataTransferInfo()
        {
            DataTransferInfo transferInfo = new DataTransferInfo
                                                {
                                                    SourceProviderName = SourceProviderName,
                                                    SourceConnectionString = RawSourceConnectionString,
                                                    DestinationProviderName = DestinationProviderName,
                                                    DestinationConnectionString = RawDestinationConnectionString
                                                };
            DbTransferServices.LoadTransferMapping(Path.Combine(AppFolderPaths.GetCommonLibraryFolder(), TransferMappingXmlFile), transferInfo.DataMappingInfo);

            return transferInfo;
        }

        protected virtual void OnTransferCompleteEvent()
        {
            if (TransferCompleteEvent != null)
            {
                TransferCompleteEvent();
            }
        }

        protected virtual void OnConnectionErrorEvent(DataTransferInfo dataTransferInfo, bool isSourceError)
        {
            if (ConnectionErrorEvent != null)
            {
                ConnectionErrorEvent(new DbTransferServicesEventArgs{DataTransferInfo = dataTransferInfo, IsSourceError = isSourceError});
            }
        }

        /// <summary>
        /// Returns false when nobody is subscribed. Otherwise it returns whatever e.Cancel holds
        /// after every handler has run.
        /// </summary>
        protected virtual bool OnTransferCancelEvent(DbTransferServicesEventArgs e)
        {
            bool result = false;

            if (TransferCancelEvent != null)
            {
                TransferCancelEvent(e);
                result = e.Cancel;
            }

            return result;
        }
        #endregion

        #region DB Tranfer Services
        /// <summary>
        /// Sizes the primary bar from 0 to MaxSourceIndex with step 1. It sets the secondary bar to
        /// 0..0 until the first record event gives it a real maximum.
        /// </summary>
        void TransferServicesBeforeTransferProcessEvent(object sender, DbTransferServicesEventArgs e)
        {
            _statusWindow.SetPrimaryProgressBarLabel(string.Empty);
            _statusWindow.SetPrimaryProgressBarMinimum(0);
            _statusWindow.SetPrimaryProgressBarMaximum(e.MaxSourceIndex);
            _statusWindow.SetPrimaryProgressBarStep(1);
            _statusWindow.SetPrimaryProgressBarValue(0);

            _statusWindow.SetSecondaryProgressBarLabel(string.Empty);
            _statusWindow.SetSecondaryProgressBarMinimum(0);
            _statusWindow.SetSecondaryProgressBarMaximum(0);
            _statusWindow.SetSecondaryProgressBarStep(1);
            _statusWindow.SetSecondaryProgressBarValue(0);

            string statusMsg = "Transfer Started...".Translate() + Environment.NewLine;
            _statusWindow.AppendLogTextBox(statusMsg);
        }

        /// <summary>
        /// The final label is chosen by the service's IsCancelled flag, so a cancelled run reads
        /// "Data Transfer Cancelled" and any other run reads "Transfer Successful".
        /// </summary>
        void TransferServicesAfterTransferProcessEvent(object sender, DbTransferServicesEventArgs e)
        {
            _statusWindow.SetPrimaryProgressBarLabel(DbTransferServices.Instance().IsCancelled 
                ? "Data Transfer Cancelled".Translate()
                : "Transfer Successful".Translate());
            
            _statusWindow.SetSecondaryProgressBarLabel(string.Empty);
            _statusWindow.SetSecondaryProgressBarValue(0);

            string statusMsg = "Transfer Finished.".Translate() + Environment.NewLine;
            _statusWindow.AppendLogTextBox(statusMsg);
        }

        /// <summary>
        /// Applies this event's MaxSourceIndex to the primary bar again.
        /// </summary>
        void TransferServicesBeforeTransferEvent(object sender, DbTransferServicesEventArgs e)
        {
            _statusWindow.SetPrimaryProgressBarMaximum(e.MaxSourceIndex);
        }

        void TransferServicesAfterTransferEvent(object sender, DbTransferServicesEventArgs e)
        {
        }

        /// <summary>
        /// The label shows one name when the source and destination table names match. For example,
        /// "Orders"/"Orders" gives "Orders" and "Ord"/"Orders" gives "Ord/Orders". IsTransferEvent
        /// chooses between the transfer wording and the truncate wording. Translate is given the
        /// table name, the current index and the table count for the three &lt;ST&gt; markers.
        /// </summary>
        void TransferServicesBeforeCurrentTableEvent(object sender, DbTransferServicesEventArgs e)
        {
            _recordsProcessed = 0;

            string srcTableName = e.DataTransferInfo.CurrentSourceTableName;
            string destTableName = e.DataTransferInfo.CurrentDestinationTableName;
            string tableName = srcTableName.Equals(destTableName) 
                ? srcTableName
                : srcTableName + "/" + destTableName;
            
            string primaryLabel = (e.IsTransferEvent 
                ? "Tables Transfered (<ST>): <ST> of <ST>"
                : "Tables Truncated (<ST>): <ST> of <ST>").Translate(
                    tableName, e.CurrentIndex.ToString(), e.MaxSourceIndex.ToString());
            _statusWindow.SetPrimaryProgressBarLabel(primaryLabel);
            // The primary bar moves one step per table, and the secondary bar is cleared for that
            // table's records.
            _statusWindow.IncrementPrimaryProgressBar();

            _statusWindow.SetSecondaryProgressBarLabel(string.Empty);
            _statusWindow.SetSecondaryProgressBarValue(0);

            string statusMsg = (e.IsTransferEvent 
                ? "Transferring Table: <ST>..."
                : "Truncating Table: <ST>...").Translate(tableName);
            _statusWindow.AppendLogTextBox(statusMsg);
        }

        /// <summary>
        /// Once a validation error has happened, nothing more is logged here. For truncate events
        /// the count is passed in, but the "Truncated." text has no marker to hold it.
        /// </summary>
        void TransferServicesAfterCurrentTableEvent(object sender, DbTransferServicesEventArgs e)
        {
            if (!_validationError)
            {
                string statusMsg = (e.IsTransferEvent 
                    ? "<ST> Records Processed."
                    : "Truncated.").Translate(_recordsProcessed.ToString()) + Environment.NewLine;
                _statusWindow.AppendLogTextBox(statusMsg);
            }
        }

        void TransferServicesBeforeCurrentRecordEvent(object sender, DbTransferServicesEventArgs e)
        {
        }

        /// <summary>
        /// The secondary maximum is set again on every record from MaxSourceIndex. For example,
        /// with 50 records, the third event leaves the bar at 3 of 50 and the label at "Records
        /// Transferred: 3 of 50".
        /// </summary>
        void TransferServicesAfterCurrentRecordEvent(object sender, DbTransferServicesEventArgs e)
        {
            _recordsProcessed++;

            string secondaryLabel = ("Records Transfered: <ST> of <ST>").Translate(e.CurrentIndex.ToString(), e.MaxSourceIndex.ToString());
            _statusWindow.SetSecondaryProgressBarLabel(secondaryLabel);
            _statusWindow.SetSecondaryProgressBarMaximum(e.MaxSourceIndex);
            _statusWindow.IncrementSecondaryProgressBar();
        }

        /// <summary>
        /// Connection errors and adapter errors both surface through this controller's
        /// ConnectionErrorEvent, with IsSourceError copied across.
        /// </summary>
        void TransferServicesConnectionErrorEvent(object sender, DbTransferServicesEventArgs e)
        {
            OnConnectionErrorEvent(e.DataTransferInfo, e.IsSourceError);
        }

        void TransferServicesAdapterErrorEvent(object sender, DbTransferServicesEventArgs e)
        {
            OnConnectionErrorEvent(e.DataTransferInfo, e.IsSourceError);
        }

        /// <summary>
        /// With 10 source and 8 destination records the log gets "VALIDATION FAILURE", then a new
        /// line with "\tSource Record Count: 10", then a new line with "\tDestinationRecordCount:
        /// 8", then a line break.
        /// </summary>
        void TransferServicesValidationErrorEvent(object sender, DbTransferServicesEventArgs e)
        {
            _validationError = true;
            string statusMsg = ("VALIDATION FAILURE<ST>Source Record Count: <ST>DestinationRecordCount: <ST>").Translate(Environment.NewLine + "\t", e.MaxSourceIndex + Environment.NewLine + "\t", e.MaxDestinationIndex + Environment.NewLine);
            _statusWindow.AppendLogTextBox(statusMsg);
        }

        void TransferServicesTransferCancelEvent(object sender, DbTransferServicesEventArgs e)
        {
            bool result = OnTransferCancelEvent(e);
            // The processing flag follows the subscriber's answer: true when the cancel request was
            // withdrawn (e.Cancel), so the transfer goes on.
            _statusWindow.IsProcessingInfo = result;
        }

        /// <summary>
        /// Clears the processing flag and asks the shared service to cancel. The CancelEventArgs is
        /// left untouched, so closing is not blocked here.
        /// </summary>
        void StatusWindowCloseButtonEvent(object sender, CancelEventArgs e)
        {
            _statusWindow.IsProcessingInfo = false;
            DbTransferServices.Instance().CancelTransfer();
        }

        /// <summary>
        /// Reset supplies the service used for this run. Its handlers are attached before the
        /// transfer and removed in finally, so they do not stay attached whether the run ends
        /// normally or by exception.
        /// </summary>
        public void StartProcess()
        {
            DbTransferServices dbTransferService = DbTransferServices.Reset();
            try
            {
                dbTransferService.BeforeTransferProcessEvent += TransferServicesBeforeTransferProcessEvent;
                dbTransferService.AfterTransferProcessEvent += TransferServicesAfterTransferProcessEvent;
                dbTransferService.BeforeTransferEvent += TransferServicesBeforeTransferEvent;
                dbTransferService.AfterTransferEvent += TransferServicesAfterTransferEvent;
                dbTransferService.BeforeCurrentTableEvent += TransferServicesBeforeCurrentTableEvent;
                dbTransferService.AfterCurrentTableEvent += TransferServicesAfterCurrentTableEvent;
                dbTransferService.BeforeCurrentRecordEvent += TransferServicesBeforeCurrentRecordEvent;
                dbTransferService.AfterCurrentRecordEvent += TransferServicesAfterCurrentRecordEvent;
                dbTransferService.ConnectionErrorEvent += TransferServicesConnectionErrorEvent;
                dbTransferService.AdapterErrorEvent += TransferServicesAdapterErrorEvent;
                dbTransferService.ValidationErrorEvent += TransferServicesValidationErrorEvent;
                dbTransferService.TransferCancelEvent += TransferServicesTransferCancelEvent;

                // Clears any validation failure left over from a previous run, so record counts
                // are logged again.
                _validationError = false;
                _statusWindow.IsProcessingInfo = true;

                // The transfer runs synchronously on this call, and every handler above fires
                // while it is running.
                TransferSuccess = dbTransferService.TransferData(GetDataTransferInfo());

                // Raised whether TransferSuccess is true or false, but skipped if the transfer
                // throws.
                OnTransferCompleteEvent();

                _statusWindow.IsProcessingInfo = false;
                return;
            }
            catch (Exception e)
            {
                // Same policy as TransferData: the exception is rethrown only when HandleException
                // returns true. When it is swallowed, IsProcessingInfo is not cleared on this
                // path.
                if (e.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                dbTransferService.BeforeTransferProcessEvent -= TransferServicesBeforeTransferProcessEvent;
                dbTransferService.AfterTransferProcessEvent -= TransferServicesAfterTransferProcessEvent;
                dbTransferService.BeforeTransferEvent -= TransferServicesBeforeTransferEvent;
                dbTransferService.AfterTransferEvent -= TransferServicesAfterTransferEvent;
                dbTransferService.BeforeCurrentTableEvent -= TransferServicesBeforeCurrentTableEvent;
                dbTransferService.AfterCurrentTableEvent -= TransferServicesAfterCurrentTableEvent;
                dbTransferService.BeforeCurrentRecordEvent -= TransferServicesBeforeCurrentRecordEvent;
                dbTransferService.AfterCurrentRecordEvent -= TransferServicesAfterCurrentRecordEvent;
                dbTransferService.ConnectionErrorEvent -= TransferServicesConnectionErrorEvent;
                dbTransferService.AdapterErrorEvent -= TransferServicesAdapterErrorEvent;
                dbTransferService.ValidationErrorEvent -= TransferServicesValidationErrorEvent;
                dbTransferService.TransferCancelEvent -= TransferServicesTransferCancelEvent;
            }
        }
        #endregion
    }
}
