/*
 * Holds the English captions for the scan wizard and exposes them in two ways:
 * GetCaptionForSessionItemStatus maps an ActivitySessionItemStatus to its translated caption when
 * it is called, and GetProjectCaptions returns every caption constant as one list. The views use
 * the constants as keys passed to UiLocalizationUtilities.Translate. LoadObjects creates one
 * instance of each wizard view and window. Each view constructor runs InitializeComponent and
 * LocalizeUserControl, as the two step classes shown here do.
 */
namespace Dalladex.TaskWizards.Scan
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Dalladex.TaskWizards.Scan.Views;
	using Dalladex.UiLocalization;
    using Dalladex.UiWizard;
    using Dalladex.VeldaVio.Models;

	#endregion Using Directives

	public static class Localization
	{
		#region Internal Constants

		/// <summary>
		/// The success and failed description constants hold the same text, so GetProjectCaptions
		/// returns that string twice.
		/// </summary>
		internal const string ResultWizardTitleSuccess = "Success";
		internal const string ResultWizardTitleFailed = "Failed";
		internal const string ResultWizardDescriptionSuccess = "Click Ok to continue.";
		internal const string ResultWizardDescriptionFailed = "Click Ok to continue.";

		internal const string ScanItemsTitle = "Audit Session: ";
		internal const string ScanItemsDescription = "Scan an asset tag to build the found items list.";
		internal const string ScanItemsFoundItemsListTitle = "Found Items";
		internal const string ScanItemsUnfoundItemsListTitle = "Unfound Items";
		internal const string ScanItemsDisplayProcessedItemsList = "Display All Found Items";
		internal const string ScanItemsDisplayUnfoundItemsList = "Display All Unfound Items";
		internal const string ScanItemsStatus = "Status";
		internal const string ScanItemsUnableToFindRecord = "No record found. Please try again.";
		internal const string ScanItemsConfirmCloseSessionTitle = "Confirm End Session";
		internal const string ScanItemsConfirmCloseSessionMessage = "Are you sure that you want to end this session and commit the session information to the logs?";
		internal const string ScanItemsCloseSessionErrorTitle = "Error";
		internal const string ScanItemsCloseSessionErrorMessage = "Unable to end session. Please refer to the log file for details.";
		internal const string ScanItemsConfirmDeleteSessionTitle = "Confirm Discard Session";
		internal const string ScanItemsConfirmDeleteSessionMessage = "Are you sure that you want to permanently discard this session? All scan information from this session will be lost.";
		internal const string ScanItemsAddToSessionTitle = "Add To Session";
		internal const string ScanItemsAddToSessionMessage = "This item is not currently included in this session. Would you like to add it to the session?";
		internal const string ScanItemsResetSessionItemTitle = "Confirm Record Reset";
		/// <summary>
		/// The adjacent literals are joined at compile time, so the message stays a const. The \r\n
		/// pairs give a blank line after the heading and before the closing question.
		/// </summary>
		internal const string ScanItemsResetSessionItemMessage = "The selected records will be reset as follows:\r\n\r\n" +
														"- 'Added' records will be removed from the session\r\n" +
														"- 'Present' records will be reset to 'Unprocessed' status\r\n" +
														"- Updated data will be reset to original values\r\n\r\n" +
														"Do you want to continue?";

		internal const string SessionPropertiesNewSessionTitle = "Start Audit Session";
		internal const string SessionPropertiesNewSessionDescription = "Enter a session name and click Start to start the session.";
		internal const string SessionPropertiesRenameSessionTitle = "Rename Audit Session";
		internal const string SessionPropertiesRenameSessionDescription = "Enter a session name and click Save to apply the changes.";
		internal const string SessionPropertiesNewSessionStartButton = "Start";
		internal const string SessionPropertiesNewSessionUpdateButton = "Update";

		/// <summary>
		/// These captions do not repeat the enum names. Unprocessed shows as "Not Found", New as
		/// "Added" and Present as "Found". The reset message above uses the 'Added', 'Present' and
		/// 'Unprocessed' wording as literal text.
		/// </summary>
		internal const string SessionItemStatusUnprocessedCaption = "Not Found";
		internal const string SessionItemStatusNewCaption = "Added";
		internal const string SessionItemStatusPresentCaption = "Found";
		internal const string SessionItemStatusToBeDeletedCaption = "To Be Deleted";

		#endregion Internal Constants

		#region Public Functions

		/// <summary>
		/// Collect the session item status captions to be used for filtering.
		/// </summary>
		/// <param name="status">A status value.</param>
		/// <returns>A status caption.</returns>
		internal static string GetCaptionForSessionItemStatus(ActivitySessionItemStatus status)
		{
			// Translation happens on each call, so the caption follows whatever language is active
			// at that moment. For example, Present yields Translate("Found"). A status value
			// outside the four listed cases returns String.Empty, and that value is not passed to
			// Translate.
			switch (status)
			{
				case ActivitySessionItemStatus.Unprocessed:
					return UiLocalizationUtilities.Translate(SessionItemStatusUnprocessedCaption);
				case ActivitySessionItemStatus.New:
					return UiLocalizationUtilities.Translate(SessionItemStatusNewCaption);
				case ActivitySessionItemStatus.Present:
					return UiLocalizationUtilities.Translate(SessionItemStatusPresentCaption);
				case ActivitySessionItemStatus.ToBeDeleted:
					return UiLocalizationUtilities.Translate(SessionItemStatusToBeDeletedCaption);
				default:
					return String.Empty;
			}
		}

		#endregion Public Functions

		#region Localization Functions

		/// <summary>
		/// Get a list of all Project captions.
		/// </summary>
		/// <returns>List of all language captions.</returns>
		public static IEnumerable<string> GetProjectCaptions()
		{
			// The list follows the order in which the constants are declared. A caption constant
			// added above appears here only if it is also added to this list. The result is not
			// deduplicated.
			return new List<string>
			{
				ResultWizardTitleSuccess,
				ResultWizardTitleFailed,
				ResultWizardDescriptionSuccess,
				ResultWizardDescriptionFailed,

				ScanItemsTitle,
				ScanItemsDescription,
				ScanItemsFoundItemsListTitle,
				ScanItemsUnfoundItemsListTitle,
				ScanItemsDisplayProcessedItemsList,
				ScanItemsDisplayUnfoundItemsList,
				ScanItemsStatus,
				ScanItemsUnableToFindRecord,
				ScanItemsConfirmCloseSessionTitle,
				ScanItemsConfirmCloseSessionMessage,
				ScanItemsCloseSessionErrorTitle,
				ScanItemsCloseSessionErrorMessage,
				ScanItemsConfirmDeleteSessionTitle,
				ScanItemsConfirmDeleteSessionMessage,
				ScanItemsAddToSessionTitle,
				ScanItemsAddToSessionMessage,
				ScanItemsResetSessionItemTitle,
				ScanItemsResetSessionItemMessage,

				SessionPropertiesNewSessionTitle,
				SessionPropertiesNewSessionDescription,
				SessionPropertiesRenameSessionTitle,
				SessionPropertiesRenameSessionDescription,
				SessionPropertiesNewSessionStartButton,
				SessionPropertiesNewSessionUpdateButton,

				SessionItemStatusUnprocessedCaption,
				SessionItemStatusNewCaption,
				SessionItemStatusPresentCaption,
				SessionItemStatusToBeDeletedCaption,
			};
		}

		// This dummy utility function could be called from App.xaml.cs to ensure that
		// certain controls defined in this assembly are not optimized/removed.
		public static void LoadObjects()
		{
			// Each object is created and then discarded. Creating it runs the constructor, which
			// loads the view's markup and localizes it.
			new ManualUpdatesWizardStep();
			new ResultWizardStep();
			new ScanItemsWizardStep();
			new ScanWizard();
			new SelectSessionWizardStep();
			new SessionPropertiesWizardStep();
			new UnprocessedItemsListWindow();
		}
		#endregion Localization Functions
	} // End of Class
}
