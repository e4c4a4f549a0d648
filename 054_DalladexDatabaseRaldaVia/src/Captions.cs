/*
 * Holds the program's user-facing texts as internal string constants and exposes them to other
 * assemblies only as a list built by GetProjectCaptions. Dialogs, labels, log entries and messages
 * read the constants directly, while GetProjectCaptions copies every one of them, in declaration
 * order, into a fresh list. Several texts are templates with <ST> or <NL> markers, and nothing in
 * this class replaces them, so any code that shows those texts must do the substitution itself.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.Database.RaldaVia
{
    /// <summary>
    /// The class is public but every text field is internal, so code outside this assembly can
    /// reach the captions only through GetProjectCaptions.
    /// </summary>
    public class Captions
    {
        #region Constants & Fields

        /// <summary>
        /// Because these are const fields, their values are copied into each place that uses them
        /// at compile time, so editing a text takes effect only after the code that reads it is
        /// rebuilt.
        /// </summary>
        internal const string AboutMenuText = "About";
        internal const string BuildConnectionStringButtonText = "Build Connection String";
        internal const string CancelTransferConfirmation = "Are you sure that you want to cancel the transfer?";
        internal const string CancelTransferConfirmationTitle = "Cancel Data Transfer";
        internal const string CloseButton = "Close";
        internal const string Configure = "Configure";
        /// <summary>
        /// Holds a single &lt;ST&gt; marker, so the message is incomplete until a caller fills that
        /// slot.
        /// </summary>
        internal const string ConnectionErrorMessage = "There was a problem connecting to database: <ST>";
        internal const string DataTransferCancelledTitle = "Data Transfer Cancelled";
        internal const string DesktopProductNotInstalled = "No Desktop Product is Installed";
        internal const string DestinationConnectionLabel = "Connection:";
        internal const string DestinationConnectionTypeLabel = "Connection Type:";
        internal const string DestinationConnectionTypeNonStandard = "Custom VeldaVio Connection";
        internal const string DestinationConnectionTypeStandard = "Standard VeldaVio Connection";
        internal const string DestinationDbConnectionInstructions = "Configure the connection to the destination database.";
        internal const string DestinationDbConnectionTitle = "Destination Db Connection";
        internal const string DestinationLabel = "Destination Database:";
        internal const string ExitMenuItem = "Exit";
        internal const string ExternalVeldaVioText = "External VeldaVio";
        internal const string FileMenuText = "File";
        internal const string HelpMenuText = "Help";
        internal const string InternalVeldaVioText = "Internal VeldaVio";
        internal const string VeldaVioDestinationDescription = "Select the VeldaVio where the data will be loaded.";
        internal const string VeldaVioDestinationLabel = "Destination VeldaVio";
        internal const string MainViewError = "Error";
        internal const string MainViewInstructions = "Instructions";
        internal const string MainViewStep1 = "1. Install VeldaVio on a networked workstation or server.";
        /// <summary>
        /// The numbers are written into the texts, not taken from the names, so renumbering a step
        /// means editing these strings.
        /// </summary>
        internal const string MainViewStep2 = "2. Select the workstation or server where VeldaVio is installed.";
        internal const string MainViewStep3 = "3. Click the Transfer Data button to transfer the data to VeldaVio.";
        internal const string MainViewUnableToConnectToDestinationServerMessage = "Unable to connect to the Destination VeldaVio. Please check your connection settings and try again.";
        /// <summary>
        /// Paired with the message above it as a title and body, so the two should be edited
        /// together.
        /// </summary>
        internal const string MainViewUnableToConnectToDestinationServerMessageTitle = "Connection Failed";
        internal const string MainViewWarningLabel = "Note: Any pre-existing data on the Destination VeldaVio will be destroyed!";
        internal const string NA = "Not Available";
        internal const string ProductName = "RaldaVia Tool";
        /// <summary>
        /// The two &lt;ST&gt; markers are identical, so a caller can tell them apart only by
        /// position: the first comes before "of" and the second after it.
        /// </summary>
        internal const string RecordTransferLabelFormat = "Records Transfered: <ST> of <ST>";
        internal const string RefreshButtonLabel = "Refresh";
        internal const string SecurityLabel = "Set Login / Password";
        internal const string ServerAddressHelpText = "Click to retrieve server list...";
        internal const string ServerAddressLabel = "Server:";
        internal const string SourceDatabaseLabel = "Database:";
        internal const string SourceDbConnectionInstructions = "Select the source data connection you wish to transfer.";
        internal const string SourceDbConnectionTitle = "Source Db Connection";
        internal const string SourceLabel = "Source Database:";
        internal const string SourceLocationLabel = "Location:";
        internal const string SourceProductLabel = "Product:";
        internal const string SourceProductSelector = "Source Internal VeldaVio";
        /// <summary>
        /// Holds one &lt;ST&gt; marker in front of the fixed words, unlike the Truncate finished
        /// entry, which has no marker at all.
        /// </summary>
        internal const string TableLogEntryFormatFinished = "<ST> Records Processed.";
        internal const string TableLogEntryFormatStarted = "Transferring Table: <ST>...";
        /// <summary>
        /// Holds three identical &lt;ST&gt; markers, one inside the parentheses and two around
        /// "of", so substitution must follow their left-to-right order.
        /// </summary>
        internal const string TableTransferLabelFormat = "Tables Transfered (<ST>): <ST> of <ST>";
        internal const string TableTruncateLabelFormat = "Tables Truncated (<ST>): <ST> of <ST>";
        internal const string TableTruncateLogEntryFormatFinished = "Truncated.";
        internal const string TableTruncateLogEntryFormatStarted = "Truncating Table: <ST>...";
        /// <summary>
        /// Holds the same text as ProductName, so GetProjectCaptions returns that string twice and
        /// any consumer that removes duplicates will see one fewer caption than there are
        /// constants.
        /// </summary>
        internal const string Title = "RaldaVia Tool";
        internal const string TransferCancelled = "The data transfer was cancelled. Data may be in an inconsistent state. It is recommended that you run the data transfer again.";
        internal const string TransferConfirmationViewCancel = "Cancel";
        internal const string TransferConfirmationViewInstructions = "The data transfer process will DELETE ALL EXISTING DATA on the Destination VeldaVio before transferring the data from the Internal VeldaVio. Are you sure you want to proceed?";
        internal const string TransferConfirmationViewTitle = "Warning - Data May Be Lost";
        /// <summary>
        /// The prompt spells out the word the user must type, and the next constant holds that word
        /// separately, so changing either one without the other makes the instruction and the
        /// expected input disagree.
        /// </summary>
        internal const string TransferConfirmationViewTypeYesToContinue = "Type YES to continue:";
        internal const string TransferConfirmationViewYES = "YES";
        internal const string TransferDataButtonText = "Transfer Data";
        internal const string TransferFailed = "Data transfer failed. See the log for details.";
        internal const string TransferFailedTitle = "Transfer Failed";
        internal const string TransferLogEntryFormatFinished = "Transfer Finished.";
        internal const string TransferLogEntryFormatStarted = "Transfer Started...";
        /// <summary>
        /// Uses &lt;NL&gt; markers rather than Environment.NewLine, so the two line breaks appear
        /// only if the displaying code replaces them.
        /// </summary>
        internal const string TransferSuccessful = "Data was successfully transferred to the VeldaVio.<NL><NL>Your desktop product will now connect to the VeldaVio.";
        internal const string TransferSuccessfulTitle = "Transfer Successful";
        internal const string UnableToGetVeldaVioLocation = "Unable to get veldavio location.  make sure application has been installed and configured correctly.";
        internal const string UnableToGetVeldaVioLocationHeader = "Product Configuration Error";
        internal const string UnableToLoadApplication = "Unable to load Database Transfer";
        internal const string UnableToLoadConnectionDialog = "Unable to load connection dialog, please check the log for details.";
        internal const string UnsupportedDatabase = "Not configured for Internal VeldaVio";
        internal const string UserLoginFormInstructions = "Please provider the login and password for the database.";
        /// <summary>
        /// Its three &lt;ST&gt; markers sit directly against the following words with no space or
        /// separator, so any spacing has to come from the values put in.
        /// </summary>
        internal const string ValidationErrorLogEntryFormat = "VALIDATION FAILURE<ST>Source Record Count: <ST>DestinationRecordCount: <ST>";

        #endregion

        #region Methods

        /// <summary>
        /// Returns the texts as an IEnumerable, but the object is a List, so a caller that casts it
        /// back can change it; that does not affect other callers, because every call builds a new
        /// list.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // Filled by one Add per constant below, 72 in all, which is exactly the number of
            // constants declared above, so a newly added constant is left out of the result until
            // a matching line is added here.
            List<string> captions = new List<string>();

            // The Add calls follow the order in which the fields are declared, not a strict
            // alphabetical order, which is why the VeldaVioDestination entries come between
            // InternalVeldaVioText and MainViewError.
            captions.Add(AboutMenuText);
            captions.Add(BuildConnectionStringButtonText);
            captions.Add(CancelTransferConfirmation);
            captions.Add(CancelTransferConfirmationTitle);
            captions.Add(CloseButton);
            captions.Add(Configure);
            captions.Add(ConnectionErrorMessage);
            captions.Add(DataTransferCancelledTitle);
            captions.Add(DesktopProductNotInstalled);
            captions.Add(DestinationConnectionLabel);
            captions.Add(DestinationConnectionTypeLabel);
            captions.Add(DestinationConnectionTypeNonStandard);
            captions.Add(DestinationConnectionTypeStandard);
            captions.Add(DestinationDbConnectionInstructions);
            captions.Add(DestinationDbConnectionTitle);
            captions.Add(DestinationLabel);
            captions.Add(ExitMenuItem);
            captions.Add(ExternalVeldaVioText);
            captions.Add(FileMenuText);
            captions.Add(HelpMenuText);
            captions.Add(InternalVeldaVioText);
            captions.Add(VeldaVioDestinationDescription);
            captions.Add(VeldaVioDestinationLabel);
            captions.Add(MainViewError);
            captions.Add(MainViewInstructions);
            // The three step texts are added in sequence, so a consumer that keeps list order sees
            // them as step 1, step 2, step 3.
            captions.Add(MainViewStep1);
            captions.Add(MainViewStep2);
            captions.Add(MainViewStep3);
            captions.Add(MainViewUnableToConnectToDestinationServerMessage);
            captions.Add(MainViewUnableToConnectToDestinationServerMessageTitle);
            captions.Add(MainViewWarningLabel);
            captions.Add(NA);
            captions.Add(ProductName);
            captions.Add(RecordTransferLabelFormat);
            captions.Add(RefreshButtonLabel);
            captions.Add(SecurityLabel);
            captions.Add(ServerAddressHelpText);
            captions.Add(ServerAddressLabel);
            captions.Add(SourceDatabaseLabel);
            captions.Add(SourceDbConnectionInstructions);
            captions.Add(SourceDbConnectionTitle);
            captions.Add(SourceLabel);
            captions.Add(SourceLocationLabel);
            captions.Add(SourceProductLabel);
            captions.Add(SourceProductSelector);
            captions.Add(TableLogEntryFormatFinished);
            captions.Add(TableLogEntryFormatStarted);
            captions.Add(TableTransferLabelFormat);
            captions.Add(TableTruncateLabelFormat);
            captions.Add(TableTruncateLogEntryFormatFinished);
            captions.Add(TableTruncateLogEntryFormatStarted);
            // Adds the same string that the ProductName call above already added, so the list
            // holds that value twice.
            captions.Add(Title);
            captions.Add(TransferCancelled);
            captions.Add(TransferConfirmationViewCancel);
            captions.Add(TransferConfirmationViewInstructions);
            captions.Add(TransferConfirmationViewTitle);
            captions.Add(TransferConfirmationViewTypeYesToContinue);
            captions.Add(TransferConfirmationViewYES);
            captions.Add(TransferDataButtonText);
            captions.Add(TransferFailed);
            captions.Add(TransferFailedTitle);
            captions.Add(TransferLogEntryFormatFinished);
            captions.Add(TransferLogEntryFormatStarted);
            captions.Add(TransferSuccessful);
            captions.Add(TransferSuccessfulTitle);
            captions.Add(UnableToGetVeldaVioLocation);
            captions.Add(UnableToGetVeldaVioLocationHeader);
            captions.Add(UnableToLoadApplication);
            captions.Add(UnableToLoadConnectionDialog);
            captions.Add(UnsupportedDatabase);
            captions.Add(UserLoginFormInstructions);
            // The last Add matches the last declared constant, which makes it easy to check that
            // the list and the fields still line up after an edit.
            captions.Add(ValidationErrorLogEntryFormat);

            // The list is never empty, and it holds no null entries, because every element is a
            // non-empty string literal.
            return captions;
        }

        #endregion
    }
}
