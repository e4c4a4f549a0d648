/*
 * Builds a settings panel with one Hyperlabel row per Enums.WsTask, each row combining a caption,
 * a checkbox and an optional hyperlink. The constructor wires every row's click and checkbox
 * events, then ArrangeUi sets captions, resets state, decides visibility from the Features
 * product, edition and stored light-client task, and finally places rows in a product-specific
 * grid order. Clicks and toggles are turned into calls on the public HyperLinkClicked and
 * CheckboxToggled delegates, carrying the row's WsTask. The host reads and changes rows through
 * the task-keyed public methods, which all resolve the row through GetHyperlabel, the single
 * task-to-control mapping.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Enums;
using Dalladex.LocalApplicationData;
using Dalladex.UiLocalization;
using Dalladex.WorkstationTaskSettings;

using Product = SyneRa.Product;

namespace Dalladex.Desktop.Wpf.Views
{
    public partial class WorkstationTaskSettings : UserControl, IVb6CompatWpfControl
    {
        /// <summary>
        /// Signature shared by both notification fields; the argument identifies which row raised
        /// the event, so one subscriber can serve every task.
        /// </summary>
        public delegate void HyperLinkDelegate(Enums.WsTask task);

        /// <summary>
        /// Public delegate field, invoked with the row's task when its hyperlink text is clicked.
        /// Because it is a field rather than an event, a host assigning with = replaces any earlier
        /// subscriber instead of adding to it.
        /// </summary>
        public HyperLinkDelegate HyperLinkClicked;
        /// <summary>
        /// Invoked with the row's task when its checkbox is toggled. The new state is not passed,
        /// so a subscriber that needs it calls IsChecked(task).
        /// </summary>
        public HyperLinkDelegate CheckboxToggled;

        /// <summary>
        /// The order of these steps matters: InitializeComponent creates the named Hyperlabel
        /// fields that every later step dereferences. Both delegate fields are still null until the
        /// constructor returns, so any toggle raised while ArrangeUi resets the checkboxes stops in
        /// HandleCheckboxToggled and reaches no subscriber.
        /// </summary>
        public WorkstationTaskSettings()
        {
            InitializeComponent();

            ConnectEvents();

            ArrangeUi();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        /// <summary>
        /// Attaches a click handler and a toggle handler to each of 21 rows; each handler only
        /// forwards a fixed WsTask. A new row needs a pair of lines here, a handler pair below and
        /// a case in GetHyperlabel, or its events never reach the host.
        /// </summary>
        private void ConnectEvents()
        {
            EnableEventSyncHyperlabel.OnClick += EnableEventSyncHyperlabel_OnClick;
            AuditHyperlabel.OnClick += AuditHyperlabel_OnClick;
            AdjustHyperlabel.OnClick += AdjustHyperlabel_OnClick;
            DepreciationHyperlabel.OnClick += DepreciationHyperlabel_OnClick;
            PreRegistrationHyperlabel.OnClick += PreRegistrationHyperlabel_OnClick;
            CheckOutAssetHyperlabel.OnClick += CheckOutAssetHyperlabel_OnClick;
            ReceiveHyperlabel.OnClick += ReceiveHyperlabel_OnClick;
            LogsAndReportsHyperlabel.OnClick += LogsAndReportsHyperlabel_OnClick;
            SignOutHyperlabel.OnClick += SignOutHyperlabel_OnClick;
            IssueHyperlabel.OnClick += IssueHyperlabel_OnClick;
            CheckOutHyperlabel.OnClick += CheckOutHyperlabel_OnClick;
            EnableMobileSyncHyperlabel.OnClick += EnableMobileSyncHyperlabel_OnClick;
            SignInHyperlabel.OnClick += SignInHyperlabel_OnClick;
            EvacuationReportHyperlabel.OnClick += EvacuationReportHyperlabel_OnClick;
            ReturnHyperlabel.OnClick += ReturnHyperlabel_OnClick;
            RecordCenterHyperlabel.OnClick += RecordCenterHyperlabel_OnClick;
            PrintHyperlabel.OnClick += PrintHyperlabel_OnClick;
            CheckInHyperlabel.OnClick += CheckInHyperlabel_OnClick;
            VisitListHyperlabel.OnClick += VisitListHyperLabelOnClick;
            RecordLookupHyperlabel.OnClick += RecordLookupHyperlabel_OnClick;
            RegistrationHyperlabel.OnClick += RegistrationHyperlabel_OnClick;

            EnableEventSyncHyperlabel.OnCheckboxToggled += EnableEventSyncHyperlabel_OnToggle;
            AuditHyperlabel.OnCheckboxToggled += AuditHyperlabel_OnToggle;
            AdjustHyperlabel.OnCheckboxToggled += AdjustHyperlabel_OnToggle;
            DepreciationHyperlabel.OnCheckboxToggled += DepreciationHyperlabel_OnToggle;
            PreRegistrationHyperlabel.OnCheckboxToggled += PreRegistrationHyperlabel_OnToggle;
            CheckOutAssetHyperlabel.OnCheckboxToggled += CheckOutAssetHyperlabel_OnToggle;
            ReceiveHyperlabel.OnCheckboxToggled += ReceiveHyperlabel_OnToggle;
            LogsAndReportsHyperlabel.OnCheckboxToggled += LogsAndReportsHyperlabel_OnToggle;
            SignOutHyperlabel.OnCheckboxToggled += SignOutHyperlabel_OnToggle;
            IssueHyperlabel.OnCheckboxToggled += IssueHyperlabel_OnToggle;
            CheckOutHyperlabel.OnCheckboxToggled += CheckOutHyperlabel_OnToggle;
            EnableMobileSyncHyperlabel.OnCheckboxToggled += EnableMobileSyncHyperlabel_OnToggle;
            SignInHyperlabel.OnCheckboxToggled += SignInHyperlabel_OnToggle;
            EvacuationReportHyperlabel.OnCheckboxToggled += EvacuationReportHyperlabel_OnToggle;
            ReturnHyperlabel.OnCheckboxToggled += ReturnHyperlabel_OnToggle;
            RecordCenterHyperlabel.OnCheckboxToggled += RecordCenterHyperlabel_OnToggle;
            PrintHyperlabel.OnCheckboxToggled += PrintHyperlabel_OnToggle;
            CheckInHyperlabel.OnCheckboxToggled += CheckInHyperlabel_OnToggle;
            VisitListHyperlabel.OnCheckboxToggled += VisitListHyperLabelOnToggle;
            RecordLookupHyperlabel.OnCheckboxToggled += RecordLookupHyperlabel_OnToggle;
            RegistrationHyperlabel.OnCheckboxToggled += RegistrationHyperlabel_OnToggle;
        }

        /// <summary>
        /// Runs four stages in sequence: translated captions, a uniform reset of every row,
        /// per-task visibility, and finally grid row placement.
        /// </summary>
        private void ArrangeUi()
        {
            EnableEventSyncHyperlabel.Text = UiLocalizationUtilities.Translate("Sync With Eventleaf Online");
            AuditHyperlabel.Text = UiLocalizationUtilities.Translate("Audit");
            AdjustHyperlabel.Text = UiLocalizationUtilities.Translate("Adjust");
            DepreciationHyperlabel.Text = UiLocalizationUtilities.Translate("Depreciation");
            PreRegistrationHyperlabel.Text = UiLocalizationUtilities.Translate("Pre-Registration");
            CheckOutAssetHyperlabel.Text = UiLocalizationUtilities.Translate("Check Out");
            ReceiveHyperlabel.Text = UiLocalizationUtilities.Translate("Add");
            LogsAndReportsHyperlabel.Text = UiLocalizationUtilities.Translate("Reports");
            SignOutHyperlabel.Text = UiLocalizationUtilities.Translate("Sign Out");
            IssueHyperlabel.Text = UiLocalizationUtilities.Translate("Remove");
            EnableMobileSyncHyperlabel.Text = UiLocalizationUtilities.Translate("Mobile Sync");
            SignInHyperlabel.Text = UiLocalizationUtilities.Translate("Sign In");
            EvacuationReportHyperlabel.Text = UiLocalizationUtilities.Translate("Evacuation Report");
            ReturnHyperlabel.Text = UiLocalizationUtilities.Translate("Return");
            RecordCenterHyperlabel.Text = UiLocalizationUtilities.Translate("Manage Records");
            // The Print caption keeps the <ST> token in its source text and passes the card
            // wording from Common.Localization as a second argument to Translate.
            PrintHyperlabel.Text = UiLocalizationUtilities.Translate("Print <ST>", Common.Localization.GetTextForCard(true, true, true));
            VisitListHyperlabel.Text = UiLocalizationUtilities.Translate("Visit List");
            // Under the LobbyTrack product the check-in and check-out rows are captioned as re-entry
            // tasks. The WsTask values and handlers stay the same.
            if (Features.Instance().Product == Product.LobbyTrack)
            {
                CheckInHyperlabel.Text = UiLocalizationUtilities.Translate("Re-Entry Check In");
                CheckOutHyperlabel.Text = UiLocalizationUtilities.Translate("Re-Entry Check Out");
            }
            else
            {
                CheckInHyperlabel.Text = UiLocalizationUtilities.Translate("Check In");
                CheckOutHyperlabel.Text = UiLocalizationUtilities.Translate("Check Out");
            }
            RecordLookupHyperlabel.Text = UiLocalizationUtilities.Translate("Find Record");
            RegistrationHyperlabel.Text = UiLocalizationUtilities.Translate("Registration");

            // Enum.GetValues yields every defined WsTask, including ReturnToMenu, so the
            // return-to-menu row is reset here too. A WsTask value with no case in GetHyperlabel
            // resolves to the Registration row and would reapply these settings to it.
            foreach (Enums.WsTask task in Enum.GetValues(typeof(Enums.WsTask)))
            {
                switch (task)
                {
                    case Enums.WsTask.EnableEventSync:
                    case Enums.WsTask.PreRegistration:
                    case Enums.WsTask.LogsAndReports:
                    case Enums.WsTask.EnableMobileSync:
                    case Enums.WsTask.RecordLookup:
                        // These five tasks show as plain captions rather than links, although
                        // their checkboxes stay active; the host can change this later with
                        // SetIsHyperlink.
                        GetHyperlabel(task).ShowHyperlink = false;
                        break;
                    default:
                        GetHyperlabel(task).ShowHyperlink = true;
                        break;
                }
                // Every row starts enabled with an enabled, unchecked checkbox; the host applies
                // saved selections afterwards through SetChecked.
                GetHyperlabel(task).IsCheckboxEnabled = true;
                GetHyperlabel(task).Checked = false;
                GetHyperlabel(task).IsEnabled = true;
            }

            // conditional hyperlink visibility
            bool isMobileSync = Features.Instance().Product == Product.MobileSync;
            // Computed once and passed into each IsTaskVisible call so the edition and stored task
            // are read a single time for the whole pass.
            bool isLightClient = Features.Instance().Edition == Edition.LightClient;
            // The stored light-client task is cast to DataCenterTasks. It only matters when
            // isLightClient is true, because each rule in IsTaskVisible short-circuits on
            // !isLightClient first.
            DataCenterTasks lightClientTask =
                (DataCenterTasks)LocalApplicationDataManager.Instance().GetLightClientTask();
            // Twenty-one tasks get their visibility decided here; ReturnToMenu has no call, so
            // that row keeps whatever visibility it already has. Hidden rows are Collapsed, not
            // Hidden, so they occupy no layout space.
            SetVisible(Enums.WsTask.LogsAndReports, IsTaskVisible(Enums.WsTask.LogsAndReports, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Registration, IsTaskVisible(Enums.WsTask.Registration, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Depreciation, IsTaskVisible(Enums.WsTask.Depreciation, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.PreRegistration, IsTaskVisible(Enums.WsTask.PreRegistration, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Print, IsTaskVisible(Enums.WsTask.Print, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.RecordLookup, IsTaskVisible(Enums.WsTask.RecordLookup, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.RecordCenter, IsTaskVisible(Enums.WsTask.RecordCenter, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.CheckIn, IsTaskVisible(Enums.WsTask.CheckIn, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.CheckOut, IsTaskVisible(Enums.WsTask.CheckOut, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.SignIn, IsTaskVisible(Enums.WsTask.SignIn, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.SignOut, IsTaskVisible(Enums.WsTask.SignOut, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.CheckOutAsset, IsTaskVisible(Enums.WsTask.CheckOutAsset, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Return, IsTaskVisible(Enums.WsTask.Return, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Audit, IsTaskVisible(Enums.WsTask.Audit, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Receive, IsTaskVisible(Enums.WsTask.Receive, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Issue, IsTaskVisible(Enums.WsTask.Issue, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.Adjust, IsTaskVisible(Enums.WsTask.Adjust, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.EvacuationReport, IsTaskVisible(Enums.WsTask.EvacuationReport, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.VisitList, IsTaskVisible(Enums.WsTask.VisitList, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.EnableMobileSync, IsTaskVisible(Enums.WsTask.EnableMobileSync, isMobileSync, isLightClient, lightClientTask));
            SetVisible(Enums.WsTask.EnableEventSync, IsTaskVisible(Enums.WsTask.EnableEventSync, isMobileSync, isLightClient, lightClientTask));
            // Runs last, after visibility is decided; it only changes Grid.Row values and leaves
            // visibility, captions and checkbox state untouched.
            RearrangeTasks();
        }

        /// <summary>
        /// Places the rows in the order used by the current product. Rows 1 to 16 are reassigned
        /// for each product. Rows 17 to 22 keep the positions set in the XAML. The LobbyTrack layout moves
        /// Registration up to row 2 and puts CheckIn and CheckOut directly after SignOut. Every
        /// other product puts them after Audit.
        /// </summary>
        private void RearrangeTasks()
        {
            // Read once so both branches compare against the same product value.
            Product product = Features.Instance().Product;
            // Needs to stay  in sync with the vb6 code
            if (product == Product.LobbyTrack)
            {
                // Both branches assign the same sixteen rows to rows 1 through 16 with no
                // duplicates; RecordCenter, EvacuationReport, VisitList, EnableMobileSync,
                // EnableEventSync and the return-to-menu row are never moved by this method.
                Grid.SetRow(PreRegistrationHyperlabel, 1);
                Grid.SetRow(RegistrationHyperlabel, 2);
                Grid.SetRow(SignInHyperlabel, 3);
                Grid.SetRow(SignOutHyperlabel, 4);
                Grid.SetRow(CheckInHyperlabel, 5);
                Grid.SetRow(CheckOutHyperlabel, 6);
                Grid.SetRow(CheckOutAssetHyperlabel, 7);
                Grid.SetRow(ReturnHyperlabel, 8);
                Grid.SetRow(AuditHyperlabel, 9);
                Grid.SetRow(ReceiveHyperlabel, 10);
                Grid.SetRow(IssueHyperlabel, 11);
                Grid.SetRow(AdjustHyperlabel, 12);
                Grid.SetRow(RecordLookupHyperlabel, 13);
                Grid.SetRow(LogsAndReportsHyperlabel, 14);
                Grid.SetRow(PrintHyperlabel, 15);
                Grid.SetRow(DepreciationHyperlabel, 16);
            }
            else
            {
                // Default order: for example Registration lands on row 4 here, directly below
                // SignOut on row 3, while the LobbyTrack branch puts it on row 2 above SignIn.
                Grid.SetRow(PreRegistrationHyperlabel, 1);
                Grid.SetRow(SignInHyperlabel, 2);
                Grid.SetRow(SignOutHyperlabel, 3);
                Grid.SetRow(RegistrationHyperlabel, 4);
                Grid.SetRow(CheckOutAssetHyperlabel, 5);
                Grid.SetRow(ReturnHyperlabel, 6);
                Grid.SetRow(AuditHyperlabel, 7);
                Grid.SetRow(CheckInHyperlabel, 8);
                Grid.SetRow(CheckOutHyperlabel, 9);
                Grid.SetRow(ReceiveHyperlabel, 10);
                Grid.SetRow(IssueHyperlabel, 11);
                Grid.SetRow(AdjustHyperlabel, 12);
                Grid.SetRow(RecordLookupHyperlabel, 13);
                Grid.SetRow(LogsAndReportsHyperlabel, 14);
                Grid.SetRow(PrintHyperlabel, 15);
                Grid.SetRow(DepreciationHyperlabel, 16);
            }
        }

        /// <summary>
        /// Sets the checkbox of the row mapped by GetHyperlabel. Used after construction, since
        /// ArrangeUi leaves every row unchecked.
        /// </summary>
        public void SetChecked(Enums.WsTask task, bool check)
        {
            Hyperlabel hyperlabel = GetHyperlabel(task);
            hyperlabel.Checked = check;
        }

        /// <summary>
        /// Returns the row's current checkbox state; the natural way for a CheckboxToggled
        /// subscriber to learn the new value.
        /// </summary>
        public bool IsChecked(Enums.WsTask task)
        {
            Hyperlabel hyperlabel = GetHyperlabel(task);
            return hyperlabel.Checked;
        }

        /// <summary>
        /// false maps to Collapsed, so a hidden row takes no space in the grid. Calling this after
        /// construction overrides the rule applied by IsTaskVisible.
        /// </summary>
        public void SetVisible(Enums.WsTask task, bool visible)
        {
            Hyperlabel hyperlabel = GetHyperlabel(task);
            hyperlabel.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Replaces the caption directly, bypassing UiLocalizationUtilities.Translate, so the
        /// caller must pass already translated text.
        /// </summary>
        public void SetCaption(Enums.WsTask task, string caption)
        {
            Hyperlabel hyperlabel = GetHyperlabel(task);
            hyperlabel.Text = caption;
        }

        /// <summary>
        /// Switches between a clickable hyperlink and a plain caption for one row, overriding the
        /// defaults set in ArrangeUi.
        /// </summary>
        public void SetIsHyperlink(Enums.WsTask task, bool enabled)
        {
            Hyperlabel hyperlabel = GetHyperlabel(task);
            hyperlabel.ShowHyperlink = enabled;
        }

        /// <summary>
        /// Most tasks follow one two-step rule: hidden when its feature flag is off or the product
        /// is MobileSync; otherwise shown on a full client, and on a light client only when the
        /// stored light-client task matches one of the task's DataCenterTasks values.
        /// </summary>
        private bool IsTaskVisible(Enums.WsTask task, bool isMobileSync, bool isLightClient, DataCenterTasks lightClientTask)
        {
            // RecordLookup, RecordCenter, VisitList, EnableMobileSync and EnableEventSync are
            // never shown on a light client; EvacuationReport ignores the edition entirely.
            switch (task)
            {
                case Enums.WsTask.LogsAndReports:
                    if (!Features.Instance().AllowReportCenter() || isMobileSync)
                    {
                        return false;
                    }
                    // Example: on a light client whose stored task is Reports, with
                    // AllowReportCenter true, this returns true; the Registration case below
                    // returns false for the same client because Reports is not Registration.
                    return !isLightClient || lightClientTask == DataCenterTasks.Reports;
                case Enums.WsTask.Registration:
                    if (!Features.Instance().AllowRegistration() || isMobileSync)
                    {
                        return false;
                    }
                    return !isLightClient || lightClientTask == DataCenterTasks.Registration;
                case Enums.WsTask.Depreciation:
                    if (!Features.Instance().AllowDepreciation() || isMobileSync)
                    {
                        return false;
                    }
                    return !isLightClient || lightClientTask == DataCenterTasks.Depreciation;
                case Enums.WsTask.PreRegistration:
                    if (!Features.Instance().AllowPreRegistration() || isMobileSync)
                    {
                        return false;
                    }
                    return !isLightClient || lightClientTask == DataCenterTasks.PreRegistration;
                case Enums.WsTask.Print:
                    if (!Features.Instance().AllowPrintCenter() || isMobileSync)
                    {
                        return false;
                    }
                    return !isLightClient || lightClientTask == DataCenterTasks.PrintCenter;
                case Enums.WsTask.RecordLookup:
                    // Unlike the cases above, there is no light-client task that enables this row;
                    // any light client hides it.
                    return Features.Instance().AllowFindRecord() && !isLightClient && !isMobileSync;
                case Enums.WsTask.RecordCenter:
                    return Features.Instance().AllowRecordCenter() && !isLightClient && !isMobileSync;
                case Enums.WsTask.CheckOut:
                case Enums.WsTask.CheckIn:
                    if (!Features.Instance().AllowCheckInOut() || isMobileSync)
                    {
                        return false;
                    }
                    // CheckIn and CheckOut share one rule. Any of the three check-in or check-out
                    // light-client tasks brings up both rows, so the LobbyTrack "Re-Entry" captions
                    // appear together.
                    return !isLightClient || lightClientTask == DataCenterTasks.CheckIn || lightClientTask == DataCenterTasks.CheckOut || lightClientTask == DataCenterTasks.ReEntryCheckInOut;
                case Enums.WsTask.SignOut:
                case Enums.WsTask.SignIn:
                    if (!Features.Instance().AllowSignInOut() || isMobileSync)
                    {
                        return false;
                    }
                    // Either SignIn or SignOut as the stored task shows both rows, since the two
                    // cases share this rule.
                    return !isLightClient || lightClientTask == DataCenterTasks.SignIn || lightClientTask == DataCenterTasks.SignOut;
                case Enums.WsTask.CheckOutAsset:
                case Enums.WsTask.Return:
                    if (!Features.Instance().AllowLibraryCheckOutReturn() || isMobileSync)
                    {
                        return false;
                    }
                    // Check-out and return share AllowLibraryCheckOutReturn and either matching
                    // light-client task shows both rows.
                    return !isLightClient || lightClientTask == DataCenterTasks.AssetCheckOut || lightClientTask == DataCenterTasks.AssetReturn;
                case Enums.WsTask.Audit:
                    // Audit is gated by the same library flag as CheckOutAsset and Return, but a
                    // light client shows it only for its own AssetAudit task.
                    if (!Features.Instance().AllowLibraryCheckOutReturn() || isMobileSync)
                    {
                        return false;
                    }
                    return !isLightClient || lightClientTask == DataCenterTasks.AssetAudit;
                case Enums.WsTask.Adjust:
                case Enums.WsTask.Receive:
                case Enums.WsTask.Issue:
                    if (!Features.Instance().AllowInventoryReceiveIssue() || isMobileSync)
                    {
                        return false;
                    }
                    // The three inventory rows appear together on a light client whose stored task
                    // is any one of the three inventory values.
                    return !isLightClient || lightClientTask == DataCenterTasks.InventoryAdjust || lightClientTask == DataCenterTasks.InventoryReceive || lightClientTask == DataCenterTasks.InventoryIssue;
                case Enums.WsTask.EvacuationReport:
                    // Shown on both full and light clients, as long as the feature is allowed and
                    // the product is not MobileSync.
                    return Features.Instance().AllowEvacuationReport() && !isMobileSync;
                case Enums.WsTask.VisitList:
                    return Features.Instance().AllowVisitList() && !isLightClient && !isMobileSync;
                case Enums.WsTask.EnableMobileSync:
                    return Features.Instance().AllowMobileSync() && !isLightClient && !isMobileSync;
                case Enums.WsTask.EnableEventSync:
                    return Features.Instance().AllowEventSync() && !isLightClient && !isMobileSync;
                // Any task without a case, such as ReturnToMenu, is treated as hidden; ArrangeUi
                // never asks about ReturnToMenu, so this only applies to new enum values.
                default:
                    return false;
            }
        }

        /// <summary>
        /// The only mapping from task to row control; every public method and the reset loop go
        /// through it. ReturnToMenu is reachable only here, and any unlisted value falls through to
        /// the Registration row.
        /// </summary>
        private Hyperlabel GetHyperlabel(Enums.WsTask task)
        {
            switch (task)
            {
                case Enums.WsTask.EnableEventSync:
                    return EnableEventSyncHyperlabel;
                case Enums.WsTask.Audit:
                    return AuditHyperlabel;
                case Enums.WsTask.Adjust:
                    return AdjustHyperlabel;
                case Enums.WsTask.Depreciation:
                    return DepreciationHyperlabel;
                case Enums.WsTask.PreRegistration:
                    return PreRegistrationHyperlabel;
                case Enums.WsTask.CheckOutAsset:
                    return CheckOutAssetHyperlabel;
                case Enums.WsTask.Receive:
                    return ReceiveHyperlabel;
                case Enums.WsTask.LogsAndReports:
                    return LogsAndReportsHyperlabel;
                case Enums.WsTask.SignOut:
                    return SignOutHyperlabel;
                case Enums.WsTask.Issue:
                    return IssueHyperlabel;
                case Enums.WsTask.CheckOut:
                    return CheckOutHyperlabel;
                case Enums.WsTask.EnableMobileSync:
                    return EnableMobileSyncHyperlabel;
                case Enums.WsTask.SignIn:
                    return SignInHyperlabel;
                case Enums.WsTask.EvacuationReport:
                    return EvacuationReportHyperlabel;
                case Enums.WsTask.Return:
                    return ReturnHyperlabel;
                case Enums.WsTask.RecordCenter:
                    return RecordCenterHyperlabel;
                case Enums.WsTask.Print:
                    return PrintHyperlabel;
                case Enums.WsTask.CheckIn:
                    return CheckInHyperlabel;
                case Enums.WsTask.VisitList:
                    return VisitListHyperlabel;
                case Enums.WsTask.RecordLookup:
                    return RecordLookupHyperlabel;
                case Enums.WsTask.Registration:
                    return RegistrationHyperlabel;
                case Enums.WsTask.ReturnToMenu:
                    return ReturnToMainMenuHyperLabel;
                default:
                    // Because the fallback returns a real control instead of throwing, an unmapped
                    // task silently reads or changes the Registration row.
                    return RegistrationHyperlabel;
            }
        }

        /// <summary>
        /// Returns without doing anything when no host has assigned HyperLinkClicked, which is
        /// always the case during construction.
        /// </summary>
        private void HandleHyperlinkClicked(Enums.WsTask task)
        {
            if (HyperLinkClicked != null)
            {
                HyperLinkClicked(task);
            }
        }

        /// <summary>
        /// Same null guard as the click path; during the constructor no subscriber can exist yet,
        /// so toggles raised then are dropped here.
        /// </summary>
        private void HandleCheckboxToggled(Enums.WsTask task)
        {
            if (CheckboxToggled != null)
            {
                CheckboxToggled(task);
            }
        }

        /**********************
         * Control Events
         **********************/
        private void EnableEventSyncHyperlabel_OnClick()
        {
            // Each click handler below only pairs its row with one fixed WsTask; a wrong task here
            // would report clicks on one row as another row's.
            HandleHyperlinkClicked(Enums.WsTask.EnableEventSync);
        }

        private void AuditHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Audit);
        }

        private void AdjustHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Adjust);
        }

        private void DepreciationHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Depreciation);
        }

        private void PreRegistrationHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.PreRegistration);
        }

        private void CheckOutAssetHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.CheckOutAsset);
        }

        private void ReceiveHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Receive);
        }

        private void LogsAndReportsHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.LogsAndReports);
        }

        private void SignOutHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.SignOut);
        }

        private void IssueHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Issue);
        }

        private void CheckOutHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.CheckOut);
        }

        private void EnableMobileSyncHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.EnableMobileSync);
        }

        private void SignInHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.SignIn);
        }

        private void EvacuationReportHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.EvacuationReport);
        }

        private void ReturnHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Return);
        }

        private void RecordCenterHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.RecordCenter);
        }

        private void RegistrationHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Registration);
        }

        private void PrintHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.Print);
        }

        private void CheckInHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.CheckIn);
        }

        private void RecordLookupHyperlabel_OnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.RecordLookup);
        }

        private void VisitListHyperLabelOnClick()
        {
            HandleHyperlinkClicked(Enums.WsTask.VisitList);
        }

        /// <summary>
        /// Toggle handlers mirror the click handlers, forwarding the same task for each row through
        /// HandleCheckboxToggled instead.
        /// </summary>
        private void EnableEventSyncHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.EnableEventSync);
        }

        private void AuditHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Audit);
        }

        private void AdjustHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Adjust);
        }

        private void DepreciationHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Depreciation);
        }

        private void PreRegistrationHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.PreRegistration);
        }

        private void CheckOutAssetHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.CheckOutAsset);
        }

        private void ReceiveHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Receive);
        }

        private void LogsAndReportsHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.LogsAndReports);
        }

        private void SignOutHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.SignOut);
        }

        private void IssueHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Issue);
        }

        private void CheckOutHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.CheckOut);
        }

        private void EnableMobileSyncHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.EnableMobileSync);
        }

        private void SignInHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.SignIn);
        }

        private void EvacuationReportHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.EvacuationReport);
        }

        private void ReturnHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Return);
        }

        private void RecordCenterHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.RecordCenter);
        }

        private void PrintHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Print);
        }

        private void CheckInHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.CheckIn);
        }

        private void RecordLookupHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.RecordLookup);
        }

        private void RegistrationHyperlabel_OnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.Registration);
        }

        private void VisitListHyperLabelOnToggle()
        {
            HandleCheckboxToggled(Enums.WsTask.VisitList);
        }

        // VB6 Compatibility Functions
        public bool DoesFirstControlHaveFocus()
        {
            // Walks the panel's Children in collection order, skipping non-Hyperlabel children and
            // rows that are not Visible, and delegates the focus question to the first visible row
            // it finds.
            foreach (UIElement uiElement in HyperlabelPanel.Children)
            {
                Hyperlabel hyperlabel = uiElement as Hyperlabel;
                if (hyperlabel != null && hyperlabel.Visibility == Visibility.Visible)
                {
                    return hyperlabel.DoesFirstControlHaveFocus();
                }
            }
            // With no visible row there is nothing to focus inside the panel, so it reports true.
            return true;
        }

        public bool DoesLastControlHaveFocus()
        {
            // Mirrors DoesFirstControlHaveFocus from the end of the Children collection, asking
            // the last visible Hyperlabel instead.
            for (int i = HyperlabelPanel.Children.Count - 1; i >= 0; i--)
            {
                Hyperlabel hyperlabel = HyperlabelPanel.Children[i] as Hyperlabel;
                if (hyperlabel != null && hyperlabel.Visibility == Visibility.Visible)
                {
                    return hyperlabel.DoesLastControlHaveFocus();
                }
            }
            // An empty or fully collapsed panel again reports true, matching the forward search.
            return true;
        }
    }
}
