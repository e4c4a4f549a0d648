/*
 * Collects the items to check out by record id. Typing restarts a two-second timer; when it fires
 * (marshalled to the UI thread), or when Search is clicked, ProcessItem runs. ProcessItem rejects
 * duplicates through the controller, asks the CheckActionRules subscriber whether the item is
 * allowed, and looks up its descriptor. Only then does it append the item to _itemsList, the
 * grid's ItemsSource, and refresh the grid and the Next button. Initialize must run before any
 * item is processed, because it builds the grid columns and creates the list. The More Options
 * popup raises three events for the host to handle.
 */
using System;
using System.Collections.Generic;
using SyneRa;
using Dalladex.VeldaVio;
using Dalladex.UiWizard;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.TaskWizards.LibraryCheckOut.ViewModels;
using Dalladex.CardSource;
using Dalladex.UiLocalization;
using SyneRa.Exceptions;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    /// <summary>
    /// Interaction logic for ScanItemsWizardStep.xaml
    /// </summary>
    public partial class ScanItemsWizardStep
    {
        #region Constructor

        public ScanItemsWizardStep()
        {
            // TWO LINES BELOW ARE REQUIRED
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
            // re-dispatches to the UI thread. AutoReset is left at its default, so the handler
            // stops the timer itself.
            _searchTextTimer = new Timer(SearchTextTimerInterval);
            _searchTextTimer.Elapsed += SearchTextTimerElapsed;
            _searchTextTimer.Interval = SearchTextTimerInterval;

            // Each popup entry closes the popup and then raises its matching event.
            MoreOptionsTextBlock.OnClick += MoreOptionsClick;
            AdvancedSearchTextBlock.OnClick += AdvancedSearchHyperlinkClick;
            SelectFromListTextBlock.OnClick += SelectFromListHyperlinkClick;
            ImportItemsTextBlock.OnClick += ImportScannedAssetsHypterLinkClick; 



        }
        #endregion

        #region Event Handlers

        public delegate void ExecuteAdvancedSearchDelegate();
        public event ExecuteAdvancedSearchDelegate ExecuteAdvancedSearch;

        public delegate void ExecuteSelectFromListDelegate();
        public event ExecuteSelectFromListDelegate ExecuteSelectFromList;

        public delegate void ExecuteImportScannedAssetsDelegate();
        public event ExecuteImportScannedAssetsDelegate ExecuteImportScannedAssets;

        /// <summary>
        /// The subscriber decides whether a record id may be checked out and returns the violated
        /// rules as display text. With no subscriber, CanItemBeCheckedOut rejects every item.
        /// </summary>
        public delegate void CheckActionRulesHandler(string assetBarcodeNumber, out bool isActionAllowed, out string rules);
        public event CheckActionRulesHandler CheckActionRules;

        #endregion

        #region Constant

        /// <summary>
        /// In milliseconds, so the auto-search fires two seconds after the last change.
        /// </summary>
        private const int SearchTextTimerInterval = 2000;

        #endregion

        #region Private Members

        private readonly Timer _searchTextTimer;

        /// <summary>
        /// Row order matches the grid, which RemoveItem relies on when it maps SelectedIndex to a
        /// list entry. The field stays null until LoadDataGrid runs.
        /// </summary>
        private List<ItemDescriptor> _itemsList;
        #endregion

        #region Private Methods
        private void ToggleSearchButton()
        {
            // Text that is only whitespace counts as empty and keeps Search disabled.
            var searchTextNotEmpty = recordIdTextBox.Text.Trim().Length > 0;
            searchButton.IsEnabled = searchTextNotEmpty;
        }
        private void SetFocusToSearchTextBox()
        {
            // Handle cross-threading problems
            if (!recordIdTextBox.Dispatcher.CheckAccess())
            {
                // Re-enters this method on the UI thread and waits for it to finish.
                recordIdTextBox.Dispatcher.Invoke(new VoidNoValueDelegate(SetFocusToSearchTextBox));
                return;
            }

            // Set the focus to the search text box
            recordIdTextBox.Focus();
        }
        private void ShowRecordNotFoundErrorMessage()
        {
            messageTextBlock.Text = UiLocalizationUtilities.Translate("No record found. Please try again.");
            messageTextBlock.Visibility = Visibility.Visible;
        }

        private void ShowItemAlreadyScannedMessage()
        {
            messageTextBlock.Text = UiLocalizationUtilities.Translate("Item already scanned. Please scan another item or click Next if done.");
            messageTextBlock.Visibility = Visibility.Visible;
        }

        private void ShowItemNotAllowedMessage(string violatedRules)
        {
            messageTextBlock.Text = violatedRules;
            messageTextBlock.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The checks run in order: blank id, duplicate, rules, then database lookup. Each failure
        /// returns false. When showErrorMessage is true the message goes to messageTextBlock;
        /// otherwise it is returned in errorMessage and nothing is displayed. A blank id returns
        /// false with an empty message. Stopping the timer first keeps a pending auto-search from
        /// processing the same text again.
        /// </summary>
        public bool ProcessItem(string assetRecordId, bool showErrorMessage, out string errorMessage)
        {
            _searchTextTimer?.Stop();

            errorMessage = string.Empty;

            // If the value of the barcode is empty, there is nothing to do
            if (String.IsNullOrWhiteSpace(assetRecordId))
                return false;


            // Verify if it already exists in the selected items list.
            if (LibraryCheckOutController.Instance.IsItemAlreadySelected(assetRecordId))
            {
                if (showErrorMessage)
                {
                    ShowItemAlreadyScannedMessage();
                }
                else
                {
                    errorMessage = UiLocalizationUtilities.Translate("Item already scanned. Please scan another item or click Next if done.");
                }
                //Select the search box so that they can enter another one
                recordIdTextBox.SelectAll();
                return false;
            }

            // Then verify rules
            bool canBeCheckedOut = CanItemBeCheckedOut(assetRecordId, out string violatedRules);

            if (!canBeCheckedOut)
            {
                if (showErrorMessage)
                {
                    ShowItemNotAllowedMessage(violatedRules);
                }
                else
                {
                    errorMessage = violatedRules;
                }

                return false;
            }

            // Finally verify if it can be obtained from Customer Database.
            var item = LibraryCheckOutController.Instance.GetItemDescriptorFromCustomerDatabase(assetRecordId);
            if (item == null)
            {
                if (showErrorMessage)
                {
                    ShowRecordNotFoundErrorMessage();
                }
                else
                {
                    errorMessage = UiLocalizationUtilities.Translate("No record found. Please try again.");
                }

                return false;
            }

            // Clearing the box raises TextChanged, which restarts the timer. When the timer fires
            // two seconds later it finds blank text and returns without doing anything.
            recordIdTextBox.Clear();
            _itemsList.Add(item);
            // A plain List raises no change notifications, so the grid has to be refreshed by hand
            // after every add or remove.
            itemsDataGrid.Items.Refresh();
            noDataTextBlock.Visibility = Visibility.Collapsed;
            SendRequestEnableNextButton(itemsDataGrid.Items.Count > 0);
            return true;
        }

        private void ProcessItem(string assetRecordId)
        {
            ProcessItem(assetRecordId, true, out var errorMessage);
        }

        /// <summary>
        /// With no CheckActionRules subscriber the item is refused and violatedRules is empty, so
        /// ProcessItem shows an empty message.
        /// </summary>
        private bool CanItemBeCheckedOut(string assetBarcodeNumber, out string violatedRules)
        {
            if (CheckActionRules == null)
            {
                violatedRules = String.Empty;
                return false;
            }
            CheckActionRules(assetBarcodeNumber, out var isUndoAllowed, out violatedRules);
            return isUndoAllowed;
        }
        /// <summary>
        /// Removes the grid's selected row. An out-of-range index, such as -1 when nothing is
        /// selected, does nothing. The controller must report the removal before the local list
        /// changes, which keeps both lists in step.
        /// </summary>
        private void RemoveItem()
        {
            _searchTextTimer?.Stop();

            int index = itemsDataGrid.SelectedIndex;
            if (index < 0 || index >= _itemsList.Count) return;

            var itemToRemove = _itemsList[index];
            if (itemToRemove == null) return;

            var removed = LibraryCheckOutController.Instance.RemoveItemFromSelectedList(itemToRemove.Id);
            if (!removed) return;

            _itemsList.RemoveAt(index);
            itemsDataGrid.Items.Refresh();
            itemsDataGrid.Focus();
            SendRequestEnableNextButton(itemsDataGrid.Items.Count > 0);
        }

        /// <summary>
        /// Builds the columns from the selected card source: a barcode column bound to Id, then up
        /// to four lookup fields, then a delete-button column. For example, if only lookups 0 and 2
        /// are named, the data columns bind to Id, InfoField0 and InfoField2, and InfoField2 gets
        /// the star width. With no lookups, the barcode column is the one that stretches.
        /// </summary>
        private void DefineDataGrid()
        {
            // Remove grid columns - we need this because when it goes back to this step it will restart the grid control
            itemsDataGrid.Columns.Clear();

            //Add the barcode column
            CardSourceSettings selectedCardsource = VeldaVioDataManager.Instance().SelectedCardSource;
            string barcodeAttrName = selectedCardsource.PgKeyFields.BarcodeField;
            itemsDataGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = selectedCardsource.ColumnAttributesList[barcodeAttrName].Caption,
                Binding = new System.Windows.Data.Binding("Id"),
                Width = new DataGridLength(1, DataGridLengthUnitType.Auto)
            }); ;

            //Add the fields to be displayed
            for (int i = 0; i < 4; i++)
            {
                // The loop index i ties each lookup field to the InfoField{i} property, so
                // skipping an empty name leaves the remaining bindings on their own indexes.
                string lookupFieldName = selectedCardsource.PgKeyFields.LookupField[i];
                //Don't add empty Look up field
                if (String.IsNullOrEmpty(lookupFieldName)) continue;
                itemsDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = selectedCardsource.ColumnAttributesList[lookupFieldName].Caption,
                    Binding = new System.Windows.Data.Binding($"InfoField{i}"),
                    Width = new DataGridLength(1, DataGridLengthUnitType.Auto)
                });
            }
            //The width is adjusted to fill the remaining space, adjust according to the number of fields present.
            itemsDataGrid.Columns[itemsDataGrid.Columns.Count - 1].Width = new DataGridLength(1, DataGridLengthUnitType.Star);


            // FindResource throws if the DeleteButtonColumnTemplate resource cannot be found.
            var gridCol = new DataGridTemplateColumn
            {
                CellTemplate = (DataTemplate)FindResource("DeleteButtonColumnTemplate"),
                Width = new DataGridLength(30, DataGridLengthUnitType.Auto),
                MinWidth = 30
            };
            itemsDataGrid.Columns.Add(gridCol);


            // A read-only grid means rows change only through ProcessItem and RemoveItem.
            itemsDataGrid.CanUserAddRows = false;
            itemsDataGrid.CanUserDeleteRows = false;
            itemsDataGrid.IsReadOnly = true;
        }

        /// <summary>
        /// Clears both the controller's selection and the local list, so every pass through
        /// Initialize discards earlier scans.
        /// </summary>
        private void LoadDataGrid()
        {
            //Clear the items from the Selected Items buffer
            LibraryCheckOutController.Instance.ClearSelectedItems();
            _itemsList = new List<ItemDescriptor>();
            noDataTextBlock.Visibility = Visibility.Visible;
            itemsDataGrid.ItemsSource = _itemsList;
        }

        private void InitializeMoreOptionsMenu()
        {
            MoreOptionsTextBlock.Visibility = Visibility.Visible;
            AdvancedSearchTextBlock.Visibility = Visibility.Visible;
            SelectFromListTextBlock.Visibility = Visibility.Visible;
            ImportItemsTextBlock.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Invokes the handler for the Advanced Search.
        /// </summary>
        private void OnAdvancedSearchClicked()
        {
            if (this.ExecuteAdvancedSearch == null) return;
            ExecuteAdvancedSearch();
        }
        
        /// <summary>
        /// Invokes the handler for Selecting from List.
        /// </summary>
        private void OnSelectFromListClicked()
        {
            if (this.ExecuteSelectFromList == null) return;
            ExecuteSelectFromList();
        }

        /// <summary>
        /// Invokes the handler for the Import Scanned Assets.
        /// </summary>
        private void OnImportScannedAssetsClicked()
        {
            if (this.ExecuteImportScannedAssets == null) return;
            ExecuteImportScannedAssets();
        }

        #endregion

        #region Overriden Methods

        //Initialize any elements on the UI.
        public override void Initialize()
        {
            // DefineDataGrid runs before LoadDataGrid so the columns exist when the empty list is
            // bound.
            titleTextBlock.Text = UiLocalizationUtilities.Translate("Scan Items");
            descriptionTextBlock.Text = UiLocalizationUtilities.Translate("Scan your items and click Next after all items have been scanned.");

            //Initialize the recordId
            recordIdTextBox.Text = string.Empty;

            // Define and load the data grid
            DefineDataGrid();

            // load the data grid with an empty list of items
            LoadDataGrid();

            InitializeMoreOptionsMenu();
        }


        //Process the data on the step
        public override bool ProcessData()
        {
            // Stops a pending auto-search so it cannot fire after the step is left. The step
            // always lets the wizard advance.
            _searchTextTimer?.Stop();
            return true;
        }

        //What happends when the step is shown
        public override void ShowStep()
        {
            // Unlike Initialize, ShowStep keeps the scanned list and only resets the entry box,
            // the message and the button states.
            CardSourceSettings selectedCardsource = VeldaVioDataManager.Instance().SelectedCardSource;
            string barcodeAttrName = selectedCardsource.PgKeyFields.BarcodeField;
            IdFieldTextBlock.Text = selectedCardsource.ColumnAttributesList[barcodeAttrName].Caption + ":";

            recordIdTextBox.Text = string.Empty;
            messageTextBlock.Visibility = Visibility.Collapsed;
            SendRequestEnableNextButton(itemsDataGrid.Items.Count > 0);
            ToggleSearchButton();
        }

        public override bool IsNextButtonEnabled()
        {
            // Next stays disabled until at least one row is in the grid.
            return itemsDataGrid.Items.Count >= 1;
        }

        public override bool DoesFirstControlHaveFocus()
        {
            return IdFieldTextBlock.IsFocused;
        }


        public override bool DoesLastControlHaveFocus() => itemsDataGrid.IsFocused;

        #endregion

        #region Event Handlers     

        /// <summary>
        /// Starting an already running System.Timers.Timer does not restart its interval, so it is
        /// stopped first and the search fires 2000 ms after the last key.
        /// </summary>
        private void SearchTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            _searchTextTimer.Stop();
            _searchTextTimer.Start();
        }


        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            ProcessItem(recordIdTextBox.Text);
        }

        private void SearchTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change restarts the two-second wait and hides a previous error as soon as
            // the user edits.
            _searchTextTimer.Stop();
            _searchTextTimer.Start();
            messageTextBlock.Visibility = Visibility.Collapsed;
            ToggleSearchButton();
        }

        /// <summary>
        /// Invoke passes the same sender and event arguments through to the UI thread and waits for
        /// the call to complete. On the UI thread, the timer is stopped and blank text is ignored.
        /// Exceptions go to HandleException and are rethrown only when it returns true.
        /// </summary>
        private void SearchTextTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Handle cross-threading problems
                if (!recordIdTextBox.Dispatcher.CheckAccess())
                {
                    recordIdTextBox.Dispatcher.Invoke(new SearchTextTimerElapsedDelegate(SearchTextTimerElapsed), sender, e);
                    return;
                }

                _searchTextTimer.Stop();
                var recordID = recordIdTextBox.Text;
                if (String.IsNullOrWhiteSpace(recordID)) return;
                ProcessItem(recordID);
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
        }

        private delegate void SearchTextTimerElapsedDelegate(object sender, ElapsedEventArgs e);

        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            SetFocusToSearchTextBox();
        }
        private void MoreOptionsClick()
        {
            // The popup only opens here; each entry's click handler closes it.
            this.MoreOptionsPopup.IsOpen = true;
        }

        private void AdvancedSearchHyperlinkClick()
        {
            this.MoreOptionsPopup.IsOpen = false;
            OnAdvancedSearchClicked();
        }

        private void SelectFromListHyperlinkClick()
        {
            this.MoreOptionsPopup.IsOpen = false;
            OnSelectFromListClicked();
        }

        private void ImportScannedAssetsHypterLinkClick()
        {
            this.MoreOptionsPopup.IsOpen = false;
            OnImportScannedAssetsClicked();
        }

        /// <summary>
        /// The clicked row's DataContext identifies the item, so its index becomes the selection
        /// and RemoveItem deletes that row rather than whichever row was selected before. If the
        /// DataContext is not an ItemDescriptor, the current selection is removed instead.
        /// </summary>
        private void DeleteButtonOnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is ItemDescriptor clickedItem)
            {
                itemsDataGrid.SelectedIndex = _itemsList.IndexOf(clickedItem);
            }
            RemoveItem();
        }

        #endregion
    }
}
