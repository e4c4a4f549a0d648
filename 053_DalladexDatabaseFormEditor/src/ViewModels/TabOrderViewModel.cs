/*
 * Lets the user reorder the rows of the DataTable shown in the tab order dialog's grid. The
 * selected rows can move one step up or down, or all the way to the top or bottom. The view model
 * works on both the table and the grid. It finds the table indices of the selected grid items,
 * moves the neighbouring rows past them, then selects the rows again at their new places. The top
 * and bottom commands repeat single steps while the matching check holds.
 */
namespace Dalladex.Database.FormEditor.ViewModels
{
    using System.Data;
    using System.Linq;
    using System.Windows.Input;
    using Base;
    using Views;

    internal class TabOrderViewModel : ViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Reads ColumnsData from the dialog, so the dialog must set it before it creates this view
        /// model.
        /// </summary>
        public TabOrderViewModel(TabOrderDialog tabOrderDialog)
        {
            this._tabOrderDialog = tabOrderDialog;
            ColumnsDataTable = this._tabOrderDialog.ColumnsData;
            ColumnsView = ColumnsDataTable.DefaultView;
            
            MoveDownCommand = new RelayCommand(MoveDownExecute, MoveDownCanExecute);
            MoveUpCommand = new RelayCommand(MoveUpExecute, MoveUpCanExecute);
            // Top and bottom reuse the one-step checks, so they are disabled exactly when a single
            // step up or down is.
            MoveToTopCommand = new RelayCommand(MoveToTopExecute, MoveUpCanExecute);
            MoveToBottomCommand = new RelayCommand(MoveToBottomExecute, MoveDownCanExecute);
        }

        #endregion

        #region Private Methods

        private void MoveToBottomExecute(object obj)
        {
            // Stops once any selected item is the grid's last item; each pass moves the selected
            // rows one place.
            while (MoveDownCanExecute(obj))
                MoveDownExecute(obj);
        }

        private void MoveToTopExecute(object obj)
        {
            while (MoveUpCanExecute(obj))
                MoveUpExecute(obj);
        }

        /// <summary>
        /// Each selected DataRowView is paired with every table row. A row's index is kept when the
        /// first entry of its ItemArray compares equal with == to the selected row's. Two rows
        /// sharing that first value both match.
        /// </summary>
        private void MoveDownExecute(object obj)
        {
            // get info of moved rows
            var selectedItemsForMove =
                _tabOrderDialog.ColumnsDataGrid.SelectedItems.Cast<DataRowView>()
                    .SelectMany(selectedItem => ColumnsDataTable.Rows.Cast<DataRow>(), (selectedItem, item) => new {selectedItem, item})
                    .Where(a => a.item.ItemArray[0] == a.selectedItem.Row.ItemArray[0])
                    .Select(a => ColumnsDataTable.Rows.IndexOf(a.item))
                    .ToList();
            // Sorted so the selected rows are taken in grid order.
            selectedItemsForMove.Sort();

            // rows of a DataTable can't be moved by index, so instead of
            // moving each selected row down, the row after it is moved
            // up in front of it, starting from the last selected row
            for (var k = selectedItemsForMove.Count - 1; k >= 0; k--)
            {
                var adjacentRow = ColumnsDataTable.NewRow();
                // With rows 2 and 3 selected, row 4 goes to index 3 and then to index 2, so the
                // selected rows end up at 3 and 4.
                adjacentRow.ItemArray = ColumnsDataTable.Rows[selectedItemsForMove[k] + 1].ItemArray;
                // Removing the row after the selected one leaves index selectedItemsForMove[k]
                // unchanged, so the copy goes right in front of the selected row.
                ColumnsDataTable.Rows.RemoveAt(selectedItemsForMove[k] + 1);
                ColumnsDataTable.Rows.InsertAt(adjacentRow, selectedItemsForMove[k]);
            }

            // do the reast of work
            foreach (var i in selectedItemsForMove)
            {
                // Each moved row is rebuilt at its new index i+1, and the grid item there is added
                // to the selection, so the selection follows the rows for repeated moves.
                var row = ColumnsDataTable.NewRow();
                row.ItemArray = ColumnsDataTable.Rows[i + 1].ItemArray;
                ColumnsDataTable.Rows.RemoveAt(i + 1);
                ColumnsDataTable.Rows.InsertAt(row, i+1);

                ColumnsView = ColumnsDataTable.DefaultView;

                _tabOrderDialog.ColumnsDataGrid.SelectedItems.Add(_tabOrderDialog.ColumnsDataGrid.Items[i+1]);
            }
        }

        private bool MoveDownCanExecute(object obj)
        {
            // True only when something is selected and no selected item is the grid's last item.
            return _tabOrderDialog.ColumnsDataGrid.SelectedItems.Count > 0 && !_tabOrderDialog.ColumnsDataGrid.SelectedItems.Cast<object>()
                .Any(item => _tabOrderDialog.ColumnsDataGrid.Items.IndexOf(item) == _tabOrderDialog.ColumnsDataGrid.Items.Count - 1);
        }

        /// <summary>
        /// Mirrors MoveDownExecute: indices are found the same way, but the row above each selected
        /// row is moved down past it.
        /// </summary>
        private void MoveUpExecute(object obj)
        {
            var selectedItemsForMove =
                _tabOrderDialog.ColumnsDataGrid.SelectedItems.Cast<DataRowView>()
                    .SelectMany(selectedItem => ColumnsDataTable.Rows.Cast<DataRow>(), (selectedItem, item) => new { selectedItem, item })
                    .Where(a => a.item.ItemArray[0] == a.selectedItem.Row.ItemArray[0])
                    .Select(a => ColumnsDataTable.Rows.IndexOf(a.item))
                    .ToList();
            selectedItemsForMove.Sort();

            // Ascending order lets the row above a block of adjacent selected rows be carried past
            // each of them in turn.
            for (var k = 0; k < selectedItemsForMove.Count; k++)
            {
                var adjacentRow = ColumnsDataTable.NewRow();
                // After the row above a selected row is removed, that row sits one higher, so
                // inserting at its old index places it just below. Rows 2 and 3 selected: row 1
                // goes to index 2 and then to index 3.
                adjacentRow.ItemArray = ColumnsDataTable.Rows[selectedItemsForMove[k] - 1].ItemArray;
                ColumnsDataTable.Rows.RemoveAt(selectedItemsForMove[k] - 1);
                ColumnsDataTable.Rows.InsertAt(adjacentRow, selectedItemsForMove[k]);
            }

            foreach (var i in selectedItemsForMove)
            {
                // Rebuilds the row at i-1, where the selected row now sits, and adds that grid
                // item to the selection.
                var row = ColumnsDataTable.NewRow();
                row.ItemArray = ColumnsDataTable.Rows[i - 1].ItemArray;
                ColumnsDataTable.Rows.RemoveAt(i - 1);
                ColumnsDataTable.Rows.InsertAt(row, i - 1);

                ColumnsView = ColumnsDataTable.DefaultView;

                _tabOrderDialog.ColumnsDataGrid.SelectedItems.Add(_tabOrderDialog.ColumnsDataGrid.Items[i - 1]);
            }
        }

        private bool MoveUpCanExecute(object obj)
        {
            // True only when something is selected and no selected item is at grid index 0.
            return _tabOrderDialog.ColumnsDataGrid.SelectedItems.Count > 0 && _tabOrderDialog.ColumnsDataGrid.SelectedItems.Cast<object>()
                .All(item => _tabOrderDialog.ColumnsDataGrid.Items.IndexOf(item) != 0);
        }

        #endregion

        #region Commands

        public ICommand MoveUpCommand { get; set; }

        public ICommand MoveDownCommand { get; set; }

        public ICommand MoveToTopCommand { get; set; }

        public ICommand MoveToBottomCommand { get; set; }

        #endregion

        #region View Support

        private readonly TabOrderDialog _tabOrderDialog;
        public DataTable ColumnsDataTable { get; set; }

        private DataView _columnsView;
        public DataView ColumnsView
        {
            get { return _columnsView; }
            set
            {
                // Same instance: no change notification is raised.
                if (_columnsView == value) return;
                _columnsView = value;

                OnPropertyChanged(() => ColumnsView);
            }
        }

        #endregion
    }
}
