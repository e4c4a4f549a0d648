/*
 * Builds the record editor window entirely in code. A toolbar with a record number box, a search
 * box and view and save buttons sits above a single grid cell that stacks the spreadsheet grid and
 * three canvases, each shown or hidden by a boolean on the view model. The view model is created
 * last, with this window, and becomes the DataContext; once the window has loaded, the
 * single-record canvas draws the current record. The public methods redraw the canvases, read the
 * record being edited, read or set the grid selection by id or position, and toggle the edit
 * buttons.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyneRa;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// The record editor of the selected card source's database: the single-record form, the
    /// spreadsheet grid, and the record and group edit forms; see
    /// <see cref="DatabaseEditorViewModel"/>.
    /// </summary>
    public class DatabaseEditor : Window
    {
        public readonly DataGrid recordsDataGrid;
        public readonly TextBox currentRecordTextBox;
        public readonly TextBox searchTextBox;
        public readonly DatabaseEditorCanvas databaseEditorCanvas;
        public readonly DatabaseGroupEditorCanvas databaseGroupEditCanvas;
        public readonly EditRecordCanvas newRecordCanvas;

        private readonly DatabaseEditorViewModel _databaseEditorViewModel;

        public DatabaseEditor()
        {
            Title = "Database Editor";
            Width = 900;
            Height = 700;

            // Columns come from the bound RecordsDataView; Extended lets several rows be selected
            // at once, which the list-based selection methods below rely on.
            recordsDataGrid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true, SelectionMode = DataGridSelectionMode.Extended };
            recordsDataGrid.SetBinding(ItemsControl.ItemsSourceProperty, "RecordsDataView");
            recordsDataGrid.SetBinding(VisibilityProperty, new Binding("IsSpreadtheetViewVisibible") { Converter = new BooleanToVisibilityConverter() });
            currentRecordTextBox = new TextBox { MinWidth = 80 };
            // TextBox.Text binds two-way by default, so a typed value is written back to
            // CurrentRecordIndex when the box loses focus.
            currentRecordTextBox.SetBinding(TextBox.TextProperty, "CurrentRecordIndex");
            // Not bound; its text is reachable only through this public field.
            searchTextBox = new TextBox { MinWidth = 150 };
            databaseEditorCanvas = new DatabaseEditorCanvas();
            databaseEditorCanvas.SetBinding(VisibilityProperty, new Binding("IsSingleRecordViewVisible") { Converter = new BooleanToVisibilityConverter() });
            databaseGroupEditCanvas = new DatabaseGroupEditorCanvas();
            databaseGroupEditCanvas.SetBinding(VisibilityProperty, new Binding("IsGroupEditCanvasVisible") { Converter = new BooleanToVisibilityConverter() });
            newRecordCanvas = new EditRecordCanvas();
            newRecordCanvas.SetBinding(VisibilityProperty, new Binding("IsEditRecordCanvasVisible") { Converter = new BooleanToVisibilityConverter() });

            var toolBar = new StackPanel { Orientation = Orientation.Horizontal };
            toolBar.Children.Add(currentRecordTextBox);
            toolBar.Children.Add(searchTextBox);
            toolBar.Children.Add(DialogButtons.Create("Single Record", "SingleRecordViewCommand", "Spreadsheet", "SpreadsheetViewCommand", "Save", "SaveRecordCommand"));
            // With no rows or columns defined, all four children share one cell and overlap, so
            // the visibility flags decide which view the user sees.
            var records = new Grid();
            records.Children.Add(recordsDataGrid);
            records.Children.Add(new ScrollViewer { Content = databaseEditorCanvas, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            records.Children.Add(new ScrollViewer { Content = databaseGroupEditCanvas, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            records.Children.Add(new ScrollViewer { Content = newRecordCanvas, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            var root = new DockPanel();
            DockPanel.SetDock(toolBar, Dock.Top);
            root.Children.Add(toolBar);
            root.Children.Add(records);
            Content = root;

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexDatabase);
            this.LocalizeWindow();
            // Created after the controls, so they all exist when the view model receives the
            // window.
            _databaseEditorViewModel = new DatabaseEditorViewModel(this);
            DataContext = _databaseEditorViewModel;
            Loaded += (sender, e) => RefreshDrawingCanvas();
        }

        /// <summary>
        /// Shows the current record in the single-record form.
        /// </summary>
        public void RefreshDrawingCanvas()
        {
            databaseEditorCanvas.RefreshCanvas(_databaseEditorViewModel.GetCurrentId());
        }

        public void RefreshEditRecordCanvas()
        {
            // The mode flag is passed along with the id, so the same canvas is refreshed both for
            // a new record and for an existing one.
            newRecordCanvas.RefreshCanvas(_databaseEditorViewModel.GetCurrentId(), _databaseEditorViewModel.IsNewRecordMode);
        }

        /// <summary>
        /// The values of the record being edited, by column name.
        /// </summary>
        public Dictionary<string, object> GetRecord()
        {
            return newRecordCanvas.GetRecord();
        }

        /// <summary>
        /// The ids (key column values) of the grid rows selected now.
        /// </summary>
        public List<string> GetSelectedIds()
        {
            // Rows whose table lacks the id column are skipped and the values become strings; with
            // nothing selected the result is an empty list.
            return recordsDataGrid.SelectedItems.OfType<DataRowView>()
                .Where(row => row.DataView.Table.Columns.Contains(DataAdapter.IdColumnName))
                .Select(row => row[DataAdapter.IdColumnName].ToString())
                .ToList();
        }

        /// <summary>
        /// Selects the grid rows at the given 1-based positions of the page.
        /// </summary>
        public void SelectRecordsDataGrid(List<int> positions)
        {
            recordsDataGrid.SelectedItems.Clear();
            // Positions outside 1..Count are dropped: with 10 rows, [0, 3, 11] selects only the
            // third row, Items[2].
            foreach (int position in positions.Where(position => position > 0 && position <= recordsDataGrid.Items.Count))
            {
                recordsDataGrid.SelectedItems.Add(recordsDataGrid.Items[position - 1]);
            }
        }

        /// <summary>
        /// Selects the grid rows of the given ids.
        /// </summary>
        public void SelectRecordsDataGrid(List<string> ids)
        {
            recordsDataGrid.SelectedItems.Clear();
            // Ids are compared as strings against each row's id value; ids not among the grid's
            // rows are ignored, and the old selection is replaced, not extended.
            foreach (DataRowView row in recordsDataGrid.Items.OfType<DataRowView>()
                .Where(row => row.DataView.Table.Columns.Contains(DataAdapter.IdColumnName) && ids.Contains(row[DataAdapter.IdColumnName].ToString())))
            {
                recordsDataGrid.SelectedItems.Add(row);
            }
        }

        public void RefreshSelectedState()
        {
            recordsDataGrid.Items.Refresh();
        }

        /// <summary>
        /// The editing commands act on the selected records; they stay enabled while one is.
        /// </summary>
        public void HandleMenuItems()
        {
            // In single-record view the buttons stay enabled even when no grid row is selected.
            _databaseEditorViewModel.IsEditButtonsEnabled = recordsDataGrid.SelectedItems.Count > 0 || _databaseEditorViewModel.IsSingleRecordViewVisible;
        }
    }
}
