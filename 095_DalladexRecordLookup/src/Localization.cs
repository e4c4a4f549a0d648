/*
 * Keeps the English text of the record lookup feature as compile-time string constants and hands
 * it out as one list. The constants fall into groups: captions for the host, borrower and import
 * settings dialogs; title-and-message pairs for settings validation errors; and titles and
 * descriptions for the search-form and search-results wizard steps, several with a separate kiosk
 * wording. GetProjectCaptions gathers the constants into a list typed out by hand, so it holds
 * only what is written into its initializer. LoadObjects builds one instance of each of several
 * windows and wizard steps and keeps none of them.
 */
namespace Dalladex.RecordLookup
{
	using System.Collections.Generic;
	using System.Linq;
	using Dalladex.RecordLookup.Settings;

	using System.Windows;
	using SyneRa;
	using SyneRa.Exceptions;

	using UiWizard;

	using SettingsWindows;
	using WizardSteps;

	/// <summary>
	/// Nothing here is per instance. The constants are internal, and the public GetProjectCaptions
	/// is the member that hands their text outward.
	/// </summary>
	public static class Localization
	{

		#region Settings Captions

		#region Host Lookup Settings
		/// <summary>
		/// The &lt;ST&gt; token is left in the text as written, and nothing in this class replaces
		/// it.
		/// </summary>
		internal const string HostLookupAdditionalLogFieldsDesc = "<ST> includes all of the host lookup fields in the log. However, you can select up to eight additional host fields to be included in the log.";

		#endregion

		#region Borrower Lookup Settings
		internal const string BorrowerLookupSettingsDialogTitle = "Borrower Lookup Settings";
		internal const string BorrowerLookupFieldsDialogTitle = "Borrower Record Search Fields";
		internal const string BorrowerLookupSettingsDesc = "Assets can be checked out to a borrower. The borrower's information can be retrieved from Active Directory / LDAP or from a database.";
		internal const string BorrowerRecordIdentifierTitle = "Borrower Record Identifier";
		internal const string BorrowerRecordIdentifierDesc = "Select the record field that uniquely identifies a borrower record.";
		internal const string BorrowerSearchFieldsTitle = "Record Search Fields";
		/// <summary>
		/// The limits in this wording (four search fields here, eight log fields below) are only
		/// text, and nothing in this file ties them to the number of field slots the settings
		/// allocate.
		/// </summary>
		internal const string BorrowerSearchFieldDesc = "Select up to four record search fields that the user can enter to search for a borrower record; This data will be recorded in the logs. If set, the field's caption will be displayed on the search form.";
		/// <summary>
		/// Like the host text above, this carries the &lt;ST&gt; token unreplaced.
		/// </summary>
		internal const string BorrowerAdditionalLogFieldsDesc = "<ST> includes all of the record search fields in the log. However, you can select up to eight additional borrower fields to be included in the log.";
		internal const string BorrowerShowDetailsOption = "Show borrower details in the confirmation screen";
		internal const string BorrowerDatabaseRadioButtonCaption = "Borrower Database";
		#endregion

		#region Import Settings
		/// <summary>
		/// The import group matches the borrower group one for one, except that its log-field pair
		/// is worded as field mappings from a source database into a destination database.
		/// </summary>
		internal const string ImportAdditionalLogFieldTitle = "Field Mappings";
		internal const string ImportAdditionalLogFieldCaption = "Map the fields from the source database that you want to be imported into your destination database.";
		internal const string ImportLookupSettingsDialogTitle = "Record Import Settings";
		internal const string ImportLookupFieldsDialogTitle = "Record Import Fields";
		internal const string ImportLookupSettingsDatabaseOption = "Source Database";
		internal const string ImportLookupSettingsDesc = "Data from another data source can be imported into a new record during the enrollment process. The data can be retrieved from Active Directory / LDAP or from a database.";
		internal const string ImportRecordIdentifierTitle = "Source Database Record Identifier";
		internal const string ImportRecordIdentifierDesc = "Select the record field that uniquely identifies the record to be imported.";
		internal const string ImportSearchFieldTitle = "Source Fields";
		internal const string ImportSearchFieldDesc = "Select up to four fields from the source database that the user can enter to search for a record to import. If set, the field's caption will be displayed on the search form.";
		internal const string ImportShowDetailsOptions = "Show record details in the confirmation screen";
		#endregion

		#region Validation Messages
		/// <summary>
		/// Each validation case has a Title constant and a Msg constant. When adding a case, add
		/// both, and add both to GetProjectCaptions.
		/// </summary>
		internal const string ErrorAdNotConfiguredTitle = "Active Directory / LDAP Connection Not Configured";
		internal const string ErrorAdNotConfiguredMsg = "At least one Active Directory or LDAP connection must be configured.";
		internal const string ErrorDbConnectionNotConfiguredTitle = "Database Connection Not Configured";
		internal const string ErrorDbConnectionNotConfiguredMsg = "You must configure the database connection.";
		internal const string ErrorIdFieldNotMappedTitle = "ID Field Missing";
		internal const string ErrorIdFieldNotMappedMsg = "You must select the field that represents the record ID.";
		internal const string ErrorSearchFieldNotMappedTitle = "No Search Fields Configured";
		internal const string ErrorSearchFieldNotMappedMsg = "You must configure at least one search field.";
		internal const string ErrorSearchFieldCaptionMissingTitle = "Search Field Caption Missing";
		internal const string ErrorSearchFieldCaptionMissingMsg = "Each selected search field must have a caption.";
		/// <summary>
		/// The shown text says "report field" while the identifiers say LogField, so search by
		/// identifier, not by wording.
		/// </summary>
		internal const string ErrorLogFieldCaptionMissingTitle = "Report Field Caption Missing";
		internal const string ErrorLogFieldCaptionMissingMsg = "Each selected report field must have a caption.";
		#endregion

		#endregion

		#region Default Wizard Captions
		/// <summary>
		/// Each wizard step has a Title and a Desc constant. The Kiosk-suffixed pairs are alternate
		/// wordings that speak directly to the person at the screen.
		/// </summary>
		internal const string SearchFormWizardStepHostLookupTitle = "Lookup Host Information";
		internal const string SearchFormWizardStepHostLookupDesc = "Enter the details of the person hosting the visitor in the search form below.";

		internal const string SearchFormWizardStepHostLookupTitleKiosk = "Enter Host Information";
		internal const string SearchFormWizardStepHostLookupDescKiosk = "Please enter the details of the person that you are visiting in the search form below.";

		internal const string SearchFormWizardStepBorrowerLookupTitle = "Lookup Borrower Record";
		internal const string SearchFormWizardStepBorrowerLookupDesc = "Enter the borrower's information in the search form below.";

		internal const string SearchFormWizardStepPersonLookupTitleKiosk = "Enter Your Information";
		internal const string SearchFormWizardStepPersonLookupDescKiosk = "Please enter your information in the form below.";

		internal const string SearchFormWizardStepImportTitle = "Import Record Data";
		internal const string SearchFormWizardStepImportDesc = "Locate the record to import by entering as much of the requested information as possible.";

		/// <summary>
		/// Same text as the person kiosk pair above, but held in separate constants, so each can be
		/// reworded alone and the two can drift apart.
		/// </summary>
		internal const string SearchFormWizardStepCardholderLookupTitleKiosk = "Enter Your Information";
		internal const string SearchFormWizardStepCardholderLookupDescKiosk = "Please enter your information in the form below.";

		internal const string SearchFormWizardStepCardholderLookupTitle = "Cardholder Search";
		internal const string SearchFormWizardStepCardholderLookupDesc = "Enter the cardholder's information to lookup their record.";

		internal const string SearchFormWizardStepVisitorLookupTitle = "Visitor Search";
		/// <summary>
		/// The visitor step has two descriptions: this one mentions scanning a pre-registration
		/// barcode, and the NoPreReg one below leaves that out. This class does not choose between
		/// them.
		/// </summary>
		internal const string SearchFormWizardStepVisitorLookupDesc = "If the visitor has their pre-registration e-mail, scan the barcode now. Otherwise enter their information in the form below.";
		internal const string SearchFormWizardStepVisitorLookupNoPreRegDesc = "Enter the visitor information in the form below.";

		internal const string SearchFormWizardStepAllRecordsLabel = "Show All Records";
		/// <summary>
		/// There are three result messages: none found, more than one found, and a shorter
		/// none-found wording for hosts that does not ask the user to try again.
		/// </summary>
		internal const string NoRecordsFoundMessage = "No records found. Please try again.";
		internal const string MultipleRecordsFoundMessage = "Multiple records found. Enter additional information and try again.";
		internal const string NoHostRecordsFoundMessage = "No records found.";

		/// <summary>
		/// Search-results steps follow the same Title/Desc pattern, and some add an AllRecords
		/// variant alongside the Lookup one.
		/// </summary>
		internal const string SearchResultsWizardStepHostLookupTitle = "Select Host";
		internal const string SearchResultsWizardStepHostLookupDesc = "Select the host from the following search list.";

		internal const string SearchResultsWizardStepHostLookupTitleKiosk = "Select Host";
		internal const string SearchResultsWizardStepHostLookupDescKiosk = "Select your host from the following list.";

		/// <summary>
		/// "Matching Records Found" is the text of four constants (the borrower, person kiosk,
		/// import and cardholder titles), so the caption list returned below holds that string four
		/// times.
		/// </summary>
		internal const string SearchResultsWizardStepBorrowerLookupTitle = "Matching Records Found";
		internal const string SearchResultsWizardStepBorrowerAllRecordsTitle = "Select A Borrower";
		internal const string SearchResultsWizardStepBorrowerLookupDesc = "Select the borrower from the following list.";

		internal const string SearchResultsWizardStepPersonLookupTitleKiosk = "Matching Records Found";
		internal const string SearchResultsWizardStepPersonAllRecordsTitle = "Select A Record";
		internal const string SearchResultsWizardStepPersonLookupDescKiosk = "Select your record from the following list.";
		internal const string SearchResultsWizardStepPersonAllRecordsDesc = "Select your record from the following list.";

		internal const string SearchResultsWizardStepImportTitle = "Matching Records Found";
		internal const string SearchResultsWizardStepImportAllRecordsTitle = "Select A Record";
		internal const string SearchResultsWizardStepImportDesc = "Select a record from the following list.";

		/// <summary>
		/// The customer database group comes with two add-new button captions whose wording
		/// differs: "Register as New Visitor" and "Register New Visitor".
		/// </summary>
		internal const string SearchResultsWizardStepCustomerDatabaseLookupTitle = "Matching Visitor Records Found";
		internal const string SearchResultsWizardStepCustomerDatabaseLookupDesc = "Select an existing visitor record or register as a new visitor.";
		internal const string SearchResultsWizardStepCustomerDatabaseLookupAddNewButton = "Register as New Visitor";
		internal const string SearchResultsWizardStepCustomerAllRecordsTitle = "Visitors";
		internal const string SearchResultsWizardStepCustomerAllRecordsDesc = "Select an existing visitor or register a new visitor.";
		internal const string SearchResultsWizardStepCustomerDbListAddNewButton = "Register New Visitor";

		internal const string SearchResultsWizardStepCardholderLookupTitle = "Matching Records Found";
		internal const string SearchResultsWizardStepCardholderLookupDesc = "Select a record or click 'Add New Record' to enroll a new cardholder.";

		internal const string SearchFormWizardStepCustomerDatabaseLookupIdColumnDescription = "Pre-Registration Code";
		#endregion

		/// <summary>
		/// Contains the &lt;ST&gt; token twice, once inside a menu path, and is returned unreplaced
		/// like the other tokens.
		/// </summary>
		internal const string NoMappedFieldsError = "There are no search fields mapped for this <ST> group. To configure, open Settings > <ST> Group > Manage > Edit > Database > Record Search.";
		internal const string AddNewRecordCaption = "Add New Record";
		internal const string SkipToDocumentScanCaption = "Skip to Document Scan";

		/// <summary>
		/// Builds a new List on every call. Every constant declared above appears exactly once, but
		/// not strictly in declaration order: for example, NoHostRecordsFoundMessage comes before
		/// MultipleRecordsFoundMessage. A constant added to the class but not to this initializer
		/// is missing from the result.
		/// </summary>
		public static IEnumerable<string> GetProjectCaptions()
		{
			// Values repeat in this list. Besides the four copies of "Matching Records Found", the
			// strings "Select Host", "Select A Record", "Enter Your Information" and "Please enter
			// your information in the form below." each occur twice, so a consumer that keys by
			// text will merge them.
			var strings = new List<string>()
			{
				HostLookupAdditionalLogFieldsDesc,
				BorrowerLookupSettingsDialogTitle,
				BorrowerLookupFieldsDialogTitle,
				BorrowerLookupSettingsDesc,
				BorrowerRecordIdentifierTitle,
				BorrowerRecordIdentifierDesc,
				BorrowerSearchFieldsTitle,
				BorrowerSearchFieldDesc,
				BorrowerAdditionalLogFieldsDesc,
				BorrowerShowDetailsOption,
				BorrowerDatabaseRadioButtonCaption,
				ImportAdditionalLogFieldTitle,
				ImportAdditionalLogFieldCaption,
				ImportLookupSettingsDialogTitle,
				ImportLookupFieldsDialogTitle,
				ImportLookupSettingsDatabaseOption,
				ImportLookupSettingsDesc,
				ImportRecordIdentifierTitle,
				ImportRecordIdentifierDesc,
				ImportSearchFieldTitle,
				ImportSearchFieldDesc,
				ImportShowDetailsOptions,
				ErrorAdNotConfiguredTitle,
				ErrorAdNotConfiguredMsg,
				ErrorDbConnectionNotConfiguredTitle,
				ErrorDbConnectionNotConfiguredMsg,
				ErrorIdFieldNotMappedTitle,
				ErrorIdFieldNotMappedMsg,
				ErrorSearchFieldNotMappedTitle,
				ErrorSearchFieldNotMappedMsg,
				ErrorSearchFieldCaptionMissingTitle,
				ErrorSearchFieldCaptionMissingMsg,
				ErrorLogFieldCaptionMissingTitle,
				ErrorLogFieldCaptionMissingMsg,
				SearchFormWizardStepHostLookupTitle,
				SearchFormWizardStepHostLookupDesc,
				SearchFormWizardStepHostLookupTitleKiosk,
				SearchFormWizardStepHostLookupDescKiosk,
				SearchFormWizardStepBorrowerLookupTitle,
				SearchFormWizardStepBorrowerLookupDesc,
				SearchFormWizardStepPersonLookupTitleKiosk,
				SearchFormWizardStepPersonLookupDescKiosk,
				SearchFormWizardStepImportTitle,
				SearchFormWizardStepImportDesc,
				SearchFormWizardStepCardholderLookupTitleKiosk,
				SearchFormWizardStepCardholderLookupDescKiosk,
				SearchFormWizardStepCardholderLookupTitle,
				SearchFormWizardStepCardholderLookupDesc,
				SearchFormWizardStepVisitorLookupTitle,
				SearchFormWizardStepVisitorLookupDesc,
				SearchFormWizardStepVisitorLookupNoPreRegDesc,
				SearchFormWizardStepAllRecordsLabel,
				NoRecordsFoundMessage,
				NoHostRecordsFoundMessage,
				MultipleRecordsFoundMessage,
				SearchResultsWizardStepHostLookupTitle,
				SearchResultsWizardStepHostLookupDesc,
				SearchResultsWizardStepHostLookupTitleKiosk,
				SearchResultsWizardStepHostLookupDescKiosk,
				SearchResultsWizardStepBorrowerLookupTitle,
				SearchResultsWizardStepBorrowerAllRecordsTitle,
				SearchResultsWizardStepBorrowerLookupDesc,
				SearchResultsWizardStepPersonLookupTitleKiosk,
				SearchResultsWizardStepPersonAllRecordsTitle,
				SearchResultsWizardStepPersonLookupDescKiosk,
				SearchResultsWizardStepPersonAllRecordsDesc,
				SearchResultsWizardStepImportTitle,
				SearchResultsWizardStepImportAllRecordsTitle,
				SearchResultsWizardStepImportDesc,
				SearchResultsWizardStepCustomerDatabaseLookupTitle,
				SearchResultsWizardStepCustomerAllRecordsTitle,
				SearchResultsWizardStepCustomerDatabaseLookupDesc,
				SearchResultsWizardStepCustomerAllRecordsDesc,
				SearchResultsWizardStepCustomerDatabaseLookupAddNewButton,
				SearchResultsWizardStepCustomerDbListAddNewButton,
				SearchResultsWizardStepCardholderLookupTitle,
				SearchResultsWizardStepCardholderLookupDesc,
				SearchFormWizardStepCustomerDatabaseLookupIdColumnDescription,
				NoMappedFieldsError,
				AddNewRecordCaption,
				SkipToDocumentScanCaption
			};

			// The caller gets the list itself, typed as IEnumerable<string>. Since each call
			// builds a fresh list, changing one returned list does not affect later calls.
			return strings;
		}

		/// <summary>
		/// Creates one object of each listed type and lets all of them go when the method ends.
		/// Nothing is returned or stored, so the only lasting effect is whatever the constructors
		/// themselves do.
		/// </summary>
		public static void LoadObjects()
		{
			// Objects are created in this order. If a constructor throws, the ones after it are
			// not created and the exception reaches the caller.
			var importFieldMappingsWindow = new ImportFieldMappingsWindow();
			var recordLookupWizard = new RecordLookupWizard();
			var recordLookupLogFieldsWindow = new RecordLookupLogFieldsWindow();
			var recordLookupSearchFieldsWindow = new RecordLookupSearchFieldsWindow();
			var searchFormWizardStep = new SearchFormWizardStep();
			var searchResultsWizardStep = new SearchResultsWizardStep();
			var settingsWindow = new SettingsWindow();
			var vb6RecordLookupWizard = new Vb6RecordLookupWizard();
		}
	}
}
