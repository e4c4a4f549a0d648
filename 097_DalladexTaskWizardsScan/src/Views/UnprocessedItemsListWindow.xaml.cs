/*
 * A dialog that lists unprocessed session items and lets the user pick one to mark as found. The
 * constructor that takes a list builds columns from the selected card source's key fields, binds
 * the list, and disables MarkFound. A plain left click selects a single row, records its ItemId
 * and enables MarkFound. MarkPresentClick then stores the id, sets DialogResult to true and hides
 * the window, so the caller reads SelectedSessionItemId afterwards. The parameterless constructor
 * builds no grid and loads no data.
 */
using Dalladex.CardSource;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.UiLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Interaction logic for UnprocessedItemsListWindow.xaml
    /// </summary>
    public partial class UnprocessedItemsListWindow : Window
    {
        public List<ActivitySessionItem> UnprocessedSessionItems { get; private set; }
        /// <summary>
        /// Null until a row is clicked; set again from the grid selection when MarkFound is
        /// pressed.
        /// </summary>
        public string SelectedSessionItemId { get; private set; }

        public UnprocessedItemsListWindow()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Logo);
        }

        /// <summary>
        /// MarkFound starts disabled so the dialog cannot be accepted before a row has been
        /// clicked.
        /// </summary>
        public UnprocessedItemsListWindow(List<ActivitySessionItem> unprocessedSessionItems)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Logo);
            UnprocessedSessionItems = unprocessedSessionItems;
            DefineDataGrid();
            LoadDataGrid();
            MarkFound.IsEnabled = false;
         }

        /// <summary>
        /// The id column binds to ItemId and has an empty cell style; its width is left at the grid
        /// default.
        /// </summary>
        private void AddIdColumn(string caption)
        {
            var cellStyle = new Style(typeof(DataGridCell));

            var column = new DataGridTextColumn
                             {
                                 Header = caption,
                                 CellStyle = cellStyle,
                                 Binding = new Binding("ItemId")
                             };

            sessionItemDataGrid.Columns.Add(column);
        }

        /// <summary>
        /// Maps lookup slots 0 to 3 onto the bound property names. For example, index 2 returns
        /// "LookupField3"; any other index returns an empty string.
        /// </summary>
        private string GetInfoFieldColumnName(int infoFieldIndex)
        {
            switch (infoFieldIndex)
            {
                case 0:
                    return "LookupField1";

                case 1:
                    return "LookupField2";

                case 2:
                    return "LookupField3";

                case 3:
                    return "LookupField4";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds one id column captioned from the barcode field, then one auto-width column for
        /// each non-empty lookup slot, in slot order. Captions come from ColumnAttributesList keyed
        /// by field name. For example, slots "A", "", "C", "" give three columns: id, A and C.
        /// </summary>
        private void DefineDataGrid()
        {
            sessionItemDataGrid.Columns.Clear();

            CardSourceSettings cardSource = VeldaVioDataManager.Instance().SelectedCardSource;

            // insert column
            string field = cardSource.PgKeyFields.BarcodeField;
            AddIdColumn(cardSource.ColumnAttributesList[field].Caption);

            // The loop index is the slot number, so a skipped empty slot does not shift later
            // bindings; slot 2 still binds LookupField3.
            for (int tmpCounter = 0; tmpCounter < 4; tmpCounter++)
            {
                field = cardSource.PgKeyFields.LookupField[tmpCounter];

                if (string.IsNullOrEmpty(field))
                {
                    continue;
                }

                sessionItemDataGrid.Columns.Add(
                    new DataGridTextColumn
                        {
                            Header = cardSource.ColumnAttributesList[field].Caption,
                            Binding = new Binding(GetInfoFieldColumnName(tmpCounter)),
                            Width =
                                new DataGridLength(
                                1.0,
                                DataGridLengthUnitType.Auto)
                        });
            }

            // The last column takes the remaining width
            sessionItemDataGrid.Columns[sessionItemDataGrid.Columns.Count - 1].Width =
                new DataGridLength(
                    1.0,
                    DataGridLengthUnitType.Star);

            // not allowed to add rows to the grid.
            sessionItemDataGrid.CanUserAddRows = false;
            sessionItemDataGrid.CanUserDeleteRows = false;
            sessionItemDataGrid.IsReadOnly = true;
        }

        /// <summary>
        /// Returns early while noDataTextBlock is not set. An empty list shows the no-data text
        /// over an empty grid.
        /// </summary>
        private void LoadDataGrid()
        {
            if (noDataTextBlock == null)
            {
                return;
            }

            noDataTextBlock.Visibility = UnprocessedSessionItems.Count() > 0 ? Visibility.Hidden : Visibility.Visible;
            sessionItemDataGrid.ItemsSource = UnprocessedSessionItems;
        }

        #region Control Event Handlers

        /// <summary>
        /// Does nothing without a selected row. Otherwise the id is taken from the grid's current
        /// selection, and setting DialogResult to true tells a ShowDialog caller that an item was
        /// chosen.
        /// </summary>
        private void MarkPresentClick(object sender, RoutedEventArgs e)
        {
            var selected = (ActivitySessionItemTable)sessionItemDataGrid.SelectedItem;
            if (selected == null)
            {
                return;
            }

            SelectedSessionItemId = selected.ItemId;

            DialogResult = true;
            Hide();
        }

        #endregion

        /// <summary>
        /// Handles plain clicks itself: it finds the row under the pointer, clears IsSelected on
        /// every row, and selects only the clicked one. Clicks with Ctrl or Shift held, or outside
        /// any row, are left to the grid's default selection handling.
        /// </summary>
        private void SessionItemDataGridPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var row = sessionItemDataGrid.TryFindFromPoint<DataGridRow>(e.GetPosition(sessionItemDataGrid));
            var modifierKeys = Keyboard.PrimaryDevice.Modifiers;

            // don't select row unless there are no modifier keys pressed
            if (row == null || modifierKeys.HasFlag(ModifierKeys.Control) || modifierKeys.HasFlag(ModifierKeys.Shift))
            {
                return;
            }

            // deselect all other rows
            for (int i = 0; i < sessionItemDataGrid.Items.Count; i++)
            {
                sessionItemDataGrid.GetRow(i).IsSelected = false;
            }

            row.IsSelected = true;
            SelectedSessionItemId = ((ActivitySessionItemTable)sessionItemDataGrid.SelectedItem).ItemId;
            MarkFound.IsEnabled = true;
            // Marking the event handled stops the grid's own mouse-down handling from changing the
            // selection again.
            e.Handled = true;
        }
    }
}
