using System.Linq;
using System.Windows;
using SyneRa;
using Dalladex.RecordLookup;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;



namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    public partial class LibraryCheckOutWizard
    {
        /// <summary>
        /// The parameter names here are only labels. OnSendEmail forwards whatever string and
        /// integer the controller raises.
        /// </summary>
        public delegate void SendEmailDelegate(string assetId, int borrowerPrimaryKey);
        public delegate void ExecuteAdvancedSearchDelegate();
        public delegate void ExecuteSelectFromListDelegate();
        public delegate void ExecuteImportScannedAssetsDelegate();
        public delegate void CheckActionRulesHandler(string assetBarcodeNumber, out bool isActionAllowed, out string violatedRules);
        public delegate void PerformAutoUpdatesHandler(string assetBarcodeNumber, out TokenValueDictionary updatedValues);

        // Constructor
        public LibraryCheckOutWizard()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        protected override System.Windows.Controls.TabControl GetUiWizardTabControl()
        {
            return tabControl1;
        }

        public override void Initialize()
        {
            // This order is the step order of the wizard. IsLastStepSelected assumes the return
            // date step follows manual updates, which follows scanning.
            WizardSteps = new System.Collections.Generic.List<UiWizard.IUiWizardStep> { recordLookupWizard1, scanItemsWizardStep1, manualUpdatesWizardStep1, ReturnDateWizardStep1, resultWizardStep1 };

            // Each handler is removed before it is added, so calling Initialize again does not
            // attach it twice and fire it twice.
            recordLookupWizard1.RecordSelected -= RecordLookupRecordSelected;
            recordLookupWizard1.RecordSelected += RecordLookupRecordSelected;

            recordLookupWizard1.GetRecordLookupSettings -= GetRecordLookupSettings;
            recordLookupWizard1.GetRecordLookupSettings += GetRecordLookupSettings;

            recordLookupWizard1.GetIsLookupEnabled -= GetIsLookupEnabled;
            recordLookupWizard1.GetIsLookupEnabled += GetIsLookupEnabled;

            // We want to search using the borrower details
            recordLookupWizard1.Usage = RecordLookupSettings.UsageOptions.BorrowerLookup;

            // Default set of options
            recordLookupWizard1.ShowMultipleMatches = true;
            // These options are set before base.Initialize so they are in place when the base
            // class prepares the steps.
            recordLookupWizard1.SelectFromList = true;

            // Reset before we start
            LibraryCheckOutController.Instance.Reset();

            // Send email notification event
            LibraryCheckOutController.Instance.SendEmail -= OnSendEmail;
            // The controller is a shared instance that outlives this control. Removing the handler
            // first keeps a second Initialize from adding it twice.
            LibraryCheckOutController.Instance.SendEmail += OnSendEmail;

            // Perform any automatic updates
            LibraryCheckOutController.Instance.PerformAutoUpdates -= OnPerformAutoUpdates;
            LibraryCheckOutController.Instance.PerformAutoUpdates += OnPerformAutoUpdates;

            // Wizard step events
            scanItemsWizardStep1.ExecuteAdvancedSearch -= OnExecuteAdvancedSearch;
            scanItemsWizardStep1.ExecuteSelectFromList -= OnExecuteSelectFromList;
            scanItemsWizardStep1.ExecuteImportScannedAssets -= OnExecuteImportScannedAssets;
            scanItemsWizardStep1.CheckActionRules -= OnCheckActionRules;
            scanItemsWizardStep1.ExecuteAdvancedSearch += OnExecuteAdvancedSearch;
            scanItemsWizardStep1.ExecuteSelectFromList += OnExecuteSelectFromList;
            scanItemsWizardStep1.ExecuteImportScannedAssets += OnExecuteImportScannedAssets;
            scanItemsWizardStep1.CheckActionRules += OnCheckActionRules;

            // The steps and handlers must be set up before the base class starts the wizard.
            base.Initialize();
        }

        // Step requested the buttons text be changed
        protected override void WizardStepRequestSetNextButtonHandler(object sender, UiWizardButtonEventArgs args)
        {
            // This is the first step
            if (ReferenceEquals(sender, recordLookupWizard1))
            {
                // The lookup step is checked first, so it always shows "Next >>" even when no
                // later step is allowed.
                args.ButtonText = UiLocalizationUtilities.Translate("Next >>");
            }
            // Is this last step?
            else if (IsLastStepSelected())
            {
                // "Check Out" appears on whichever step is the last one allowed before the result
                // step.
                args.ButtonText = UiLocalizationUtilities.Translate("Check Out");
            }

            // Let the base code handle the rest
            base.WizardStepRequestSetNextButtonHandler(sender, args);
        }

        // True if the outside component is currently in focus
        public bool OutsideControlHasFocus { get; internal set; }

        // Event we pass up when the host should send an email
        public event SendEmailDelegate SendEmail;
        private void OnSendEmail(string assetPrimaryKey, int borrowPrimaryKey)
        {
            if (SendEmail == null)
            {
                return;
             }

            SendEmail(assetPrimaryKey, borrowPrimaryKey);
        }

        // Event we pass up when the user wants to search for Assets
        public event ExecuteAdvancedSearchDelegate ExecuteAdvancedSearch;
        public event ExecuteSelectFromListDelegate ExecuteSelectFromList;
        public event ExecuteImportScannedAssetsDelegate ExecuteImportScannedAssets;
        public event CheckActionRulesHandler CheckActionRules;
        public void OnCheckActionRules(string assetBarcodeNumber, out bool isActionAllowed, out string violatedRules)
        {
            // With no subscriber, the action is refused. The host must handle this event or every
            // item is blocked.
            isActionAllowed = false;
            violatedRules = string.Empty;

            if (CheckActionRules == null)
            {
                return;
            }

            CheckActionRules(assetBarcodeNumber, out isActionAllowed, out violatedRules);
        }

        // Event we pass up when asset automatic updates should be applied
        public event PerformAutoUpdatesHandler PerformAutoUpdates;
        public void OnPerformAutoUpdates(string assetBarcodeNumber, out TokenValueDictionary updatedValues)
        {
            // The out value is always assigned, so callers get an empty dictionary rather than
            // null when no host is subscribed.
            updatedValues = new TokenValueDictionary();

            if (PerformAutoUpdates == null)
            {
                return;
            }

            PerformAutoUpdates(assetBarcodeNumber, out updatedValues);
        }

        public void ReturnControl()
        {
            // The host calls this when its own search, list or import window is done, undoing the
            // flag set by the On… handlers.
            OutsideControlHasFocus = false;
        }

        // External method to process an ID value from the host application
        public bool ProcessAssetId(string assetId, out string errorMessage)
        {
            // The false argument is passed as the second parameter of ProcessItem for items that
            // come from the host.
            return scanItemsWizardStep1.ProcessItem(assetId, false, out errorMessage);
        }

        // Determine if this is the last step selected
        private bool IsLastStepSelected()
        {
            var currentWizardStep = GetCurrentStep();

            // This is the Return Date step
            if (ReferenceEquals(currentWizardStep, ReturnDateWizardStep1))
            {
                return true;
            }

            // This is the Manual Update step and the Return Date step is not allowed
            if (ReferenceEquals(currentWizardStep, manualUpdatesWizardStep1) && (ReturnDateWizardStep1.IsStepAllowed() == false))
            {
                return true;
            }

            // This is the scan step and no other steps are allowed
            if (ReferenceEquals(currentWizardStep, scanItemsWizardStep1) && (manualUpdatesWizardStep1.IsStepAllowed() == false) && (ReturnDateWizardStep1.IsStepAllowed() == false))
            {
                return true;
            }

            return false;
        }

        // User selected a record in record lookup
        private void RecordLookupRecordSelected(SearchResult borrowerInfo)
        {
            LibraryCheckOutController.Instance.BorrowerInfo = borrowerInfo;
        }


        // Provide record lookup settings
        private void GetRecordLookupSettings(out RecordLookupSettings recordLookupSettings)
        {
            recordLookupSettings = LibraryCheckOutController.Instance.LibraryCheckOutSettings.BorrowerLookupSettings;
        }

        // Determine if the lookup step is enabled
        private void GetIsLookupEnabled(out bool isLookupEnabled)
        {
            isLookupEnabled = LibraryCheckOutController.Instance.LibraryCheckOutSettings.EnableBorrowerLookup;
        }

        // Advanced Search pressed
        private void OnExecuteAdvancedSearch()
        {
            if (ExecuteAdvancedSearch == null)
            {
                return;
            }

            // The flag is set only when a host handler exists, so focus is never marked as outside
            // with nothing to return it.
            OutsideControlHasFocus = true;

            ExecuteAdvancedSearch();
        }

        // Collection from list pressed
        private void OnExecuteSelectFromList()
        {
            if (ExecuteSelectFromList == null)
            {
                return;
            }

            OutsideControlHasFocus = true;

            ExecuteSelectFromList();
        }

        // Import operation requested
        private void OnExecuteImportScannedAssets()
        {
            if (ExecuteImportScannedAssets == null)
            {
                return;
            }

            OutsideControlHasFocus = true;

            ExecuteImportScannedAssets();
        }
    }
}
