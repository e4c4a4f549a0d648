/*
 * Runs one sync with a modal status window. StartSyncTask stores the chosen direction and shows a
 * new StatusWindow built around this controller. StartProcess hooks the window's close button and
 * the service's log, cancel and cancel-button events, then calls SyncData. SyncData takes the
 * device sync lock, runs the export or import on the shared MobileSyncServices instance, turns its
 * error code into a message and shows it. Progress events redraw the two bars and feed the log
 * box. The two cancellation flags carry a close-button press through a Yes/No confirmation into
 * the service's work.
 */
using SyneRa.Exceptions;
using SyneRa.ProgressBar;
using Dalladex.Desktop.Common.Views;
using Dalladex.VeldaVio;
using Dalladex.MobileSync.Services;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using static Dalladex.UiLocalization.UiLocalizationUtilities;

namespace Dalladex.MobileSync.Controllers
{
    /// <summary>
    /// Holds the per-run state that the service callbacks read and write: the task, the window, and
    /// the cancellation flags.
    /// </summary>
    internal class SyncTaskController :
        IStatusWindowController
    {
        /// <summary>
        /// Passed to the service export as exportAllCardSources; true re-exports every card source
        /// listed in the device's sync info, false only the selected one.
        /// </summary>
        public bool ExportAllCardSources { get; set; }

        /// <summary>
        /// Passed to the service import; per the service, -1 imports the log entries of every card
        /// source.
        /// </summary>
        public int SyncLogForCardSourceId { get; set; }

        /// <summary>
        /// Only text: it fills the "Importing log entries for" and "Updating customer data for"
        /// step labels, and the ImportFailed label when the import reports failure.
        /// </summary>
        public string SyncLogForCardSourceName { get; set; }

        /// <summary>
        /// Both flags start false, and StartSyncTask and StartProcess clear them again, so a
        /// controller can be reused across runs.
        /// </summary>
        public SyncTaskController()
        {
            _isTaskCancelled = false;
            _hasUserConfirmedTaskCancellation = false;
        }

        public void StartSyncTask(IWin32Window owner, ESyncStatusDialogTask task)
        {
            try
            {
                // Stored before the window exists because SyncData chooses the service call from
                // it, and the cancel confirmation chooses its wording from it.
                _task = task;

                _isTaskCancelled = false;
                _hasUserConfirmedTaskCancellation = false;

                // A new window each call, given this controller, so no state from an earlier run's
                // window carries over.
                _statusWindow = new StatusWindow(this, Translate("Synchronize Data"));
                _statusWindow.Init();

                _statusWindow.SetSecondaryProgressBarLabel(Translate("Task Status"));
                _statusWindow.SetPrimaryProgressBarLabel(Translate("Overall Status"));

                _statusWindow.Resize(400, 400);

                // ShowDialog blocks until the window closes, so StartSyncTask returns only after
                // the run and its result message are done.
                _statusWindow.ShowDialog(owner);
            }
            catch (Exception exc)
            {
                // Exceptions are rethrown only when HandleException returns true; otherwise the
                // failure ends here and StartSyncTask returns normally.
                if (exc.HandleException()) throw;
            }
        }

        /// <summary>
        /// The direction picked in StartSyncTask; SyncData and ShowConfirmCancellationDialog both
        /// branch on it.
        /// </summary>
        private ESyncStatusDialogTask _task;

        private StatusWindow _statusWindow;
        /// <summary>
        /// Set by a close-button press and read when the service asks whether to stop; it is
        /// cleared if the user then answers No.
        /// </summary>
        private bool _isTaskCancelled;
        /// <summary>
        /// Becomes true once the user answers Yes, after which CheckForCancelTask stops asking and
        /// keeps reporting the cancel.
        /// </summary>
        private bool _hasUserConfirmedTaskCancellation;

        /// <summary>
        /// Subscribes to the progress events, takes the lock, runs one direction, logs completion,
        /// resets the bars and shows the outcome. The subscriptions and the lock are released in
        /// the finally block even when the service throws.
        /// </summary>
        private void SyncData()
        {
            var resultMessage = string.Empty;
            var errorCode = MobileSyncServices.ErrorCodes.Unknown;

            var mobileSyncServices = MobileSyncServices.Instance();
            // The service is one shared instance, so handlers added here would pile up across runs
            // without the matching removals in finally; a second run would then draw every step
            // twice.
            mobileSyncServices.PrimaryProgressBarEvent += MobileSyncServicesPrimaryProgressBarEvent;
            mobileSyncServices.SecondaryProgressBarEvent += MobileSyncServicesSecondaryProgressBarEvent;

            try
            {
                _statusWindow.AppendLogTextBox(GetTextDescriptionOfTaskAction(ETaskActions.TaskStarted) + Environment.NewLine);

                // One lock result gates both directions. It is false when no device is connected,
                // the device app is running, or the lock file cannot be created; each case then
                // goes to an error box without calling the service.
                var canExportData = MobileSyncServices.Instance().CreateSyncLock();

                // There is no default branch: any other value leaves errorCode Unknown and an
                // empty message, which ShowSyncResultMessage shows in the error box.
                switch (_task)
                {
                    case ESyncStatusDialogTask.ExportDataToDevice:
                        if (canExportData == false)
                        {
                            resultMessage = Translate("Unable to export data to the mobile device.");
                            errorCode = MobileSyncServices.ErrorCodes.UnableToExportData;
                            break;
                        }

                        errorCode = ExportDataToDevice(out resultMessage);
                        break;

                    case ESyncStatusDialogTask.ImportDataFromDevice:
                        if (canExportData == false)
                        {
                            resultMessage = Translate("Unable to import data from the device.");
                            errorCode = MobileSyncServices.ErrorCodes.UnableToImportData;
                            break;
                        }

                        errorCode = ImportDataFromDevice(out resultMessage);
                        break;
                }

                // Logged after every branch, including failure and cancel, so the log always ends
                // with the completion line.
                _statusWindow.AppendLogTextBox(GetTextDescriptionOfTaskAction(ETaskActions.TaskCompleted) + Environment.NewLine);

                // The labels are reset before the message box opens, because MessageBox.Show
                // blocks until the user dismisses it.
                ResetDalladexProgressBar(true);
                ShowSyncResultMessage(errorCode, resultMessage);
            }
            finally
            {
                mobileSyncServices.PrimaryProgressBarEvent -= MobileSyncServicesPrimaryProgressBarEvent;
                mobileSyncServices.SecondaryProgressBarEvent -= MobileSyncServicesSecondaryProgressBarEvent;
                // Removing the lock file in finally lets the device app start again, even when the
                // run threw.
                MobileSyncServices.Instance().DeleteSyncLock();
            }
        }

        /// <summary>
        /// Calls the service export and maps its code to a message. The code itself is returned
        /// unchanged so ShowSyncResultMessage can pick the caption and icon.
        /// </summary>
        private MobileSyncServices.ErrorCodes ExportDataToDevice(out string exportResultMessage)
        {
            var exceptionMessages = string.Empty;

            if (MobileSyncServices.Instance() == null)
            {
                exportResultMessage = Translate("Unable to export data to the mobile device.");
                return MobileSyncServices.ErrorCodes.UnableToCreateMobileDataManager;
            }

            // upgradeDatabases is false, so the device database is kept; the service falls back to
            // the template only when the device has none.
            var result = MobileSyncServices.Instance().ExportDataToDevice(ExportAllCardSources, false);

            switch (result)
            {
                case MobileSyncServices.ErrorCodes.Success:
                    exportResultMessage = Translate("Data was exported to the mobile device successfully.");
                    break;

                case MobileSyncServices.ErrorCodes.CompletedWithErrors:
                    exportResultMessage = Translate("Data was exported to the mobile device with errors -- see transfer log for details.");
                    break;

                case MobileSyncServices.ErrorCodes.DatabaseTypeNotSupported:
                    exportResultMessage = Translate("Export Failed: ") + Translate("Database is not supported at this time");
                    break;

                case MobileSyncServices.ErrorCodes.UnableToCopyDatabaseToDevice:
                    exportResultMessage = Translate("Export Failed: ") + Translate("Could not copy database to mobile device.");
                    break;

                case MobileSyncServices.ErrorCodes.TaskCancelled:
                    exportResultMessage = Translate("The data export task was cancelled.");
                    break;

                case MobileSyncServices.ErrorCodes.RecordLookupFieldValuesNotUnique:
                    // The service reloads the originally selected card source before it returns,
                    // so this is that source's barcode key field, even in export-all mode.
                    var uniqueRecordIdentFieldName = VeldaVioDataManager.Instance().SelectedCardSource.PgKeyFields.BarcodeField;
                    exportResultMessage = Translate("Unable to export records. The database field, '<ST>', is designated as the unique record identifier field but contains duplicate values. Remove any duplicate values and try again.", uniqueRecordIdentFieldName);
                    break;

                // Covers UnableToExportData, UnableToCopyDatabaseFromDevice (which the service
                // export can also return) and Unknown.
                default:
                    exportResultMessage = Translate("Unable to export data to the mobile device.");
                    break;
            }

            if (string.IsNullOrEmpty(exceptionMessages) == false)
                exportResultMessage = exportResultMessage + Environment.NewLine + exceptionMessages;

            return result;
        }

        /// <summary>
        /// Mirrors the export mapping for the import direction, using the card source id and name
        /// from the properties.
        /// </summary>
        private MobileSyncServices.ErrorCodes ImportDataFromDevice(out string importResultMessage)
        {
            if (MobileSyncServices.Instance() == null)
            {
                importResultMessage = Translate("Unable to import data from the device.");
                // Only this early path writes to the log box itself; the service's own failures
                // reach the log through progress events.
                _statusWindow.AppendLogTextBox(importResultMessage + Environment.NewLine);
                return MobileSyncServices.ErrorCodes.UnableToCreateMobileDataManager;
            }

            var result = MobileSyncServices.Instance().ImportDataFromDevice(SyncLogForCardSourceId, SyncLogForCardSourceName);

            switch (result)
            {
                case MobileSyncServices.ErrorCodes.Success:
                    importResultMessage = Translate("Data was imported from the mobile device successfully.");
                    break;

                case MobileSyncServices.ErrorCodes.CompletedWithErrors:
                    importResultMessage = Translate("Data imported completed with errors -- see transfer log for details.");
                    break;

                case MobileSyncServices.ErrorCodes.UnableToCopyDatabaseFromDevice:
                    importResultMessage = Translate("Import Failed: ") + Translate("Could not copy database from mobile device.");
                    break;

                case MobileSyncServices.ErrorCodes.TaskCancelled:
                    importResultMessage = Translate("The data import task was cancelled.");
                    break;

                // Covers UnableToImportData, UnableToCopyDatabaseToDevice and Unknown.
                default:
                    importResultMessage = Translate("Unable to import data from the device.");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Success and TaskCancelled get plain boxes. Every other code, CompletedWithErrors
        /// included, gets the error caption and icon.
        /// </summary>
        private static void ShowSyncResultMessage(MobileSyncServices.ErrorCodes result, string resultMessage)
        {
            switch (result)
            {
                case MobileSyncServices.ErrorCodes.Success:
                    MessageBox.Show(resultMessage, Translate("Data Sync Successful"));
                    break;

                case MobileSyncServices.ErrorCodes.TaskCancelled:
                    MessageBox.Show(resultMessage, Translate("Sync Cancelled"));
                    break;

                default:
                    MessageBox.Show(resultMessage, Translate("Data Sync Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// With true, the primary label shows "Sync completed."; with false it goes back to
        /// "Overall Status". Either way the secondary label is cleared.
        /// </summary>
        private void ResetDalladexProgressBar(bool taskCompleted)
        {
            _statusWindow.SetPrimaryProgressBarLabel(taskCompleted ? GetTextDescriptionOfTaskAction(ETaskActions.TaskCompleted) : Translate("Overall Status"));
            _statusWindow.SetSecondaryProgressBarLabel("");
        }

        /// <summary>
        /// Maps a service action and its string arguments to log or label text; any action not
        /// listed yields the empty string. A missing argument throws IndexOutOfRangeException
        /// inside the try, the catch swallows it, and the empty string is returned, so the progress
        /// handlers then log nothing for that event.
        /// </summary>
        private static string GetTextDescriptionOfTaskAction(ETaskActions action, params string[] arguments)
        {
            try
            {
                switch (action)
                {
                    case ETaskActions.TaskStarted:
                        return Translate("Sync started...");

                    case ETaskActions.ImportStarted:
                        return Translate("Import task started...");

                    case ETaskActions.RetrievingDataFromDevice:
                        return Translate("Retrieving mobile device data...");

                    case ETaskActions.ImportingLogEntries:
                        return Translate("Importing log entries for <ST>...", arguments[0]);

                    case ETaskActions.ImportDone:
                        // The counts are compared as strings: "40" and "40" pick the success
                        // wording, and "38" and "40" the ERRORS wording.
                        return (arguments[0] == arguments[1]) ? Translate("Import task completed successfully - imported <ST> of <ST> log entries.", arguments[0], arguments[1])
                            : Translate("Import task completed with ERRORS - imported <ST> of <ST> log entries.", arguments[0], arguments[1]);

                    case ETaskActions.ImportFailed:
                        return Translate("Log import failed <NL>Error: <ST>", arguments[0]);

                    case ETaskActions.ExportStarted:
                        return Translate("Export task started...");

                    case ETaskActions.ExportingRecords:
                        return Translate("Exporting <ST> records...", arguments[0]);

                    case ETaskActions.UpdatingDevice:
                        return Translate("Updating mobile device...");

                    case ETaskActions.ExportDone:
                        return (arguments[0] == arguments[1]) ? Translate("Export task completed succesfully - exported <ST> of <ST> records.", arguments[0], arguments[1])
                            : Translate("Export task completed with ERRORS - exported <ST> of <ST> records.", arguments[0], arguments[1]);

                    case ETaskActions.ExportRecordFailed:
                        return Translate("Export record failed <NL>Record ID: <ST><NL>Error: <ST>", arguments[0], arguments[1]);

                    case ETaskActions.ProcessingRecord:
                        return Translate("Processing Record <ST> of <ST>", arguments[0], arguments[1]);

                    case ETaskActions.TaskCompleted:
                        return Translate("Sync completed.");

                    case ETaskActions.GeneralError:
                        return Translate("Error: <ST>", arguments[0]);

                    case ETaskActions.ValidateDevice:
                        return Translate("Validating mobile device...");

                    case ETaskActions.UpdateSyncSettingsStarted:
                        return Translate("Updating sync settings...");

                    case ETaskActions.SavingSyncSettingsOnDevice:
                        return Translate("Saving sync settings on mobile device...");

                    case ETaskActions.UpdateSyncSettingsFinished:
                        return Translate("Update sync settings finished.");

                    case ETaskActions.CancelTask:
                        return Translate("Cancelling task...");

                    case ETaskActions.ImportCancelled:
                        return Translate("Import task cancelled.");

                    case ETaskActions.ExportCancelled:
                        return Translate("Export task cancelled.");

                    case ETaskActions.UpgradingDatabases:
                        return Translate("Upgrading Databases...");

                    case ETaskActions.UpdatingCustomerData:
                        return Translate("Updating customer data for <ST>...", arguments[0]);
                }
            }
            catch
            {
                //ignore exceptions
            }

            return string.Empty;
        }

        /// <summary>
        /// Answers the service's cancel query. With no close-button press it returns false. On the
        /// first query after a press it asks the user: Yes sets both flags and cancels, No clears
        /// the press so work goes on. Once confirmed, later queries return true without asking
        /// again.
        /// </summary>
        private void CheckForCancelTask(out bool cancelTask)
        {
            if (_isTaskCancelled == false)
            {
                cancelTask = false;
                return;
            }

            if (_hasUserConfirmedTaskCancellation == false)
            {
                ShowConfirmCancellationDialog(out cancelTask);

                // Assigning the answer to both flags is what makes a No forget the press; the user
                // has to click close again to be asked again.
                _isTaskCancelled = cancelTask;
                _hasUserConfirmedTaskCancellation = cancelTask;
            }

            cancelTask = _isTaskCancelled;
            // Processing info stays on while the task continues and goes off once the cancel is
            // confirmed.
            _statusWindow.IsProcessingInfo = !_isTaskCancelled;

            if (cancelTask)
                _statusWindow.AppendLogTextBox(Translate("Cancelling task...") + Environment.NewLine);
        }

        /// <summary>
        /// The close button doubles as the cancel button. The service turns it off around its final
        /// device writes and back on in its finally block.
        /// </summary>
        private void EnableCancelTaskButton(bool enable)
        {
            _statusWindow.EnableCloseButton(enable);
        }

        /// <summary>
        /// Handles a new overall step. It empties the secondary bar and sets the primary bar to
        /// 0..TotalSteps at CurrentStep; for example, export step 3 of 6 shows half full. Every
        /// non-empty step description is also added to the log.
        /// </summary>
        private void MobileSyncServicesPrimaryProgressBarEvent(object sender, PrimaryProgressBarEventArgs e)
        {
            _statusWindow.SetSecondaryProgressBarLabel(string.Empty);
            _statusWindow.SetSecondaryProgressBarValue(0);
            _statusWindow.SetPrimaryProgressBarStep(1);
            _statusWindow.SetPrimaryProgressBarMinimum(0);
            _statusWindow.SetPrimaryProgressBarMaximum(e.TotalSteps);
            _statusWindow.SetPrimaryProgressBarValue(e.CurrentStep);

            var description = GetTextDescriptionOfTaskAction(e.CurrentAction, e.Arguments);
            _statusWindow.SetPrimaryProgressBarLabel(description ?? string.Empty);

            if (string.IsNullOrEmpty(description) == false)
                _statusWindow.AppendLogTextBox(description + Environment.NewLine);
        }

        /// <summary>
        /// Handles per-record progress on the secondary bar, using the same range and value scheme
        /// as the primary bar.
        /// </summary>
        private void MobileSyncServicesSecondaryProgressBarEvent(object sender, SecondaryProgressBarEventArgs e)
        {
            _statusWindow.SetSecondaryProgressBarStep(1);
            _statusWindow.SetSecondaryProgressBarMinimum(0);
            _statusWindow.SetSecondaryProgressBarMaximum(e.TotalSteps);
            _statusWindow.SetSecondaryProgressBarValue(e.CurrentStep);
            var description = GetTextDescriptionOfTaskAction(e.CurrentAction, e.Arguments);
            _statusWindow.SetSecondaryProgressBarLabel(description ?? string.Empty);
            // Only failed-record messages reach the log, so routine per-record progress updates
            // only the label and does not flood the log box.
            if (string.IsNullOrEmpty(description) == false && e.CurrentAction == ETaskActions.ExportRecordFailed)
                _statusWindow.AppendLogTextBox(description + Environment.NewLine);
        }

        private void UpdateLogEvent(string message)
        {
            _statusWindow.AppendLogTextBox(message + Environment.NewLine);
        }

        /// <summary>
        /// Does not stop anything by itself: it marks the press and disables the button. The work
        /// stops only when the service next raises its cancel query and the user confirms.
        /// </summary>
        private void StatusWindowCloseButtonEvent(object sender, CancelEventArgs e)
        {
            _isTaskCancelled = true;
            _statusWindow.IsProcessingInfo = false;
            _statusWindow.EnableCloseButton(false);
        }

        /// <summary>
        /// The text and caption depend on the direction. cancelTask is true only for a Yes answer.
        /// </summary>
        private void ShowConfirmCancellationDialog(out bool cancelTask)
        {
            string messageText;
            string messageCaption;

            if (_task == ESyncStatusDialogTask.ExportDataToDevice)
            {
                messageText = Translate("Are you sure that you want to cancel the data export task?");
                messageCaption = Translate("Cancel Group Export");
            }
            else
            {
                messageText = Translate("Are you sure that you want to cancel the log import task?");
                messageCaption = Translate("Cancel Log Import");
            }

            var result = MessageBox.Show(messageText, messageCaption, MessageBoxButtons.YesNo);
            cancelTask = (result == DialogResult.Yes);
        }

        /// <summary>
        /// Resets the flags, subscribes the window and service handlers, and runs SyncData. The
        /// finally block undoes every subscription and flag so the next run starts clean, even
        /// after an exception.
        /// </summary>
        public void StartProcess()
        {
            var mobileSyncServices = MobileSyncServices.Instance();

            try
            {
                _isTaskCancelled = false;
                _hasUserConfirmedTaskCancellation = false;
                _statusWindow.IsProcessingInfo = true;

                _statusWindow.CloseButtonEvent += StatusWindowCloseButtonEvent;
                mobileSyncServices.UpdateLogEvent += UpdateLogEvent;
                // Without this subscription the service's cancel query keeps its false default, so
                // a close-button press could never stop the work.
                mobileSyncServices.CheckForCancelTaskEvent += CheckForCancelTask;
                mobileSyncServices.EnableCancelTaskButtonEvent += EnableCancelTaskButton;

                SyncData();
            }
            catch (Exception exc)
            {
                if (exc.HandleException()) throw;
            }
            finally
            {
                _isTaskCancelled = false;
                _hasUserConfirmedTaskCancellation = false;
                _statusWindow.IsProcessingInfo = false;

                _statusWindow.CloseButtonEvent -= StatusWindowCloseButtonEvent;
                mobileSyncServices.UpdateLogEvent -= UpdateLogEvent;
                mobileSyncServices.CheckForCancelTaskEvent -= CheckForCancelTask;
                mobileSyncServices.EnableCancelTaskButtonEvent -= EnableCancelTaskButton;

                // Re-enabled last, so the window can be closed once the run is over, even if the
                // service left the button disabled.
                _statusWindow.EnableCloseButton(true);
            }
        }
    }
}
