/*
 * Holds the English text for the sync tool's labels, menus, dialogs, confirmation prompts, error
 * messages and progress lines as compile-time string constants. GetProjectCaptions gathers the
 * constant values into a fresh list so a caller can walk the whole caption set in one pass.
 * LoadObjects constructs four view classes in a fixed order so that their constructors all run in
 * one call. The constants are internal while both helpers are public. Several messages carry <ST>
 * or <NL> tokens, which this class returns unchanged.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.MobileSync
{
    /// <summary>
    /// Localization of all messages used in the Dalladex.MobileSync project.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Because these are const, each use is compiled into the reading code as a literal, so
        /// changing a value only takes effect once the code that reads it is rebuilt. AboutLabel
        /// and AboutMenuText hold the same text, so anything keyed by the text cannot tell them
        /// apart.
        /// </summary>
        internal const string AboutLabel = "About";
        internal const string AboutMenuText = "About";
        internal const string AdvancedLabel = "Advanced";
        /// <summary>
        /// "All Groups" is the short form of the all-groups choice.
        /// CustomerExportSyncAllCardSourcesDescription and LogImportSyncAllCardSourcesDescription
        /// word the same choice differently: "Update All Groups Loaded On Mobile Device" and "Sync
        /// All Groups".
        /// </summary>
        internal const string AllCardSourcesDescription = "All Groups";
        /// <summary>
        /// Message for removing all groups. AllGroupRecordsDeletedTitle below is its title-case
        /// caption, the same message-then-caption pattern used by most success and failure texts
        /// here.
        /// </summary>
        internal const string AllGroupRecordsDeleted = "All Groups were removed from the mobile device.";
        internal const string AllGroupRecordsDeletedTitle = "All Groups Removed Successfully";
        internal const string CancelButton = "Cancel";
        /// <summary>
        /// Sentence-case login failure message; CardSourceFailedToLoadTitle carries the same words
        /// in title case for the caption.
        /// </summary>
        internal const string CardSourceFailedToLoad = "Unable to login to VeldaVio.";
        internal const string CardSourceFailedToLoadTitle = "Unable to Login to VeldaVio";
        /// <summary>
        /// CheckSettingsButton, RefreshConnectionInfo and RefreshMenuItem all hold "Refresh
        /// Connection Info", so that text appears three times in the GetProjectCaptions result.
        /// </summary>
        internal const string CheckSettingsButton = "Refresh Connection Info";
        internal const string CloseButton = "Close";
        internal const string ConfigurationMenuItem = "Desktop Product Settings...";
        internal const string ConfigurationTitle = "Desktop Product Settings";
        /// <summary>
        /// The remove-all-data prompt has three parts. This line asks the question,
        /// ConfirmDeleteAllDataWarning spells out the consequence (records, logs and configuration
        /// deleted, re-activation needed), and ConfirmDeleteAllDataTitle supplies the caption.
        /// </summary>
        internal const string ConfirmDeleteAllData = "Are you sure that you want to remove all application data on the mobile device?";
        internal const string ConfirmDeleteAllDataTitle = "Confirm Remove All Data";
        internal const string ConfirmDeleteAllDataWarning = "WARNING: This will delete all Dalladex application records, logs, and configuration data on the mobile device. You will have to re-activate the Dalladex software to use it again.";
        /// <summary>
        /// The prompts for all groups and all logs are worded for the "Confirm Remove All" caption
        /// in ConfirmDeleteAllTitle. The current-group prompts below match "Confirm Remove Current"
        /// in ConfirmDeleteTitle.
        /// </summary>
        internal const string ConfirmDeleteAllGroupRecords = "Are you sure that you want to remove all groups on the mobile device?";
        internal const string ConfirmDeleteAllLog = "Are you sure that you want to remove all log data from the mobile device?";
        internal const string ConfirmDeleteAllTitle = "Confirm Remove All";
        internal const string ConfirmDeleteGroupRecords = "Are you sure that you want to remove current group on the mobile device?";
        internal const string ConfirmDeleteLog = "Are you sure that you want to remove log data for current group from the mobile device?";
        internal const string ConfirmDeleteTitle = "Confirm Remove Current";
        /// <summary>
        /// Ends in the question "Continue exporting data to device?", so it fits a two-answer
        /// prompt in which declining stops the export before any data is copied.
        /// </summary>
        internal const string CopyDataToDeviceWarning = "You are about to copy data to a device which has data that has not been imported.  You will not be able to import after this action.  Make sure you have imported any needed data from the device before this operation.  Continue exporting data to device?";
        internal const string CustomerDataLocationLabel = "Database:";
        /// <summary>
        /// Holds "TableLabel:", which differs from TableLabel further down ("Table:"). The two
        /// constants are not interchangeable.
        /// </summary>
        internal const string CustomerDataTableLaTableLabel = "TableLabel:";
        internal const string CustomerExportSyncAllCardSourcesDescription = "Update All Groups Loaded On Mobile Device";
        internal const string DatabaseNotSupported = "Database is not supported at this time";
        internal const string DeleteAllDataCaption = "All Application Data Removed Successfully";
        internal const string DeleteAllDataMessage = "All application data was removed from the mobile device.";
        internal const string DeleteAllDeviceData = "Remove All Device Application Data";
        internal const string DeleteAllGroupRecords = "Remove All Groups";
        internal const string DeleteAllLogEntries = "Remove All Log Entries";
        internal const string DeleteGroupRecords = "Remove Current Group";
        internal const string DeleteLogEntries = "Remove Current Log Entries";
        internal const string DesktopProductFolderLabel = "Desktop Product Folder";
        /// <summary>
        /// Has one &lt;ST&gt; token after "where", in the spot where the name of the installed
        /// product reads naturally.
        /// </summary>
        internal const string DesktopProductFolderMissingMessage = "The selected folder does not appear to be valid. Please select the folder where <ST> is installed.";
        internal const string DesktopProductLabelText = "Desktop Product";
        internal const string DesktopProductNotInstalled = "No Desktop Product is Installed";
        internal const string DesktopProductSelectionControlDesktopProductDescription = "Select the installed desktop product to sync with the mobile device:";
        internal const string DesktopProductSelectionInstructions = "A Dalladex desktop product must be installed on this workstation to use the sync tool.";
        internal const string DeviceLabel = "Device:";
        internal const string DeviceAppVersionLabel = "Version:";
        /// <summary>
        /// The ErrorCode messages are one sentence each and cover success, cancellation, completion
        /// with errors and the individual failure steps: workstation access, database connection,
        /// copying to and from the device, creating the data managers, the temporary database,
        /// export, import, the appconfig file and the sync settings.
        /// </summary>
        internal const string ErrorCodeCompletedWithErrors = "Task completed with errors.";
        internal const string ErrorCodeDatabaseTypeNotSupported = "The database type is not supported.";
        /// <summary>
        /// The one &lt;ST&gt; sits inside quotes where the field name belongs. For a field called
        /// Id the text reads "...The database field, 'Id', is designated as the unique record
        /// identifier field but contains duplicate values...".
        /// </summary>
        internal const string ErrorCodeRecordLookupNotUnique = "Unable to export records. The database field, '<ST>', is designated as the unique record identifier field but contains duplicate values. Remove any duplicate values and try again.";
        internal const string ErrorCodeSuccess = "Task completed successfully.";
        internal const string ErrorCodeTaskCancelled = "The task was cancelled.";
        internal const string ErrorCodeUnableToAccessWorkstationData = "Unable to access the workstation data.";
        internal const string ErrorCodeUnableToConnectToCustomerDatabase = "Unable to connect to the Group database.";
        internal const string ErrorCodeUnableToCopyDatabaseFromDevice = "Unable to copy the the database from the mobile device.";
        internal const string ErrorCodeUnableToCopyDatabaseToDevice = "Unable to copy the database to the mobile device.";
        internal const string ErrorCodeUnableToCreateCustomerDataManager = "Unable to create the customer data manager.";
        internal const string ErrorCodeUnableToCreateMobileDataManager = "Unable to create the mobile data manager.";
        internal const string ErrorCodeUnableToCreateTempDatabase = "Unable to create the temporary database file.";
        internal const string ErrorCodeUnableToExportRecords = "Unable to export records.";
        internal const string ErrorCodeUnableToImportRecords = "Unable to import log data.";
        internal const string ErrorCodeUnableToUpdateMobileDeviceAppConfigFile = "Unable to update the mobile device appconfig file.";
        internal const string ErrorCodeUnableToUpdateSyncSettings = "Unable to update synchronization settings on mobile device.";
        internal const string ErrorCodeUnknownError = "An unknown error occurred.";
        /// <summary>
        /// This VeldaVio connection message is separate from
        /// ErrorCodeUnableToConnectToCustomerDatabase, which refers to the Group database.
        /// </summary>
        internal const string ErrorUnableToConnectToVeldaVioDatabase = "Unable to connect to the VeldaVio database.";
        internal const string ExitLabel = "Exit";
        internal const string ExitMenuItem = "Exit";
        /// <summary>
        /// "Export Group" and "Import Log" name the two transfer directions.
        /// MobileSyncInstructionsLabel describes them as the selected group going to the device and
        /// log entries coming back to the VeldaVio.
        /// </summary>
        internal const string ExportButtonText = "Export Group";
        internal const string ExportCancelled = "The data export task was cancelled.";
        /// <summary>
        /// ExportCompletedWithErrors and ImportCompletedWithErrors both point the user at the
        /// transfer log for details. The Task lines further down are worded as entries for such a
        /// log.
        /// </summary>
        internal const string ExportCompletedWithErrors = "Data was exported to the mobile device with errors -- see transfer log for details.";
        internal const string ExportFailed = "Unable to export data to the mobile device.";
        /// <summary>
        /// Ends in a colon and a space so that a detail appended directly reads cleanly. For
        /// example, adding ErrorCodeUnableToCopyDatabaseToDevice gives "Export Failed: Unable to
        /// copy the database to the mobile device."
        /// </summary>
        internal const string ExportFailedHeader = "Export Failed: ";
        internal const string ExportFailedTitle = "Data Export Failed";
        internal const string ExportSettings = "Export Group to Mobile Device";
        internal const string ExportSuccessful = "Data was exported to the mobile device successfully.";
        internal const string ExportSuccessTitle = "Data Export Successful";
        internal const string FileMenuText = "File";
        /// <summary>
        /// Ends in a colon, like the other instruction texts, and asks for a single group.
        /// </summary>
        internal const string GroupExportSettingsInstructions = "Select the group to export:";

        internal const string GroupRecordsDeleted = "Current group was removed from the mobile device.";
        internal const string GroupRecordsDeletedTitle = "Current Group Removed Successfully";
        internal const string HelpButton = "Help";
        internal const string HelpMenuText = "Help";
        internal const string ImportButtonText = "Import Log";
        internal const string ImportCancelled = "The data import task was cancelled.";
        internal const string ImportCompletedWithErrors = "Data imported completed with errors -- see transfer log for details.";
        internal const string ImportFailed = "Unable to import data from the device.";
        /// <summary>
        /// Same colon-and-space shape as ExportFailedHeader, so an error detail can be appended to
        /// it directly.
        /// </summary>
        internal const string ImportFailedHeader = "Import Failed: ";
        internal const string ImportFailedTitle = "Data Import Failed";
        internal const string ImportSuccessful = "Data was imported from the mobile device successfully.";
        internal const string ImportSuccessfulTitle = "Data Import Successful";
        internal const string InvalidFolder = "Invalid Folder";
        /// <summary>
        /// Three texts below deal with the device software version. This one is for an incompatible
        /// version, UnknownVersionMessage is for a setup that is incomplete or cannot be
        /// identified, and UpgradeRequiredMessage is for an older version on the device.
        /// </summary>
        internal const string InvalidVersion = "The mobile software is incompatible with this software. Please install matching versions.";
        internal const string DalladexDesktopProduct = "Dalladex Desktop Product";
        internal const string DalladexMobileSyncTitle = "Mobile Sync Center";
        internal const string VeldaVioLabel = "VeldaVio:";
        /// <summary>
        /// Contains two &lt;ST&gt; tokens, both where a product name reads naturally. A caller that
        /// fills tokens one by one must supply that name twice.
        /// </summary>
        internal const string VeldaVioNotConfiguredErrorMessage = "<ST> is currently configured to use the Internal VeldaVio. The Internal VeldaVio does not support syncing with remote devices. Run <ST> and configure it to connect to a standard VeldaVio then run this program again.";
        internal const string VeldaVioNotConfiguredErrorMessageTitle = "VeldaVio Not Configured";
        internal const string LocationLabel = "Location:";
        /// <summary>
        /// Points the user at the Device Options dialog; MobileDeviceOptionsButtton holds the
        /// matching "Device Options" button text.
        /// </summary>
        internal const string LocationNotAvailableMessage = "Location is not available. Select a location using the Device Options dialog.";
        internal const string LogDataAllDeleted = "All Log data was removed from the mobile device.";
        internal const string LogDataAllDeletedTitle = "All Log Data Removed Successfully";
        internal const string LogDataDeleted = "Log data for current group was removed from the mobile device.";
        internal const string LogDataDeletedTitle = "Current Log Data Removed Successfully";
        /// <summary>
        /// "veldavio" is lower case here and in UpgradeRecordsMessage, unlike the title-case
        /// VeldaVio used elsewhere.
        /// </summary>
        internal const string LogImportDescription = "Log entries from the mobile device will be added to the veldavio.";
        internal const string LogImportSettings = "Import Log from Mobile Device";
        internal const string LogImportSettingsDescription = "Set the location where the mobile device will be used:";
        internal const string LogImportSyncAllCardSourcesDescription = "Sync All Groups";
        /// <summary>
        /// Message and caption for a missing device location. The message asks the user to choose
        /// one, unlike LocationNotAvailableMessage, which names the dialog to use.
        /// </summary>
        internal const string MainViewControlInvalidLocationMessage = "You have not selected the location where the mobile device will be used. Please select a location.";
        internal const string MainViewControlInvalidLocationTitle = "Location Not Configured";
        /// <summary>
        /// States that the application will exit, so it belongs to a path that closes the tool
        /// after the message is shown.
        /// </summary>
        internal const string MainViewControlNoDalladexDesktopProductInstalled = "To use this application, you must also have a Dalladex Desktop Product installed. The application will now exit.";
        internal const string MainViewControlNoDalladexDesktopProductInstalledCaption = "No Dalladex Desktop Product Found";
        internal const string ManageDataOnTheMobileDevice = "Manage data on the mobile device.";
        /// <summary>
        /// Spells out both answers of an OK/Cancel prompt. Cancel lets the user run an import
        /// first; OK continues the export and discards the manual updates.
        /// </summary>
        internal const string ManualUpdateRecordsHaveBeenWritten = "Manual update records have been written.  You need to perform an import sync prior to exporting, or you will lose your updates.  Select 'Cancel' and perform Import.  If you select 'OK' the export will proceed and your updates will be lost.";
        internal const string ManualUpdateRecordsHaveBeenWrittenTitle = "Sync Info Export";
        /// <summary>
        /// Asks the user to close the app on the device and retry. MobileApplicationRunningTitle
        /// provides the caption.
        /// </summary>
        internal const string MobileApplicationRunning = "The mobile application is currently running. Please close the application on the mobile device and try again.";
        internal const string MobileApplicationRunningTitle = "Close Mobile Application";
        internal const string MobileDevice = "Mobile Device";
        internal const string MobileDeviceLocation = "Mobile Device Location";
        internal const string MobileDeviceOptions = "Mobile Device Options";
        internal const string MobileDeviceOptionsButtton = "Device Options";
        /// <summary>
        /// Failure text for saving the location from the options dialog. It refers to the sync info
        /// file and suggests checking the connection.
        /// </summary>
        internal const string MobileDeviceOptionsFormUnableToUpdateLocation = "Unable to update the sync info file. Check that the device is connected and try again.";
        internal const string MobileDeviceOptionsFormUnableToUpdateLocationTitle = "Sync Info Update Failed";
        internal const string MobileSyncInstructionsLabel = "Sync data with your mobile device. The selected group will be copied to the device and log entries from the device will be imported to the VeldaVio.";
        internal const string MobileSyncMainViewControlGroupCaption = "Group:";
        internal const string NaLabel = "n/a";
        /// <summary>
        /// NoDeviceFound and ReconnectDevice both end by asking the user to connect the device and
        /// try again.
        /// </summary>
        internal const string NoDeviceFound = "No device found. Please connect your device and try again.";
        internal const string NoRecordsToImport = "No records were found on the device to import.";
        internal const string OkButton = "OK";
        internal const string OptionsMenuItem = "Options";
        internal const string OverallStatus = "Overall Status";
        internal const string ProductLabel = "Product:";
        internal const string ReconnectDevice = "Reconnect the device and try again.";
        internal const string RefreshConnectionInfo = "Refresh Connection Info";
        internal const string RefreshMenuItem = "Refresh Connection Info";
        internal const string SelectProduct = "Change Product";
        /// <summary>
        /// Short captions for the overall sync outcome: cancelled, error and success.
        /// </summary>
        internal const string SyncCancelled = "Sync Cancelled";
        internal const string SyncErrorTitle = "Data Sync Error";
        internal const string SynchronizeData = "Synchronize Data";
        internal const string SyncSettingsFailed = "Unable to save synchronization settings on the mobile device.";
        internal const string SyncSettingsSuccess = "Synchronization settings were updated successfully.";
        internal const string SyncSuccessTitle = "Data Sync Successful";
        /// <summary>
        /// Separate cancel confirmations exist for export and import, each with its own title, so
        /// the prompt names the task being stopped.
        /// </summary>
        internal const string SyncTaskControllerConfirmCancelExport = "Are you sure that you want to cancel the data export task?";
        internal const string SyncTaskControllerConfirmCancelExportTitle = "Cancel Group Export";
        internal const string SyncTaskControllerConfirmCancelImport = "Are you sure that you want to cancel the log import task?";
        internal const string SyncTaskControllerConfirmCancelImportTitle = "Cancel Log Import";
        internal const string TableLabel = "Table:";
        /// <summary>
        /// The Task texts are progress lines. Most come in started/finished or cancelled/completed
        /// sets for the export, import and sync-settings steps.
        /// </summary>
        internal const string TaskCancellingTask = "Cancelling task...";
        internal const string TaskCompleted = "Sync completed.";
        internal const string TaskExportCancelled = "Export task cancelled.";
        /// <summary>
        /// Takes two values in reading order: the count done, then the total. Supplying 98 and 100
        /// gives "Export task completed succesfully - exported 98 of 100 records."
        /// </summary>
        internal const string TaskExportCompletedSuccessfully = "Export task completed succesfully - exported <ST> of <ST> records.";
        internal const string TaskExportCompletedWithErrors = "Export task completed with ERRORS - exported <ST> of <ST> records.";
        /// <summary>
        /// Carries two &lt;NL&gt; tokens and two &lt;ST&gt; tokens. The &lt;NL&gt; tokens come
        /// before "Record ID" and "Error", which splits the text into three parts, and the record
        /// ID is filled before the error text.
        /// </summary>
        internal const string TaskExportRecordFailed = "Export record failed <NL>Record ID: <ST><NL>Error: <ST>";
        internal const string TaskExportRecords = "Exporting <ST> records...";
        internal const string TaskExportStarted = "Export task started...";
        /// <summary>
        /// The one &lt;ST&gt; follows "at", where a time of completion reads naturally.
        /// TaskCompleted is the same line without a value.
        /// </summary>
        internal const string TaskFinished = "Sync completed at <ST>.";
        internal const string TaskGeneralError = "Error: <ST>";
        internal const string TaskImportCancelled = "Import task cancelled.";
        /// <summary>
        /// Same two-value order as the export version: imported count, then total. For example, 5
        /// and 7 give "...imported 5 of 7 log entries."
        /// </summary>
        internal const string TaskImportCompletedSuccessfully = "Import task completed successfully - imported <ST> of <ST> log entries.";
        internal const string TaskImportCompletedWithErrors = "Import task completed with ERRORS - imported <ST> of <ST> log entries.";
        /// <summary>
        /// Like TaskExportRecordFailed, it starts a new part with &lt;NL&gt; before "Error:", but
        /// it takes only the error text and no record ID.
        /// </summary>
        internal const string TaskImportFailed = "Log import failed <NL>Error: <ST>";
        internal const string TaskImportingLogEntries = "Importing log entries for <ST>...";
        internal const string TaskImportStarted = "Import task started...";
        /// <summary>
        /// Values go in the order current, then total. Supplying 3 and 10 gives "Processing Record
        /// 3 of 10".
        /// </summary>
        internal const string TaskRecordNumber = "Processing Record <ST> of <ST>";
        internal const string TaskRetrievingDataFromDevice = "Retrieving mobile device data...";
        internal const string TaskSavingSyncSettingsOnDevice = "Saving sync settings on mobile device...";
        internal const string TaskStarted = "Sync started...";
        internal const string TaskStatus = "Task Status";
        internal const string TaskUpdateDevice = "Updating mobile device...";
        internal const string TaskUpdateSyncSettingsFinished = "Update sync settings finished.";
        internal const string TaskUpdateSyncSettingsStarted = "Updating sync settings...";
        /// <summary>
        /// The one &lt;ST&gt; names what the customer data is being updated for, in the same
        /// position as in TaskImportingLogEntries.
        /// </summary>
        internal const string TaskUpdatingCustomerData = "Updating customer data for <ST>...";
        internal const string TaskUpgradingDatabases = "Upgrading Databases...";
        internal const string TaskValidateDevice = "Validating mobile device...";
        /// <summary>
        /// Ends in a colon and a space, like the Failed headers, so the reason for the failed log
        /// entry can be appended directly.
        /// </summary>
        internal const string UnableToAddLogEntryHeader = "Unable to add log entry: ";
        internal const string UnableToCopyFromDeviceMessage = "Could not copy database from mobile device.";
        internal const string UnableToCopyToDeviceMessage = "Could not copy database to mobile device.";
        /// <summary>
        /// Wording differs from ErrorCodeUnableToCreateMobileDataManager, and the two constants are
        /// separate values.
        /// </summary>
        internal const string UnableToCreateMobileDataManager = "Unable to create MobileDataManager";
        internal const string UnableToDeleteAllDataCaption = "Could Not Remove All Application Data";
        /// <summary>
        /// The UnableToDelete texts mirror the remove actions: all application data, all groups,
        /// all log data, the current group and the current group's log data. Each message has a
        /// title or caption beside it.
        /// </summary>
        internal const string UnableToDeleteAllDataMessage = "Unable to remove the all application data from the mobile device.";
        internal const string UnableToDeleteAllGroupRecords = "Unable to remove the all groups from the mobile device.";
        internal const string UnableToDeleteAllGroupRecordsTitle = "Could Not Remove All Groups";
        internal const string UnableToDeleteAllLogData = "Unable to remove the all log data from the mobile device.";
        internal const string UnableToDeleteAllLogDataTitle = "Could Not Remove All Log Data";
        internal const string UnableToDeleteGroupRecords = "Unable to remove the current group from the mobile device.";
        internal const string UnableToDeleteGroupRecordsTitle = "Could Not Remove Current Group";

        internal const string UnableToDeleteLogData = "Unable to remove the log data for current group from the mobile device.";
        internal const string UnableToDeleteLogDataTitle = "Could Not Remove Log Data For Current Group";
        /// <summary>
        /// Differs in wording from ErrorCodeUnableToUpdateMobileDeviceAppConfigFile, which says
        /// "appconfig file" rather than "App.config".
        /// </summary>
        internal const string UnableToUpdateAppConfigOnDevice = "Unable to update App.config on mobile device";
        internal const string UnknownVersionMessage = "Mobile device setup incomplete/incompatible. Activate mobile software and try again.";
        internal const string UnsupportedConnectionType = "Unsupported Connection Type";
        internal const string UpgradeRecordsButtonText = "Upgrade Records";
        /// <summary>
        /// Describes an action that works in both directions: device log entries go to the
        /// VeldaVio, and new records go to the device for every group already on it.
        /// UpgradeRecordsButtonText and UpgradeRecordsTitle label that action.
        /// </summary>
        internal const string UpgradeRecordsMessage = "The mobile device log entries will be added to the veldavio, and new records will be exported to device for all groups currently on the mobile device.";
        internal const string UpgradeRecordsTitle = "Upgrade data on mobile device";
        internal const string UpgradeRequiredMessage = "The mobile device is running an older version of software. Please upgrade the mobile device.";
        /// <summary>
        /// There are two login failure messages, one for a server that cannot be reached and one
        /// for a rejected username and password. UserLoginFormLoginFailedCaption is the one caption
        /// defined for them.
        /// </summary>
        internal const string UserLoginFormLoginConnectionFailedMessage = "Unable to connect to VeldaVio.  Validate server is running.";
        internal const string UserLoginFormLoginFailedCaption = "Login Failed";
        internal const string UserLoginFormLoginFailedMessage = "The Username / Password combination you entered were not correct. Please try again.";

        /// <summary>
        /// All captions localized in the project.
        /// </summary>
        /// <returns>An IEnumerable of all captions.</returns>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // A new List is built on every call, so each caller gets its own copy and editing it
            // affects no other caller. Entries largely follow the declaration order above, with
            // AboutMenuText placed ahead of AboutLabel. Duplicate texts are kept ("About", "Exit"
            // and "Help" twice, "Refresh Connection Info" three times), so counting distinct
            // strings gives fewer than the list's length.
            var allCaptions = new List<string>()
            {
                AboutMenuText,
                AboutLabel,
                AdvancedLabel,
                AllCardSourcesDescription,
                AllGroupRecordsDeleted,
                AllGroupRecordsDeletedTitle,
                CancelButton,
                CardSourceFailedToLoad,
                CardSourceFailedToLoadTitle,
                CheckSettingsButton,
                CloseButton,
                ConfigurationMenuItem,
                ConfigurationTitle,
                ConfirmDeleteAllData,
                ConfirmDeleteAllDataTitle,
                ConfirmDeleteAllDataWarning,
                ConfirmDeleteAllGroupRecords,
                ConfirmDeleteAllLog,
                ConfirmDeleteAllTitle,
                ConfirmDeleteGroupRecords,
                ConfirmDeleteLog,
                ConfirmDeleteTitle,
                CopyDataToDeviceWarning,
                CustomerDataLocationLabel,
                CustomerDataTableLaTableLabel,
                CustomerExportSyncAllCardSourcesDescription,
                DatabaseNotSupported,
                DeleteAllDataCaption,
                DeleteAllDataMessage,
                DeleteAllDeviceData,
                DeleteAllGroupRecords,
                DeleteAllLogEntries,
                DeleteGroupRecords,
                DeleteLogEntries,
                DesktopProductFolderLabel,
                DesktopProductFolderMissingMessage,
                DesktopProductLabelText,
                DesktopProductNotInstalled,
                DesktopProductSelectionControlDesktopProductDescription,
                DesktopProductSelectionInstructions,
                DeviceLabel,
                DeviceAppVersionLabel,
                ErrorCodeCompletedWithErrors,
                ErrorCodeDatabaseTypeNotSupported,
                ErrorCodeRecordLookupNotUnique,
                ErrorCodeSuccess,
                ErrorCodeTaskCancelled,
                ErrorCodeUnableToAccessWorkstationData,
                ErrorCodeUnableToConnectToCustomerDatabase,
                ErrorCodeUnableToCopyDatabaseFromDevice,
                ErrorCodeUnableToCopyDatabaseToDevice,
                ErrorCodeUnableToCreateCustomerDataManager,
                ErrorCodeUnableToCreateMobileDataManager,
                ErrorCodeUnableToCreateTempDatabase,
                ErrorCodeUnableToExportRecords,
                ErrorCodeUnableToImportRecords,
                ErrorCodeUnableToUpdateMobileDeviceAppConfigFile,
                ErrorCodeUnableToUpdateSyncSettings,
                ErrorCodeUnknownError,
                ErrorUnableToConnectToVeldaVioDatabase,
                ExitLabel,
                ExitMenuItem,
                ExportButtonText,
                ExportCancelled,
                ExportCompletedWithErrors,
                ExportFailed,
                ExportFailedHeader,
                ExportFailedTitle,
                ExportSettings,
                ExportSuccessful,
                ExportSuccessTitle,
                FileMenuText,
                GroupExportSettingsInstructions,
                GroupRecordsDeleted,
                GroupRecordsDeletedTitle,
                HelpButton,
                HelpMenuText,
                ImportButtonText,
                ImportCancelled,
                ImportCompletedWithErrors,
                ImportFailed,
                ImportFailedHeader,
                ImportFailedTitle,
                ImportSuccessful,
                ImportSuccessfulTitle,
                InvalidFolder,
                InvalidVersion,
                DalladexDesktopProduct,
                DalladexMobileSyncTitle,
                VeldaVioLabel,
                VeldaVioNotConfiguredErrorMessage,
                VeldaVioNotConfiguredErrorMessageTitle,
                LocationLabel,
                LocationNotAvailableMessage,
                LogDataAllDeleted,
                LogDataAllDeletedTitle,
                LogDataDeleted,
                LogDataDeletedTitle,
                LogImportDescription,
                LogImportSettings,
                LogImportSettingsDescription,
                LogImportSyncAllCardSourcesDescription,
                MainViewControlInvalidLocationMessage,
                MainViewControlInvalidLocationTitle,
                MainViewControlNoDalladexDesktopProductInstalled,
                MainViewControlNoDalladexDesktopProductInstalledCaption,
                ManageDataOnTheMobileDevice,
                ManualUpdateRecordsHaveBeenWritten,
                ManualUpdateRecordsHaveBeenWrittenTitle,
                MobileApplicationRunning,
                MobileApplicationRunningTitle,
                MobileDevice,
                MobileDeviceLocation,
                MobileDeviceOptions,
                MobileDeviceOptionsButtton,
                MobileDeviceOptionsFormUnableToUpdateLocation,
                MobileDeviceOptionsFormUnableToUpdateLocationTitle,
                MobileSyncInstructionsLabel,
                MobileSyncMainViewControlGroupCaption,
                NaLabel,
                NoDeviceFound,
                NoRecordsToImport,
                OkButton,
                OptionsMenuItem,
                OverallStatus,
                ProductLabel,
                ReconnectDevice,
                RefreshConnectionInfo,
                RefreshMenuItem,
                SelectProduct,
                SyncCancelled,
                SyncErrorTitle,
                SynchronizeData,
                SyncSettingsFailed,
                SyncSettingsSuccess,
                SyncSuccessTitle,
                SyncTaskControllerConfirmCancelExport,
                SyncTaskControllerConfirmCancelExportTitle,
                SyncTaskControllerConfirmCancelImport,
                SyncTaskControllerConfirmCancelImportTitle,
                TableLabel,
                TaskCancellingTask,
                TaskCompleted,
                TaskExportCancelled,
                TaskExportCompletedSuccessfully,
                TaskExportCompletedWithErrors,
                TaskExportRecordFailed,
                TaskExportRecords,
                TaskExportStarted,
                TaskFinished,
                TaskGeneralError,
                TaskImportCancelled,
                TaskImportCompletedSuccessfully,
                TaskImportCompletedWithErrors,
                TaskImportFailed,
                TaskImportingLogEntries,
                TaskImportStarted,
                TaskRecordNumber,
                TaskRetrievingDataFromDevice,
                TaskSavingSyncSettingsOnDevice,
                TaskStarted,
                TaskStatus,
                TaskUpdateDevice,
                TaskUpdateSyncSettingsFinished,
                TaskUpdateSyncSettingsStarted,
                TaskUpdatingCustomerData,
                TaskUpgradingDatabases,
                TaskValidateDevice,
                UnableToAddLogEntryHeader,
                UnableToCopyFromDeviceMessage,
                UnableToCopyToDeviceMessage,
                UnableToCreateMobileDataManager,
                UnableToDeleteAllDataCaption,
                UnableToDeleteAllDataMessage,
                UnableToDeleteAllGroupRecords,
                UnableToDeleteAllGroupRecordsTitle,
                UnableToDeleteAllLogData,
                UnableToDeleteAllLogDataTitle,
                UnableToDeleteGroupRecords,
                UnableToDeleteGroupRecordsTitle,
                UnableToDeleteLogData,
                UnableToDeleteLogDataTitle,
                UnableToUpdateAppConfigOnDevice,
                UnknownVersionMessage,
                UnsupportedConnectionType,
                UpgradeRecordsButtonText,
                UpgradeRecordsMessage,
                UpgradeRecordsTitle,
                UpgradeRequiredMessage,
                UserLoginFormLoginConnectionFailedMessage,
                UserLoginFormLoginFailedCaption,
                UserLoginFormLoginFailedMessage
            };

            // The list is returned as IEnumerable<string> and is not stored anywhere in this
            // class, so the caller holds the only reference.
            return allCaptions;
        }

        /// <summary>
        /// Use this function to load all Localization aware objects at once.
        /// </summary>
        public static void LoadObjects()
        {
            // Add one of these calls for each form or user control in the application
            var mobileDeviceOptionsForm = new Views.MobileDeviceOptionsForm();
            // The four views are constructed in order: options form, main form, main view, then
            // main view control. Each instance goes into a local that is never read, so the only
            // effect is whatever each constructor does. The order matters only if one constructor
            // depends on another having run.
            var mobileSyncMainForm = new Views.MobileSyncMainForm();
            var mobileSyncMainView = new Views.MobileSyncMainView();
            // The references go out of scope when the method returns. A further form or control
            // that should be loaded here needs its own construction line added in this method.
            var mobileSyncMainViewControl = new Views.MobileSyncMainViewControl();
        }
    }
}
