/*
 * A WPF editor for a RecordFilter with two modes: a grid of criteria rows or a typed SQL
 * expression. All editing state lives in a FilterViewModel bound as DataContext, and the Filter
 * property turns it back into a RecordFilter on each read. The Columns list supplies the schema
 * for building the view model, for validation, and for the value-picker windows. A host must call
 * InitializeFilterData, with columns first, before editing. ToggleUi switches which pane and mode
 * link are visible, and can regenerate the SQL text from the grid first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;
using KeyValuePair = System.Collections.Generic.KeyValuePair<string, Dalladex.Database.JdoFilterLogicalOperation>;

namespace Dalladex.Database.FilterUi.Views
{
    public partial class FilterControl : UserControl, IVb6CompatWpfControl
    {
        #region Fields

        /// <summary>
        /// Lookups against this list use Single, so a column name picked in the grid must match
        /// exactly one entry or an exception is thrown.
        /// </summary>
        private List<DalladexSchemaColumn> _columns;

        private FilterViewModel _viewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Every read moves keyboard focus to UseQueryBuilderLabel before building the filter from
        /// the view model, so reading it has a visible side effect.
        /// </summary>
        public RecordFilter Filter
        {
            get
            {
                UseQueryBuilderLabel.Focus();
                return ViewModel.ToFilter();
            }
        }

        /// <summary>
        /// Setters raise PropertyChanged with the property name.
        /// </summary>
        public List<DalladexSchemaColumn> Columns
        {
            get => _columns;
            set
            {
                _columns = value;
                OnPropertyChanged(nameof(Columns));
            }
        }

        public FilterViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                OnPropertyChanged(nameof(ViewModel));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The view model is built from an empty filter before any columns are assigned.
        /// ToggleUi(false) then shows the pane matching the default option without generating SQL.
        /// </summary>
        public FilterControl()
        {
            RecordFilter filter = new RecordFilter();
            ViewModel = FilterViewModel.CreateFromJdoFilter(filter, _columns);
            Columns = _columns;
            InitializeComponent();
            ToggleUi(false);
        }

        #endregion

        #region Public Methods and Operators

        public void InitializeFilterData(RecordFilter filter)
        {
            // A null filter is treated as an empty one, so the editor always has a view model.
            if (filter is null)
            {
                filter = new RecordFilter();
            }
            ViewModel = FilterViewModel.CreateFromJdoFilter(filter, _columns);
            InitializeUiComponents();
            // false means the pane follows the filter's stored option and no SQL is regenerated
            // from the grid.
            ToggleUi(false);
        }

        /// <summary>
        /// Columns must be set before the filter because building the view model reads _columns.
        /// </summary>
        public void InitializeFilterData(List<DalladexSchemaColumn> dbColumns, RecordFilter filter)
        {
            Columns = dbColumns;
            InitializeFilterData(filter);
        }

        /// <summary>
        /// Reads the filter back from the view model. If it has no criteria list, one empty
        /// criterion is seeded and the view model rebuilt, so the grid starts with one row. Then
        /// the view model is bound.
        /// </summary>
        private void InitializeUiComponents()
        {
            RecordFilter filter = Filter;
            if (filter is null)
            {
                return;
            }

            if (filter.FilterCriteriaList is null)
            {
                filter.FilterCriteriaList = new List<FilterCriteria> {new FilterCriteria()};
                ViewModel = FilterViewModel.CreateFromJdoFilter(filter, _columns);
            }

            DataContext = ViewModel;
        }

        /// <summary>
        /// DoNotFilter is accepted without further checks. Otherwise validity and the error code
        /// come from RecordFilter.IsValidFilter against Columns.
        /// </summary>
        public bool IsInputValid(out IncompleteFilterError errorCode)
        {
            RecordFilter recordFilter = Filter;

            // DoNotFilter is accepted without checking any criteria.
            if (Filter.FilterOption == JdoFilterOption.DoNotFilter)
            {
                errorCode = IncompleteFilterError.NoError;
                return true;
            }

            if (recordFilter is null)
            {
                errorCode = IncompleteFilterError.GeneralError;
                return false;
            }

            return recordFilter.IsValidFilter(Columns, out errorCode);
        }

        /// <summary>
        /// The option is inferred from the visible pane: a visible grid means the criteria list,
        /// anything else means the SQL expression.
        /// </summary>
        public void DetermineFilterOption()
        {
            _viewModel.FilterOption = FilterCriteriaGrid.Visibility == Visibility.Visible
                ? JdoFilterOption.UseCriteriaList
                : JdoFilterOption.UseSqlExpression;
        }

        #endregion

        /// <summary>
        /// Used by VbFilterControl.TabHandler to decide when Shift+Tab leaves the editor.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            //no tabstop inside the grid. 
            return false;
        }

        /// <summary>
        /// Tab leaves the editor only from the clear-filter link.
        /// </summary>
        public bool DoesLastControlHaveFocus()
        {
            return ClearFilterHyperlink.IsFocused;
        }


        /// <summary>
        /// Switches to the grid; ToggleUi(true) generates no SQL here because regeneration applies
        /// only in SQL mode.
        /// </summary>
        private void UseQueryBuilderClick(object sender, RoutedEventArgs e)
        {
            _viewModel.FilterOption = JdoFilterOption.UseCriteriaList;
            ToggleUi(true);
        }

        /// <summary>
        /// For example, on switching to SQL with two grid rows, the grid's criteria are rendered
        /// into SqlExpression before the SQL pane appears.
        /// </summary>
        private void ToggleUi(bool autoGenerateSqlExpression)
        {
            bool useSqlExpr = ViewModel.FilterOption == JdoFilterOption.UseSqlExpression;

            //Populate the SqlExpr string based on the QueryBuilder so it's up to date.
            if (useSqlExpr && autoGenerateSqlExpression)
            {
                // Save state
                ViewModel.FilterOption = JdoFilterOption.UseCriteriaList;

                // Filter is read while the option is UseCriteriaList, and the option is set back
                // right after, so the SQL view remains selected.
                ViewModel.SqlExpression = Filter.GetMatchCondition(new Literals());

                // Restore state
                ViewModel.FilterOption = JdoFilterOption.UseSqlExpression;
            }

            // Populate the sql expression textbox
            if (useSqlExpr && string.IsNullOrEmpty(SqlExpressionTextBox.Text))
            {
                // An empty box gets a translated prompt, fully selected so the first keystroke
                // replaces it.
                SqlExpressionTextBox.Text = UiLocalizationUtilities.Translate("Enter SQL expression here...");
                SqlExpressionTextBox.SelectAll();
            }

            // Each pane is shown together with the link to the opposite mode, and the other pair
            // is collapsed.
            SqlExpressionTextBox.Visibility = useSqlExpr ? Visibility.Visible : Visibility.Collapsed;
            UseQueryBuilderLabel.Visibility = useSqlExpr ? Visibility.Visible : Visibility.Collapsed;

            FilterCriteriaGrid.Visibility = useSqlExpr ? Visibility.Collapsed : Visibility.Visible;
            UseSqlExpressionLabel.Visibility = useSqlExpr ? Visibility.Collapsed : Visibility.Visible;

            // Set focus to where we just flipped to.
            if (useSqlExpr)
            {
                SqlExpressionTextBox.Focus();
            }
            else
            {
                FilterCriteriaGrid.Focus();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local before the null check and then invoked.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler is not null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Event Handlers/Callbacks

        /// <summary>
        /// Opens the value picker only for a criteria row whose right-hand text block is visible;
        /// the row's RightValue changes only when the dialog returns true.
        /// </summary>
        private void OnRhsHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            if (!(((TextBlock)e.OriginalSource).DataContext is JdoFilterCriteriaViewModel filterCriteria)
                || filterCriteria.VisibilityTextBlock != Visibility.Visible)
            {
                return;
            }

            var columnValueWindow = new ColumnValueWindow(filterCriteria.RightValue,
                                                          Columns, true, true, true);

            if (columnValueWindow.ShowDialog() == true)
            {
                filterCriteria.RightValue = columnValueWindow.Parameters;
            }
        }

        /// <summary>
        /// Edits the left operand through the same picker; nothing changes unless the dialog
        /// returns true.
        /// </summary>
        private void OnLhsHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            if (!(((TextBlock)e.OriginalSource).DataContext is JdoFilterCriteriaViewModel
                filterCriteria))
            {
                return;
            }

            var columnValueWindow = new ColumnValueWindow(filterCriteria.LeftValue,
                                                          Columns, true, true, true);
            if (columnValueWindow.ShowDialog() == true)
            {
                // Picking a value of another type resets the condition to None, so a
                // comparison chosen for the old type is not kept.
                var newColValueType = columnValueWindow.Parameters.ColumnValueType;
                if (filterCriteria.LeftValue.ColumnValueType != newColValueType)
                {
                    filterCriteria.CompareMethod = new KeyValuePair<string, DalladexCompareMethod>("", DalladexCompareMethod.None);
                }
                // For a column name, SchemaColumn is looked up by name before LeftValue is
                // replaced.
                if (newColValueType == JdoColumnValueType.ColumnName)
                {
                    object columnName = columnValueWindow.Parameters.Value;
                    filterCriteria.SchemaColumn =
                        _columns.Single(c => c.ColumnName.Equals(columnName));
                }
                filterCriteria.LeftValue = columnValueWindow.Parameters;
            }
        }

        private void OnConditionChanged(object sender, SelectionChangedEventArgs e)
        {
            var filterCriteria = ((ComboBox)e.OriginalSource).DataContext as JdoFilterCriteriaViewModel;
            if (filterCriteria is null)
            {
                return;
            }

            // The newly selected combo item is a pair of display text and logical operation, from
            // the KeyValuePair alias.
            KeyValuePair logicalOp = ((KeyValuePair)e.AddedItems[0]);

            JdoFilterLogicalOperation logicalOperation = logicalOp.Value;

            // None or End ends the chain, and every row below this one is removed. For example,
            // with four rows, choosing End on the second leaves two.
            if (logicalOperation is JdoFilterLogicalOperation.End or JdoFilterLogicalOperation.None)
            {
                ObservableCollection<JdoFilterCriteriaViewModel> collection
                    = ViewModel.FilterCriteriaList;
                int currentIndex = collection.IndexOf(filterCriteria);
                while (collection.Count > currentIndex + 1)
                {
                    collection.RemoveAt(currentIndex + 1);
                }
            }

            // And or Or on the last row appends an empty row for the next operand. On an inner row
            // nothing is added.
            if (logicalOperation is JdoFilterLogicalOperation.And or JdoFilterLogicalOperation.Or)
            {
                ObservableCollection<JdoFilterCriteriaViewModel> collection = ViewModel.FilterCriteriaList;
                int currentIndex = collection.IndexOf(filterCriteria);
                if (collection.Count == currentIndex + 1)
                {
                    collection.Add(new JdoFilterCriteriaViewModel());
                }
            }

            // Marks the selection change handled so it goes no further up the tree.
            e.Handled = true;
        }

        /// <summary>
        /// Switches to SQL; ToggleUi(true) first writes the grid's criteria into the SQL text.
        /// </summary>
        private void UseSqlExpressionClick(object sender, RoutedEventArgs e)
        {
            _viewModel.FilterOption = JdoFilterOption.UseSqlExpression;
            ToggleUi(true);
        }

        private void ClearFilterClick(object sender, RoutedEventArgs e)
        {
            // Replaces the view model with one built from an empty filter and rebinds it,
            // discarding all rows and SQL text.
            ViewModel = FilterViewModel.CreateFromJdoFilter(new RecordFilter(), _columns);
            DataContext = ViewModel;
        }

        private void OnDataGridCellSelected(object sender, RoutedEventArgs e)
        {
            //force cells to go into edit mode at any interaction
            FilterCriteriaGrid.BeginEdit(e);
        }

        /// <summary>
        /// When a row's left operand names a column, SchemaColumn is resynced from the column list
        /// by that name when its text block gets focus.
        /// </summary>
        private void TextBlockGotFocus(object sender, RoutedEventArgs e)
        {
            object textBlockDataContext = ((TextBlock)e.OriginalSource).DataContext;

            if (textBlockDataContext is not JdoFilterCriteriaViewModel filterCriteria)
            {
                return;
            }

            if (filterCriteria.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
            {
                filterCriteria.SchemaColumn =
                    _columns.Single(c => c.ColumnName.Equals(filterCriteria.LeftValue.Value));
            }
        }
        /// <summary>
        /// Selecting all text on focus lets typing replace the current expression or prompt.
        /// </summary>
        private void SqlExpressionTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            SqlExpressionTextBox.SelectAll();
        }

        #endregion
    }
}
