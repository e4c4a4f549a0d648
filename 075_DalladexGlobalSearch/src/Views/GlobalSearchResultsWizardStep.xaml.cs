using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Dalladex.Desktop.Wpf;
using Dalladex.GlobalSearch.Models;
using Dalladex.GlobalSearch.ViewModels;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.GlobalSearch.Views
{
    /// <summary>Interaction logic for GlobalSearchResultsWizardStep.xaml</summary>
    /// <seealso cref="Dalladex.UiWizard.UiWizardStepControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class GlobalSearchResultsWizardStep
    {
        /// <summary>Defines the _view model.</summary>
        private GlobalSearchResultViewModel _viewModel;

        /// <summary>Initializes a new instance of the <see cref="GlobalSearchResultsWizardStep"/> class.</summary>
        public GlobalSearchResultsWizardStep()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        /// <summary>Implements the wizard step control Initialize method.</summary>
        public override void Initialize()
        {
            base.Initialize();
            // Both stay hidden until ShowStep loads the grid, so no stale rows show in between.
            messageTextBlock.Visibility = Visibility.Hidden;
            dataGridSearchResults.Visibility = Visibility.Hidden;

            // A subscriber may supply the view model; when none does, or it supplies null, a fresh
            // empty one is used.
            OnGetViewModel(ref _viewModel);

            // After LoadRecords, _viewModel is still replaced here if a GetViewModel subscriber
            // hands back a different model.
            if (_viewModel == null)
            {
                _viewModel = new GlobalSearchResultViewModel();
            }

            // Columns are cleared and rebuilt on every Initialize, so repeated calls never
            // duplicate them.
            DefineDataGrid();
        }

        /// <summary>Shows this step and populates the dataGrid columns and rows.</summary>
        public override void ShowStep()
        {
            base.ShowStep();
            // Rows are loaded before the Next button is toggled, because the toggle reads the
            // grid's current selection.
            LoadDataGrid();
            ToggleNextButton();
        }

        /// <summary>Sets the focus to the default activity control in this step.</summary>
        public override void SetFocus()
        {
            dataGridSearchResults.Focus();
        }

        /// <summary>Does the first control have focus.</summary>
        public override bool DoesFirstControlHaveFocus()
        {
            return true;
        }

        /// <summary>Does the last control have focus.</summary>
        public override bool DoesLastControlHaveFocus()
        {
            return true;
        }

        /// <summary>Indicates if the next button is enabled.</summary>
        public override bool IsNextButtonEnabled()
        {
            // Next is enabled only while a row is selected.
            return dataGridSearchResults.SelectedItem != null;
        }

        /// <summary>Loads the records.</summary>
        /// <param name="searchResults">The search results.</param>
        public void LoadRecords(GlobalSearchResultsList searchResults)
        {
            // A null list is ignored and the previous results stay.
            if (searchResults == null)
            {
                return;
            }

            _viewModel = new GlobalSearchResultViewModel
            {
                SearchResultsList = searchResults.GlobalSearchResults
            };

            // Initialize is called again so the new results reach the grid and the hidden state is
            // reset.
            Initialize();
        }

        /// <summary>Gets the selected record.</summary>
        public GlobalSearchResult GetSelectedRecord()
        {
            // A single result is returned even without a selection; this throws if no results were
            // ever loaded.
            if (_viewModel.SearchResultsList.Count == 1)
            {
                return _viewModel.SearchResultsList.First();
            }

            return (GlobalSearchResult) dataGridSearchResults.SelectedItem;
        }

        #region Event Handlers

        /// <summary>Defines the grid.</summary>
        private void DefineDataGrid()
        {
            DefineSearchResultsListDataGrid();
        }

        /// <summary>Defines the account record data grid.</summary>
        private void DefineSearchResultsListDataGrid()
        {
            dataGridSearchResults.Columns.Clear();

            // add first column so rows can be checked
            dataGridSearchResults.Columns.Add(new DataGridCheckBoxColumn
            {
                IsReadOnly = true,
                IsThreeState = false,
                Header = "",
                Binding = new Binding("Selected")
            });

            DefineDataGridTextColumn(dataGridSearchResults, "CardSourceName", UiLocalizationUtilities.Translate("Group"));
            DefineDataGridTextColumn(dataGridSearchResults, "CardHolderId", UiLocalizationUtilities.Translate("ID"));
            DefineDataGridTextColumn(dataGridSearchResults, "LookupField1", UiLocalizationUtilities.Translate("Info1"));
            DefineDataGridTextColumn(dataGridSearchResults, "LookupField2", UiLocalizationUtilities.Translate("Info2"));
            DefineDataGridTextColumn(dataGridSearchResults, "LookupField3", UiLocalizationUtilities.Translate("Info3"));
            DefineDataGridTextColumn(dataGridSearchResults, "LookupField4", UiLocalizationUtilities.Translate("Info4"));

            dataGridSearchResults.CanUserAddRows = false;
            dataGridSearchResults.CanUserDeleteRows = false;
        }

        /// <summary>Defines a grid text column.</summary>
        /// <param name="sessionItemDataGrid"></param>
        /// <param name="bindingColumnName"></param>
        /// <param name="headerText"></param>
        private static void DefineDataGridTextColumn(DataGrid sessionItemDataGrid, string bindingColumnName, string headerText="")
        {
            // Auto width sizes each column to the wider of its header and its cells.
            sessionItemDataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = headerText,
                Binding = new Binding(bindingColumnName),
                IsReadOnly = true,
                Width = new DataGridLength(1.0, DataGridLengthUnitType.Auto)
            });
        }

        /// <summary>Populates the dataGrid with the search results.</summary>
        private void LoadDataGrid()
        {
            var searchResults = _viewModel.SearchResultsList;

            // The grid stays hidden when no list was loaded.
            if (searchResults == null)
            {
                return;
            }

            // An empty list shows the "no records" text over the empty grid.
            noRecordsFoundTextBlock.Visibility = searchResults.Count > 0 ? Visibility.Hidden : Visibility.Visible;
            dataGridSearchResults.ItemsSource = searchResults;
            dataGridSearchResults.Visibility = Visibility.Visible;

            // A lone result is selected at once, so Next is enabled without a click.
            if (searchResults.Count == 1)
            {
                dataGridSearchResults.SelectedIndex = 0;
            }

            switch (searchResults.Count)
            {
                case 0:
                    numResultsTextBlock.Text = UiLocalizationUtilities.Translate("Found 0 matching records.");
                    break;

                case 1:
                    numResultsTextBlock.Text = UiLocalizationUtilities.Translate("Found 1 matching record.");
                    break;

                default:
                    // Built from two translated pieces around the count, for example "Found 5
                    // matching records."
                    numResultsTextBlock.Text = $"{UiLocalizationUtilities.Translate("Found")} {searchResults.Count} {UiLocalizationUtilities.Translate("matching records.")}";
                    break;
            }
        }

        /// <summary>Toggles the move forward.</summary>
        private void ToggleNextButton()
        {
            SendRequestEnableNextButton(dataGridSearchResults.SelectedItem != null);
        }

        /// <summary>Occurs when [get view model].</summary>
        public event GetViewModelDelegate GetViewModel;

        /// <summary>Called when [get view model].</summary>
        /// <param name="globalSearchResultViewModel">The global search result view model.</param>
        private void OnGetViewModel(ref GlobalSearchResultViewModel globalSearchResultViewModel)
        {
            // The out parameter is assigned only when a handler runs; otherwise the caller's value
            // stays as it was.
            GetViewModel?.Invoke(out globalSearchResultViewModel);
        }

        /// <summary>DataGrid preview key down event.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void DataGridSearchResults_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is handled here so the grid does not move to the next row; it moves the
            // wizard forward instead.
            if (e.Key == Key.Return) 
            {
                e.Handled = true;
                SendRequestMoveForward();
            }

            if (e.Key == Key.Down)
            {
                // Down stops at the last row instead of wrapping; with no selection (index -1) it
                // selects row 0.
                if (dataGridSearchResults.SelectedIndex < dataGridSearchResults.Items.Count - 1)
                {
                    dataGridSearchResults.SelectedIndex = dataGridSearchResults.SelectedIndex + 1;
                }

                e.Handled = true;
            }

            if (e.Key == Key.Up)
            {
                // Up stops at the first row; with no selection nothing changes.
                if (dataGridSearchResults.SelectedIndex > 0)
                {
                    dataGridSearchResults.SelectedIndex = dataGridSearchResults.SelectedIndex - 1;
                }

                e.Handled = true;
            }
        }

        /// <summary>Handles the SelectionChanged event of the dataGridSearchResults control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void dataGridSearchResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionMode is Single, so at most one item is added and one removed per change.
            if (e.AddedItems.Count > 0)
            {
                ((GlobalSearchResult)e.AddedItems[0]).Selected = true;
            }

            if (e.RemovedItems.Count > 0)
            {
                ((GlobalSearchResult)e.RemovedItems[0]).Selected = false;
            }

            // The refresh makes the check box column show the updated Selected flags.
            dataGridSearchResults.Items.Refresh();

            if (dataGridSearchResults.SelectedItem != null)
            {
                dataGridSearchResults.ScrollIntoView(dataGridSearchResults.SelectedItem);
            }

            ToggleNextButton();
            // Focus returns to the grid so the arrow and Return keys keep working after a mouse
            // click.
            dataGridSearchResults.Focus();
        }

        /// <summary>Checks the row selection so clicking the checkboxes will work</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void CheckRowSelection(object sender, MouseButtonEventArgs e)
        {
            // Row clicks go through this so a click on a check box also selects its row.
            GridMethods.CheckRowSelection(sender, e);
        }

        #endregion

        #region Interface Delegates

        /// <summary>Represents the method that supplies the view model.</summary>
        /// <param name="globalSearchResultViewModel">The global search result view model.</param>
        public delegate void GetViewModelDelegate(out GlobalSearchResultViewModel globalSearchResultViewModel);

        #endregion
    }
}
