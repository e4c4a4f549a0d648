/*
 * Code-behind for a two-step record lookup wizard: a search form step followed by a search results
 * step. It holds no lookup state of its own and forwards each setting and query to a
 * RecordLookupWizardController. Initialize wires the steps' events to handlers here, resets the
 * controller and loads lookup settings chosen by Usage before handing over to the base wizard.
 * Search handlers reload settings and run the search through the controller, and the results step
 * writes the user's pick back into it. The host answers questions through out-parameter events
 * (settings, whether lookup is enabled, visit mode) and gets RecordSelected when the wizard moves
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using SyneRa;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.RecordLookup.WizardSteps;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.RecordLookup
{
	public partial class RecordLookupWizard
	{
		/// <summary>
		/// Owns the settings, results, selected record and selected visit. The constructor creates
		/// it, and every property below only reads or writes it.
		/// </summary>
		private RecordLookupWizardController WizardController { get; set; }

		public RecordLookupSettings.UsageOptions Usage
		{
			get { return WizardController.Usage; }
			set { WizardController.Usage = value; }
		}

		public bool AllowAddRecord
		{
			get { return WizardController.AllowAddRecord; }
			set { WizardController.AllowAddRecord = value; }
		}

		public bool AllowBlankSearchFields
		{
			get { return WizardController.AllowBlankSearchFields; }
			set { WizardController.AllowBlankSearchFields = value; }
		}

		public bool UseSearchFieldsOnly
		{
			get { return WizardController.UseSearchFieldsOnly; }
			set { WizardController.UseSearchFieldsOnly = value; }
		}

		public bool ShowSkipSearchButton
		{
			get
			{
				return WizardController.ShowSkipSearchButton;
			}
			set
			{
				WizardController.ShowSkipSearchButton = value;
			}
		}

		/// <summary>
		/// These four properties are write-only and have no getter. A value set here can only be
		/// read back through the controller.
		/// </summary>
		public bool SelectFromList
		{
			set
			{
				WizardController.SelectFromList = value;
			}
		}

		public bool ShowMultipleMatches
		{
			set
			{
				WizardController.ShowMultipleMatches = value;
			}
		}

		public bool AllLocations
		{
			set
			{
				WizardController.AllLocations = value;
			}
		}

		public bool AllGroups
		{
			set
			{
				WizardController.AllGroups = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first so the named steps and tabControl1 exist. Usage
		/// defaults to HostLookup, so callers must set Usage after construction and before
		/// Initialize to pick another branch there.
		/// </summary>
		public RecordLookupWizard()
		{
			InitializeComponent();

			WizardController = new RecordLookupWizardController();

			UiLocalizationUtilities.LocalizeUserControl(this);

			WizardController.Usage = RecordLookupSettings.UsageOptions.HostLookup;
		}

		protected override TabControl GetUiWizardTabControl()
		{
			return tabControl1;
		}

		/// <summary>
		/// Returns false while no settings are loaded, for example before Initialize or when
		/// Initialize returned early for lack of a card source.
		/// </summary>
		public bool IsConfigured()
		{
			return WizardController.LookupSettings != null && WizardController.LookupSettings.IsConfigured();
		}

		[SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
		public override void Initialize()
		{
			// The order of this list is the navigation order: the search form comes first and the
			// results second.
			WizardSteps = new List<IUiWizardStep>(new IUiWizardStep[]
			                                      {
			                                      	searchFormWizardStep1,
			                                      	searchResultsWizardStep1
			                                      });

			// Each handler is removed before it is added, so calling Initialize more than once
			// still leaves one subscription per event and no duplicate searches.
			searchFormWizardStep1.GetViewModel -= SearchFormWizardStepGetViewModel;
			searchFormWizardStep1.GetViewModel += SearchFormWizardStepGetViewModel;
			searchFormWizardStep1.IsSearchForVisits -= SearchFormWizardStepIsSearchForVisits;
			searchFormWizardStep1.IsSearchForVisits += SearchFormWizardStepIsSearchForVisits;
			searchFormWizardStep1.ExecuteVisitSearch -= SearchFormWizardStepExecuteVisitSearch;
			searchFormWizardStep1.ExecuteVisitSearch += SearchFormWizardStepExecuteVisitSearch;
			searchFormWizardStep1.ExecuteVisitSearchByFields -= SearchFormWizardStepExecuteVisitSearchByFields;
			searchFormWizardStep1.ExecuteVisitSearchByFields += SearchFormWizardStepExecuteVisitSearchByFields;
			searchFormWizardStep1.ExecuteSearch -= SearchFormWizardStepExecuteSearch;
			searchFormWizardStep1.ExecuteSearch += SearchFormWizardStepExecuteSearch;
			searchFormWizardStep1.ExecuteSearchByBarcodeField -= SearchFormWizardStepExecuteSearchByBarcodeField;
			searchFormWizardStep1.ExecuteSearchByBarcodeField += SearchFormWizardStepExecuteSearchByBarcodeField;
			searchResultsWizardStep1.SelectionChanged -= SearchResultsWizardStepSelectionChanged;
			searchResultsWizardStep1.SelectionChanged += SearchResultsWizardStepSelectionChanged;
			searchFormWizardStep1.OnAllRecordsButtonClick -= SearchFormWizardStepAllRecordsButtonOnClick;
			searchFormWizardStep1.OnAllRecordsButtonClick += SearchFormWizardStepAllRecordsButtonOnClick;
			searchFormWizardStep1.SearchSkipped -= OnSearchSkipped;
			searchFormWizardStep1.SearchSkipped += OnSearchSkipped;
			searchResultsWizardStep1.GetViewModel -= SearchResultsWizardStepGetViewModel;
			searchResultsWizardStep1.GetViewModel += SearchResultsWizardStepGetViewModel;
			searchResultsWizardStep1.SelectRecord -= SearchResultsWizardStepSelectRecord;
			searchResultsWizardStep1.SelectRecord += SearchResultsWizardStepSelectRecord;
			searchResultsWizardStep1.RequestRecordCheck -= WizardStepRequestRecordCheck;
			searchResultsWizardStep1.RequestRecordCheck += WizardStepRequestRecordCheck;
			
			// Earlier lookup state and results are cleared before any settings are reloaded.
			WizardController.Reset();

			searchResultsWizardStep1.ClearSearch();

			// With no selected card source this returns before any settings are loaded and before
			// base.Initialize runs. IsConfigured then stays false unless settings were loaded
			// earlier.
			if(VeldaVioDataManager.Instance().SelectedCardSource == null)
			{
				return;
			}

			if(Usage == RecordLookupSettings.UsageOptions.VisitorLookup ||
			   Usage == RecordLookupSettings.UsageOptions.CardholderLookup)
			{
				WizardController.LoadCustomerDatabaseLookupSettings();
			}
			else if (Usage == RecordLookupSettings.UsageOptions.HostLookup)
			{
				// Load up any non-default settings from the host before initializing the wizard
				WizardController.LookupSettings = VeldaVioDataManager.Instance().SelectedCardSource.HostLookupSettings as RecordLookupSettings ?? new HostLookupSettings();
				// The "as" cast gives null when the card source holds no RecordLookupSettings, and
				// fresh HostLookupSettings are used in that case. Workstation task search settings
				// are then loaded on top.
				WizardController.LoadTaskSearchSettingsFromWorkstation();
			}
			else
			{
				// For any other Usage the host supplies the settings. With no subscriber they are
				// null, and IsConfigured then reports false.
				RecordLookupSettings recordLookupSettings;
				OnGetRecordLookupSettings(out recordLookupSettings);
				WizardController.LookupSettings = recordLookupSettings;
				WizardController.LoadTaskSearchSettingsFromWorkstation();
			}

			base.Initialize();
		}

		/// <summary>
		/// Moving forward means the user accepted the current choice. RecordSelected fires before
		/// the base class hides the step, and the record it passes may be null.
		/// </summary>
		protected override void Hide(bool moveForward)
		{
			if (moveForward)
			{
				OnRecordSelected();
			}
			base.Hide(moveForward);
		}

		/// <summary>
		/// With no subscriber the step is disallowed.
		/// </summary>
		public override bool IsStepAllowed()
		{
			bool isLookupEnabled;
			OnGetIsLookupEnabled(out isLookupEnabled);
			return isLookupEnabled;
		}

		public SearchResult GetSearchResult()
		{
			return WizardController.SelectedRecord;
		}

		public TokenValueDictionary GetRecordForImport()
		{
			return WizardController.GetRecordForImport();
		}

		/// <summary>
		/// The validity flag is dropped, so values are returned even when the form reports them
		/// invalid.
		/// </summary>
		public TokenValueDictionary GetValuesUsedForSearch()
		{
			bool isValid;
			return searchFormWizardStep1.ReadValuesFromUi(out isValid);
		}

		/// <summary>
		/// The noRecords flag is not passed back. The caller only sees the controller's
		/// SelectedVisit after the search.
		/// </summary>
		public Visit SearchForVisitForSelectedVisitor(bool isForSignOut)
		{
			bool noRecords;
			WizardController.SearchForVisitForSelectedVisitor(isForSignOut, out noRecords);

			return GetVisit();
		}

		public bool GetNextButtonEnabledState()
		{
			var currentStep = GetCurrentStep();

			return currentStep != null && currentStep.IsNextButtonEnabled();
		}

		/// <summary>
		/// Fills the form, then moves the wizard forward in code as if Next were pressed. The count
		/// is read from the controller after that transition.
		/// </summary>
		public int SearchForVisitor(TokenValueDictionary searchFields)
		{
			searchFormWizardStep1.WriteValuesToUi(searchFields);

			TransitionStep(true, false);

			return WizardController.GetNumberOfRecords();
		}

		private VisitTable GetVisit()
		{
			return WizardController.SelectedVisit;
		}

		/// <summary>
		/// On the search form, null stops navigation when the controller reports that no record
		/// selection is needed. Otherwise the base class picks the next step, which is the results
		/// step.
		/// </summary>
		protected override IUiWizardStep GetNextStep()
		{
			if (Equals(GetCurrentStep(), searchFormWizardStep1) && !WizardController.IsRecordSelectionNeeded())
			{
				return null;
			}
			return base.GetNextStep();
		}

		/// <summary>
		/// Next is enabled exactly when the controller holds a selected record.
		/// </summary>
		private void OnSelectionChanged(object sender)
		{
			WizardStepRequestEnableNextButtonHandler(sender, new UiWizardEnableButtonEventArgs(WizardController.SelectedRecord != null));
		}

		public delegate void RecordSelectedDelegate(SearchResult record);

		public event RecordSelectedDelegate RecordSelected;

		private void OnRecordSelected()
		{
			if (RecordSelected != null)
			{
				RecordSelected(GetSearchResult());
			}
		}

		/// <summary>
		/// These events return values through out parameters. With several subscribers each one
		/// writes the same variable, so the last subscriber's value wins.
		/// </summary>
		public delegate void GetRecordLookupSettingsDelegate(out RecordLookupSettings recordLookupSettings);

		public event GetRecordLookupSettingsDelegate GetRecordLookupSettings;

		private void OnGetRecordLookupSettings(out RecordLookupSettings recordLookupSettings)
		{
			if (GetRecordLookupSettings != null)
			{
				GetRecordLookupSettings(out recordLookupSettings);
				}
		else
		{
			recordLookupSettings = null;
		}
		}

		public delegate void GetIsLookupEnabledDelegate(out bool isLookupEnabled);

		public event GetIsLookupEnabledDelegate GetIsLookupEnabled;

		/// <summary>
		/// Defaults to false so a missing subscriber disables the lookup rather than leaving the
		/// value unset.
		/// </summary>
		private void OnGetIsLookupEnabled(out bool isLookupEnabled)
		{
			if (GetIsLookupEnabled != null)
			{
				GetIsLookupEnabled(out isLookupEnabled);
			}
			else
			{
				isLookupEnabled = false;
			}
		}

		public delegate void SearchSkippedHandler();

		public event SearchSkippedHandler SearchSkipped;

		/// <summary>
		/// With no subscriber, skipping a search does nothing.
		/// </summary>
		private void OnSearchSkipped()
		{
			if (SearchSkipped == null)
			{
				return;
			}
			SearchSkipped();
		}

		private void SearchResultsWizardStepSelectionChanged(object sender, EventArgs args)
		{
			OnSelectionChanged(sender);
		}

		private void SearchFormWizardStepGetViewModel(out SearchFormViewModel searchFormViewModel)
		{
			searchFormViewModel = WizardController.GetSearchFormViewModel();
		}

		public delegate void IsSearchForVisitsDelegate(out bool searchForVisits, out bool isForSignOut);

		public event IsSearchForVisitsDelegate IsSearchForVisits;

		/// <summary>
		/// Both flags start false and stay false unless Usage is VisitorLookup and the host
		/// subscribes to IsSearchForVisits.
		/// </summary>
		private void SearchFormWizardStepIsSearchForVisits(out bool searchForVisits, out bool isForSignOut)
		{
			searchForVisits = false;
			isForSignOut = false;

			if(WizardController.Usage != RecordLookupSettings.UsageOptions.VisitorLookup)
			{
				return;
			}

			if(IsSearchForVisits == null)
			{
				return;
			}

			IsSearchForVisits(out searchForVisits, out isForSignOut);
		}

		private void SearchFormWizardStepExecuteVisitSearch(string preRegCode)
		{
			WizardController.SearchForVisit(preRegCode);
		}

		private void SearchFormWizardStepExecuteVisitSearchByFields(TokenValueDictionary searchFields, bool isForSignOut, out bool visitFound)
		{
			WizardController.SearchForVisit(searchFields, isForSignOut, out visitFound);
		}

		/// <summary>
		/// Settings are reloaded before every search, so each search uses the current customer
		/// database or workstation settings. The wait cursor is limited to the using block around
		/// the search.
		/// </summary>
		private void SearchFormWizardStepExecuteSearch(TokenValueDictionary searchFieldsAndValues)
		{
			if(Usage == RecordLookupSettings.UsageOptions.VisitorLookup ||
			   Usage == RecordLookupSettings.UsageOptions.CardholderLookup)
			{
				WizardController.LoadCustomerDatabaseLookupSettings();
			}
			else
			{
				WizardController.LoadTaskSearchSettingsFromWorkstation();
			}

			using (var mouseCursor = new MouseCursor())
			{
				mouseCursor.SetWaitingState();
				WizardController.Search(searchFieldsAndValues, true);
			}	
		}

		/// <summary>
		/// Always loads customer database settings, whatever the Usage. It then searches on a
		/// one-entry dictionary keyed by the settings' BarcodeField, for example {BarcodeField:
		/// "12345"}.
		/// </summary>
		private void SearchFormWizardStepExecuteSearchByBarcodeField(string barcodeFieldValue)
		{
			WizardController.LoadCustomerDatabaseLookupSettings();

			using (var mouseCursor = new MouseCursor())
			{
				mouseCursor.SetWaitingState();

				var searchFieldsAndValues = new TokenValueDictionary();

				searchFieldsAndValues.Add(WizardController.LookupSettings.BarcodeField, barcodeFieldValue);

				WizardController.Search(searchFieldsAndValues, true);
			}
		}

		private void SearchFormWizardStepAllRecordsButtonOnClick()
		{
			// Retrieve all records instead of those that match the search criteria
			WizardController.RetrieveAllRecords = true;
			// Both flags are true only while the forward transition runs, so that one fetch
			// returns every record. They are reset right after so later searches use the form's
			// criteria again.
			searchFormWizardStep1.FetchingAllRecords = true;
			TransitionStep(true, false);
			WizardController.RetrieveAllRecords = false;
			searchFormWizardStep1.FetchingAllRecords = false;
		}

		/// <summary>
		/// The stored record is what GetSearchResult returns and what RecordSelected passes to the
		/// host.
		/// </summary>
		private void SearchResultsWizardStepSelectRecord(SearchResult searchResult)
		{
			WizardController.SelectedRecord = searchResult;
		}

		private void SearchResultsWizardStepGetViewModel(out SearchResultViewModel searchResultViewModel)
		{
			searchResultViewModel = WizardController.GetSearchResultViewModel();
		}
	}
}
