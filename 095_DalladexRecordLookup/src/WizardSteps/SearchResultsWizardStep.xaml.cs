/*
 * A wizard step that lists lookup results in a grid, lets the user filter and pick one, and passes
 * the choice to its host through events. Initialize must run first: it pulls the view model
 * through GetViewModel, sets the labels and the add-new button, clears the grid source and builds
 * the columns. ShowStep then fills the rows once, through a CollectionViewSource whose filter
 * reads the search control's text. Selection changes raise SelectRecord and SelectionChanged and
 * keep each row's Selected flag in step with the grid. In the Lite edition, ProcessData reports
 * whether a new record is wanted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SyneRa;
using Dalladex.Desktop.Wpf;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;
namespace Dalladex.RecordLookup.WizardSteps
{
    /// <summary>
    /// Interaction logic for SearchResultsWizardStep.xaml
    /// </summary>
    public partial class SearchResultsWizardStep
    {
        /// <summary>
        /// This field is null until Initialize runs, and LoadDataGrid reads from it, so ShowStep
        /// must not come before Initialize.
        /// </summary>
        private SearchResultViewModel _viewModel;
        private CollectionViewSource _searchResultsSource;

        public delegate void GetViewModelDelegate(out SearchResultViewModel searchResultViewModel);

        public delegate void SelectRecordDelegate(SearchResult searchResult);

        public event GetViewModelDelegate GetViewModel;

        public event SelectRecordDelegate SelectRecord;

        public event EventHandler SelectionChanged;

        /// <summary>
        /// The handler may set response to false to refuse the change. Because the flag is passed
        /// by ref, each subscriber in turn sees the value left by the one before it.
        /// </summary>
        public delegate void RequestCardSourceIdChangeEventHandler(int cardSourceId, ref bool response);

        public event RequestCardSourceIdChangeEventHandler RequestCardSourceIdChange;

        public delegate void RequestRevertToPreviousCardSourceIdEventHandler(ref bool response);

        public event RequestRevertToPreviousCardSourceIdEventHandler RequestRevertToPreviousCardSourceId;

        #region Constructor & Interface Methods

        public SearchResultsWizardStep()
        {
            InitializeComponent();

            SearchControlFilter.Initialize();
            SearchControlFilter.SearchOnKeyStrokes = true;

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        public override void Initialize()
        {
            base.Initialize();

            // With no GetViewModel subscriber, an empty view model is used, so the title,
            // description and button caption come out blank.
            OnGetViewModel(out _viewModel);

            titleLabel.Text = _viewModel.Title;
            descriptionLabel.Text = _viewModel.Description;
            ButtonNewRecord.Content = _viewModel.AddNewButtonText;
            ButtonNewRecord.Visibility = (_viewModel.ShowAddNewButton ? Visibility.Visible : Visibility.Collapsed);

            // Clearing the source lets the guard in LoadDataGrid pass, so the next ShowStep
            // reloads the rows after a re-initialize.
            dataGridSearchResults.ItemsSource = null;
            DefineDataGrid();
        }

        public override void ShowStep()
        {
            base.ShowStep();

            // The rows load only on the first ShowStep after Initialize; later calls keep the
            // current rows, filter and selection.
            LoadDataGrid();
        }

        public override void SetFocus()
        {
            dataGridSearchResults.Focus();
        }

        /// <summary>
        /// The grid is the step's only focus stop, so it counts as both the first and the last
        /// control.
        /// </summary>
        public override bool DoesFirstControlHaveFocus()
        {
            return true;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return true;
        }

        public override bool IsNextButtonEnabled()
        {
            // SelectedIndex is -1 when no row is chosen, which keeps Next disabled.
            return (dataGridSearchResults.SelectedIndex >= 0);
        }

        public override bool ProcessData()
        {
            //  Only the "Lite" Edition needs the record check.
            if (Features.Instance().Edition != Edition.Lite)
            {
                // Editions other than Lite skip the check and always let the step proceed.
                return true;
            }

            //  Determine whether a new record is to be added or an existing one update.
            return SendRequestRecordCheck(Convert.ToBoolean(dataGridSearchResults.SelectedIndex < 0));
        }

        /// <summary>
        /// This resets only the search control; the grid view is refreshed again when a search
        /// runs.
        /// </summary>
        public void ClearSearch()
        {
            SearchControlFilter.Initialize();
        }

        #endregion

        #region Private Methods

        private void DefineDataGrid()
        {
            //  Define the dataset type.
            DefineSearchResultsListDataGrid();
        }

        #region Search Results List

        /// <summary>
        /// Builds the columns in this order: a hidden key column, a read-only check box column, up
        /// to four search field columns, up to eight log field columns and a star-width filler. It
        /// indexes the field collections directly, so they need at least four and eight entries.
        /// </summary>
        private void DefineSearchResultsListDataGrid()
        {
            dataGridSearchResults.Columns.Clear();

            dataGridSearchResults.Columns.Add(new DataGridTextColumn { Visibility = Visibility.Hidden, Header = "PrimaryKey", Binding = new Binding("PrimaryKey") });
            // The column is read-only, so clicking it does not change Selected; only the selection
            // handler does.
            dataGridSearchResults.Columns.Add(new DataGridCheckBoxColumn { IsReadOnly = true, IsThreeState = false, Header = "", Binding = new Binding("Selected") });

            RecordLookupFieldCollection lookupSearchFields = _viewModel.SearchFields;
            RecordLookupFieldCollection lookupLogFields = _viewModel.LogFields;

            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupSearchFields[0], SearchResult.RecordLookupField1Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupSearchFields[1], SearchResult.RecordLookupField2Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupSearchFields[2], SearchResult.RecordLookupField3Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupSearchFields[3], SearchResult.RecordLookupField4Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[0], SearchResult.LogField1Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[1], SearchResult.LogField2Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[2], SearchResult.LogField3Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[3], SearchResult.LogField4Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[4], SearchResult.LogField5Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[5], SearchResult.LogField6Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[6], SearchResult.LogField7Column);
            DefineRecordLookupFieldColumns(dataGridSearchResults, lookupLogFields[7], SearchResult.LogField8Column);

            //  Add an empty column to fill the column and keep the remaining columns from stretching.
            dataGridSearchResults.Columns.Add(new DataGridTextColumn { Width = new DataGridLength(1, DataGridLengthUnitType.Star) });

            dataGridSearchResults.CanUserAddRows = false;
            dataGridSearchResults.CanUserDeleteRows = false;
        }

        private void DefineRecordLookupFieldColumns(DataGrid sessionItemDataGrid, RecordLookupField recordLookupField, string bindingColumnName)
        {
            // Fields with no FieldName get no column. For example, if only search field 1 and log
            // field 3 are configured, the grid shows the hidden key, the check box, two data
            // columns and the filler.
            if (String.IsNullOrEmpty(recordLookupField.FieldName))
            {
                return;
            }

            // The header comes from the field's Caption, and the cell binds to the matching
            // SearchResult property.
            sessionItemDataGrid.Columns.Add(new DataGridTextColumn { Header = recordLookupField.Caption, Binding = new Binding(bindingColumnName), IsReadOnly = true, Width = new DataGridLength(1, DataGridLengthUnitType.Auto) });
        }

        private void LoadDataGrid()
        {
            //  Get out if the grid has already been loaded.
            if (dataGridSearchResults.ItemsSource != null)
            {
                return;
            }

            #region Get Session Item List

            List<SearchResult> searchResults = _viewModel.SearchResultsList;

            if (searchResults == null)
            {
                return;
            }

            // The no-records panel appears only when the list is empty.
            BorderNoRecords.Visibility = searchResults.Count > 0 ? Visibility.Hidden : Visibility.Visible;

            #endregion

            // The collection is built from a copy of the list's items, so rows added to the view
            // model's list later do not appear in the grid.
            ObservableCollection<SearchResult> searchResultsObservableCollection = new ObservableCollection<SearchResult>(searchResults);

            if (_searchResultsSource == null)
            {
                // The source is created once and reused on later loads; only its Source and the
                // grid binding are replaced.
                _searchResultsSource = new CollectionViewSource();
            }

            _searchResultsSource.Source = searchResultsObservableCollection;
            _searchResultsSource.Filter += FilterGridList;
            dataGridSearchResults.ItemsSource = _searchResultsSource.View;
            dataGridSearchResults.Visibility = Visibility.Visible;

            //  Select the record if only one record is returned.
            if (searchResults.Count == 1)
            {
                dataGridSearchResults.SelectedIndex = 0;
            }
            else
            {
                OnSelectionChanged();
            }
        }

        private void FilterGridList(object sender, FilterEventArgs e)
        {
            // The filter text is trimmed and lower-cased, so " Smi " becomes "smi" and matches
            // "Smith" or "BLACKSMITH".
            var filterString = SearchControlFilter.Text.Trim().ToLower();

            if (String.IsNullOrEmpty(filterString))
            {
                // An empty filter accepts every row.
                e.Accepted = true;
                return;
            }

            //  Get search result.
            var searchResult = e.Item as SearchResult;

            if (searchResult == null)
            {
                e.Accepted = false;
                return;
            }

            // A row passes if any of its thirteen strings, the key and the twelve field values,
            // contains the filter text.
            if (new List<string>
            {
                searchResult.PrimaryKey,
                searchResult.RecordLookupField1,
                searchResult.RecordLookupField2,
                searchResult.RecordLookupField3,
                searchResult.RecordLookupField4,
                searchResult.LogField1,
                searchResult.LogField2,
                searchResult.LogField3,
                searchResult.LogField4,
                searchResult.LogField5,
                searchResult.LogField6,
                searchResult.LogField7,
                searchResult.LogField8
            }.Any(field => field.ToLower().Contains(filterString)))
            {
                e.Accepted = true;
                return;
            }

            //  If we got here, nothing was found.
            e.Accepted = false;
        }

        private void RefreshGridItems()
        {
            dataGridSearchResults.Items.Refresh();

            // After filtering, Next is enabled only if a row is still selected, and only when the
            // base step allows it.
            if (IsNextButtonAllowed())
            {
                SendRequestEnableNextButton(dataGridSearchResults.SelectedItem != null);
            }

            if (dataGridSearchResults.SelectedItem != null)
            {
                dataGridSearchResults.ScrollIntoView(dataGridSearchResults.SelectedItem);
            }

            dataGridSearchResults.Focus();
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged == null)
            {
                return;
            }

            // The handler is raised only when something has subscribed.
            SelectionChanged(this, new EventArgs());
        }

        private void OnGetViewModel(out SearchResultViewModel searchResultViewModel)
        {
            if (GetViewModel != null)
            {
                GetViewModel(out searchResultViewModel);
            }
            else
            {
                searchResultViewModel = new SearchResultViewModel();
            }
        }

        private void OnSelectRecord(SearchResult searchResult)
        {
            if (SelectRecord == null)
            {
                return;
            }

            SelectRecord(searchResult);
        }

        #endregion

        #region Events
        
        private void CheckRowSelection(object sender, MouseButtonEventArgs e)
        {
            GridMethods.CheckRowSelection(sender, e);
        }

        private void DataGridSearchResultsPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is handled here so that it moves the wizard forward instead of reaching the
            // grid.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                SendRequestMoveForward();
            }
            else if (e.Key == Key.Down)
            {
                // With three rows and SelectedIndex at 2, Down does nothing. From -1, Down selects
                // row 0.
                if (dataGridSearchResults.SelectedIndex < dataGridSearchResults.Items.Count - 1)
                {
                    dataGridSearchResults.SelectedIndex++;
                }

                // The key is marked handled so the grid's own navigation does not move the
                // selection a second time.
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                // At index 0 or -1, Up leaves the selection where it is.
                if (dataGridSearchResults.SelectedIndex > 0)
                {
                    dataGridSearchResults.SelectedIndex--;
                }

                e.Handled = true;
            }
        }

        private void DataGridSearchResultsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The current item is passed even when it is null, so listeners learn that the
            // selection was cleared.
            OnSelectRecord((SearchResult)dataGridSearchResults.SelectedItem);

            // Only the first added item and the first removed item are updated, which matches a
            // grid that selects one row at a time.
            if (e.AddedItems.Count > 0)
            {
                ((SearchResult)e.AddedItems[0]).Selected = true;
            }

            if (e.RemovedItems.Count > 0)
            {
                ((SearchResult)e.RemovedItems[0]).Selected = false;
            }

            // Refreshing redraws the check box column so it shows the new Selected values.
            dataGridSearchResults.Items.Refresh();

            OnSelectionChanged();

            if (dataGridSearchResults.SelectedItem != null)
            {
                dataGridSearchResults.ScrollIntoView(dataGridSearchResults.SelectedItem);
            }

            dataGridSearchResults.Focus();

            dataGridSearchResults.Items.Refresh();
        }

        private void AddNewButtonClick(object sender, RoutedEventArgs e)
        {
            // Clearing the selection makes ProcessData see SelectedIndex -1, which it treats as a
            // request to add a new record.
            dataGridSearchResults.SelectedIndex = -1;
            SelectRecord(null);

            SendRequestMoveForward();
        }
        
        private void SearchControlFilter_OnExecuteSearch(string searchtext)
        {
            try
            {
                // The wait cursor covers the view refresh, which runs FilterGridList once for each
                // row. The finally block restores the cursor even if the refresh throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (_searchResultsSource != null)
                {
                    _searchResultsSource.View.Refresh();
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            // This runs after the cursor is reset, to update the Next button and scroll to the
            // selection that remains.
            RefreshGridItems();
        }

        public bool SendCardSourceIdChange(int cardSourceId)
        {
            // The response starts as true, so with no subscriber the change counts as accepted.
            bool response = true;

            if (RequestCardSourceIdChange != null)
            {
                RequestCardSourceIdChange(cardSourceId, ref response);
            }

            return response;
        }

        public bool SendRequestRevertToPreviousCardSourceId()
        {
            // With no subscriber, the revert counts as accepted.
            bool response = true;

            if (RequestRevertToPreviousCardSourceId != null)
            {
                RequestRevertToPreviousCardSourceId(ref response);
            }

            return response;
        }

        #endregion

        #endregion
    }
}
