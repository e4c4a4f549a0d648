/*
 * Drives the scanning step of an audit session. Text typed in the scan box, an id picked in the
 * unprocessed-items window, or an id passed to MarkPresentFromLookup all go through ProcessItem.
 * It adds the id to the session when needed, makes it the shared ScanWizardController's only
 * selection, and either marks it present or hands it to the host. LoadItems then rebuilds the
 * found grid and both counts from the controller's session items. Initialize sets captions and
 * columns from the selected card source and clears the per-run found list. Reset, delete and close
 * act on the controller first, then raise events so the host can move on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.TaskWizards.Scan.Controllers;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Interaction logic for ScanItemsWizardStep.xaml: a scanned asset tag is looked up in the
    /// selected audit session and marked found. Lookups, imports, printing and session changes are
    /// asked of the host through the events.
    /// </summary>
    public partial class ScanItemsWizardStep : UiWizardStepControl
    {
        #region Events

        public event EventHandler HideMe;
        /// <summary>
        /// Raised only from ProcessItem, after the scanned id has become the controller's sole
        /// selection, so the subscriber finds exactly that item selected.
        /// </summary>
        public event EventHandler MarkSelectedRecordsPresent;
        /// <summary>
        /// Raised by the lookup button, which Initialize shows only when the search settings allow
        /// searching by fields.
        /// </summary>
        public event EventHandler LookupItems;
        public event EventHandler ImportItems;
        public event EventHandler PrintItemList;
        /// <summary>
        /// Raised only after the close has either succeeded or left LastActionResult true, and
        /// always followed by ShowResultScreen.
        /// </summary>
        public event EventHandler CloseActivitySession;
        /// <summary>
        /// Raised after ScanWizardController.DeleteActivitySession has already run, and followed by
        /// ShowResultScreen.
        /// </summary>
        public event EventHandler DeleteActivitySession;
        public event EventHandler EditActivitySession;
        public event EventHandler ShowResultScreen;

        /// <summary>
        /// Parameterless, unlike the other events; raised by the select-from-list button, which is
        /// shown only when SearchByList is set.
        /// </summary>
        public delegate void SelectItemFromListHandler();
        public event SelectItemFromListHandler SelectItemFromList;

        #endregion

        /// <summary>
        /// Ids found since Initialize; the grid lists only these until all found items are displayed.
        /// </summary>
        private readonly List<string> _foundItemIds = new List<string>();
        /// <summary>
        /// Set by the found-items button and cleared in Initialize; while false, LoadItems filters
        /// the grid to _foundItemIds.
        /// </summary>
        private bool _displayAllFoundItems;

        public ScanItemsWizardStep()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #region Private Methods

        /// <summary>
        /// An id the session lacks is offered for adding when the card source has its record. With
        /// manual updates on found items, the host collects the values and marks the item
        /// (MarkSelectedRecordsPresent) unless skipTransition is set.
        /// </summary>
        private bool ProcessItem(string itemId, bool skipTransition)
        {
            // Hides any earlier error first, so a blank or successful scan leaves no stale
            // message.
            messageTextBlock.Visibility = Visibility.Collapsed;
            if (string.IsNullOrWhiteSpace(itemId))
            {
                // Blank or whitespace input returns false with no message, and the key handler
                // then selects the scan box text.
                return false;
            }
            // Trimmed before every lookup, so " A12 " is looked up, selected and recorded as
            // "A12".
            itemId = itemId.Trim();

            var controller = ScanWizardController.Instance();
            // Null means the id is not in the current session; only then is the card source record
            // fetched and the user asked to add it.
            if (controller.GetSessionItem(itemId) == null)
            {
                var newItem = controller.GetSessionItemFromCustomerDatabase(itemId);
                if (newItem == null)
                {
                    messageTextBlock.Text = UiLocalizationUtilities.Translate(Localization.ScanItemsUnableToFindRecord);
                    messageTextBlock.Visibility = Visibility.Visible;
                    return false;
                }
                if (MessageBox.Show(UiLocalizationUtilities.Translate(Localization.ScanItemsAddToSessionMessage),
                        UiLocalizationUtilities.Translate(Localization.ScanItemsAddToSessionTitle),
                        MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }
                // Added items get status New, which LoadItems counts as found alongside Present.
                newItem.StatusId = ActivitySessionItemStatus.New;
                // An Insert result of zero or less counts as failure; nothing is then selected,
                // recorded or marked.
                if (VeldaVioDataManager.Instance().Insert(newItem) <= 0)
                {
                    return false;
                }
            }

            // Replaces any earlier selection with this one id, so the host's
            // MarkSelectedRecordsPresent handler and Vb6ScanWizardController.GetSelectedRecordId
            // both see exactly this item.
            controller.SelectedSessionItemRecordIds = new List<string> { itemId };
            // Kept free of duplicates, so scanning the same tag twice leaves one entry.
            if (!_foundItemIds.Contains(itemId))
            {
                _foundItemIds.Add(itemId);
            }
            // When skipTransition is true, or the card source's manual-update option is off, the
            // item is instead marked here with the current time.
            if (!skipTransition && VeldaVioDataManager.Instance().SelectedCardSource.OptionsPgTrackInfo.ManualUpdateOnFixedAssetPresent)
            {
                // Returns true without marking the item or reloading the grid.
                MarkSelectedRecordsPresent?.Invoke(this, EventArgs.Empty);
                return true;
            }

            // The grid is reloaded even if marking fails, and the caller receives the controller's
            // result.
            var marked = controller.MarkSessionItemAsPresent(itemId, DateTime.Now);
            LoadItems();
            return marked;
        }

        private void LoadItems()
        {
            var items = ScanWizardController.Instance().GetSessionItems();
            // Found means New or Present; Unprocessed items appear only in the unfound count. The
            // title counts every found item, even when the grid lists only this run's scans.
            var foundItems = items.Where(item => item.StatusId == ActivitySessionItemStatus.New || item.StatusId == ActivitySessionItemStatus.Present).ToList();
            // For example, with five found items in the session and two scanned since Initialize,
            // the grid lists two while the title shows (5).
            foundItemsDataGrid.ItemsSource = _displayAllFoundItems ? foundItems : foundItems.Where(item => _foundItemIds.Contains(item.ItemId)).ToList();
            foundItemsTitleTextBlock.Text = UiLocalizationUtilities.Translate(Localization.ScanItemsFoundItemsListTitle) + " (" + foundItems.Count + ")";
            unfoundItemsTextBlock.Text = UiLocalizationUtilities.Translate(Localization.ScanItemsUnfoundItemsListTitle) + " (" +
                                         items.Count(item => item.StatusId == ActivitySessionItemStatus.Unprocessed) + ")";
        }

        private void SetLookupColumn(DataGridColumn column, string fieldName)
        {
            // A null or empty field name hides the column; otherwise the header is that field's
            // caption from the card source's column attributes.
            column.Visibility = string.IsNullOrEmpty(fieldName) ? Visibility.Collapsed : Visibility.Visible;
            if (!string.IsNullOrEmpty(fieldName))
            {
                column.Header = VeldaVioDataManager.Instance().SelectedCardSource.ColumnAttributesList[fieldName].Caption;
            }
        }

        private static bool Confirm(string message, string title)
        {
            // Both arguments are localization keys translated here; only Yes confirms, so closing
            // the box counts as No.
            return MessageBox.Show(UiLocalizationUtilities.Translate(message), UiLocalizationUtilities.Translate(title),
                       MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes the same path as a typed scan, including the add-to-session prompt when the id is
        /// not in the session.
        /// </summary>
        public bool MarkPresentFromLookup(string sessionItemId, bool skipTransition)
        {
            return ProcessItem(sessionItemId, skipTransition);
        }

        #endregion

        #region Overridden Methods

        public override void Initialize()
        {
            var cardSource = VeldaVioDataManager.Instance().SelectedCardSource;
            var searchSettings = ScanWizardController.Instance().SearchSettings;

            descriptionTextBlock.Text = UiLocalizationUtilities.Translate(Localization.ScanItemsDescription);
            // The barcode field's caption labels both the input and the id column.
            var barcodeCaption = cardSource.ColumnAttributesList[cardSource.PgKeyFields.BarcodeField].Caption;
            IdFieldTextBlock.Text = barcodeCaption + ":";
            itemIdColumn.Header = barcodeCaption;
            // Lookup slots 0 to 3 are read, and any empty slot collapses its column.
            SetLookupColumn(lookupField1Column, cardSource.PgKeyFields.LookupField[0]);
            SetLookupColumn(lookupField2Column, cardSource.PgKeyFields.LookupField[1]);
            SetLookupColumn(lookupField3Column, cardSource.PgKeyFields.LookupField[2]);
            SetLookupColumn(lookupField4Column, cardSource.PgKeyFields.LookupField[3]);
            statusColumn.Header = UiLocalizationUtilities.Translate(Localization.ScanItemsStatus);
            displayFoundItemsButton.Content = UiLocalizationUtilities.Translate(Localization.ScanItemsDisplayProcessedItemsList);
            displayUnfoundItemsButton.Content = UiLocalizationUtilities.Translate(Localization.ScanItemsDisplayUnfoundItemsList);
            lookupButton.Visibility = searchSettings.SearchByFields ? Visibility.Visible : Visibility.Collapsed;
            selectFromListButton.Visibility = searchSettings.SearchByList ? Visibility.Visible : Visibility.Collapsed;

            // Each run starts with an empty found list and the filtered view, so scans from an
            // earlier run are not listed.
            _foundItemIds.Clear();
            _displayAllFoundItems = false;
        }

        public override void ShowStep()
        {
            // The session name is appended directly after the translated title and read fresh on
            // each show, so a rename from the properties step appears here.
            titleTextBlock.Text = UiLocalizationUtilities.Translate(Localization.ScanItemsTitle) + ScanWizardController.Instance().SessionName;
            scanTextBox.Text = string.Empty;
            messageTextBlock.Visibility = Visibility.Collapsed;
            // Reloads on every show so the grid and counts reflect changes made while the step was
            // hidden.
            LoadItems();
        }

        public override void SetFocus()
        {
            scanTextBox.Focus();
        }

        public override bool DoesFirstControlHaveFocus()
        {
            // The scan box is the step's first control and the close button its last; these two
            // checks mark the edges for Tab handling.
            return scanTextBox.IsFocused;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return closeSessionButton.IsFocused;
        }

        #endregion

        #region Event Handlers

        private void ScanTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }
            // Marked handled so Enter is not processed further after the scan.
            e.Handled = true;
            // Success clears the box for the next scan; failure selects the text so the next scan
            // replaces it.
            if (ProcessItem(scanTextBox.Text, false))
            {
                scanTextBox.Text = string.Empty;
            }
            else
            {
                scanTextBox.SelectAll();
            }
        }

        private void DisplayFoundItemsButtonClick(object sender, RoutedEventArgs e)
        {
            _displayAllFoundItems = true;
            LoadItems();
        }

        private void DisplayUnfoundItemsButtonClick(object sender, RoutedEventArgs e)
        {
            string sessionItemId;
            // Only when the window returns true does the chosen id go through the same path as a
            // scan.
            if (ScanWizardController.Instance().ShowUnprocessedItemsWindow(out sessionItemId))
            {
                ProcessItem(sessionItemId, false);
            }
        }

        private void ResetButtonClick(object sender, RoutedEventArgs e)
        {
            // Reset works on the rows selected in the grid, not the last scanned id; with no rows
            // selected it returns before any prompt.
            var selectedIds = foundItemsDataGrid.SelectedItems.Cast<ActivitySessionItem>().Select(item => item.ItemId).ToList();
            if (selectedIds.Count == 0 || !Confirm(Localization.ScanItemsResetSessionItemMessage, Localization.ScanItemsResetSessionItemTitle))
            {
                return;
            }
            // The selection is written to the controller first because ResetSelectedRecords is
            // called with no arguments right after.
            ScanWizardController.Instance().SelectedSessionItemRecordIds = selectedIds;
            ScanWizardController.Instance().ResetSelectedRecords();
            LoadItems();
        }

        private void LookupButtonClick(object sender, RoutedEventArgs e)
        {
            LookupItems?.Invoke(this, EventArgs.Empty);
        }

        private void SelectFromListButtonClick(object sender, RoutedEventArgs e)
        {
            SelectItemFromList?.Invoke();
        }

        private void ImportButtonClick(object sender, RoutedEventArgs e)
        {
            ImportItems?.Invoke(this, EventArgs.Empty);
        }

        private void PrintButtonClick(object sender, RoutedEventArgs e)
        {
            PrintItemList?.Invoke(this, EventArgs.Empty);
        }

        private void EditSessionButtonClick(object sender, RoutedEventArgs e)
        {
            EditActivitySession?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The result step shows the controller's LastActionResult.
        /// </summary>
        private void DeleteSessionButtonClick(object sender, RoutedEventArgs e)
        {
            if (!Confirm(Localization.ScanItemsConfirmDeleteSessionMessage, Localization.ScanItemsConfirmDeleteSessionTitle))
            {
                return;
            }
            // The controller deletes the session before either event is raised.
            ScanWizardController.Instance().DeleteActivitySession();
            DeleteActivitySession?.Invoke(this, EventArgs.Empty);
            ShowResultScreen?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A failed close keeps the session items (see ScanWizardController.CloseActivitySession)
        /// and the step; an empty session counts as closed.
        /// </summary>
        private void CloseSessionButtonClick(object sender, RoutedEventArgs e)
        {
            if (!Confirm(Localization.ScanItemsConfirmCloseSessionMessage, Localization.ScanItemsConfirmCloseSessionTitle))
            {
                return;
            }
            var controller = ScanWizardController.Instance();
            // An error shows only when both the close call and LastActionResult are false; a false
            // close with a true LastActionResult still goes on to the events.
            if (!controller.CloseActivitySession() && !controller.LastActionResult)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.ScanItemsCloseSessionErrorMessage),
                    UiLocalizationUtilities.Translate(Localization.ScanItemsCloseSessionErrorTitle), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            CloseActivitySession?.Invoke(this, EventArgs.Empty);
            ShowResultScreen?.Invoke(this, EventArgs.Empty);
        }

        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            // Focuses the scan box once the step is loaded, so scanning can start without a click.
            SetFocus();
        }

        #endregion
    }
}
