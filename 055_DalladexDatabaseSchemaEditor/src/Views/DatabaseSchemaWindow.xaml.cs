/*
 * Code-behind for the modal table-list dialog. Initialize must run before the window is shown. It
 * builds the view model, binds its table names to a sorted list box, preselects the requested
 * table and sets which buttons are visible. Each button handler runs a view-model command and then
 * reapplies the view model's SelectedTableName as the list selection. The window closes only when
 * the view model raises RequestClose, and its DialogResult is copied then.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using SyneRa;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.SchemaEditor.ViewModels;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Database.SchemaEditor.Views
{
    public partial class DatabaseSchemaWindow
    {
        /// <summary>
        /// Assigned only in Initialize. Every other member except the constructor dereferences it,
        /// so those members assume Initialize has already run.
        /// </summary>
        private DatabaseSchemaWindowViewModel _databaseSchemaWindowViewModel;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Design forced by framework")]
        public DatabaseSchemaWindow()
        {
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexIcon);
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public bool Initialize(DatabaseConnectionInfo connectionInfo, string selectedTable)
        {
            _databaseSchemaWindowViewModel = new DatabaseSchemaWindowViewModel();
            if (!_databaseSchemaWindowViewModel.Initialize(connectionInfo, selectedTable))
            {
                return false;
            }
            _databaseSchemaWindowViewModel.RequestClose += DatabaseSchemaWindowViewModelRequestClose;
            DataContext = _databaseSchemaWindowViewModel;
            // A SortDescription with an empty property name sorts items by their own value, so
            // table names show alphabetically whatever order the view model supplies.
            listBoxTables.Items.SortDescriptions.Add(new SortDescription("", ListSortDirection.Ascending));
            listBoxTables.ItemsSource = _databaseSchemaWindowViewModel.DatabaseTablesName;
            // The name is checked against the list's items, so a table that is not present is
            // silently not selected. For example, passing "Orders" when no such table exists
            // leaves the selection empty and skips scrolling.
            if (!string.IsNullOrEmpty(selectedTable) && listBoxTables.Items.Contains(selectedTable))
            {
                listBoxTables.SelectedItem = selectedTable;
                listBoxTables.ScrollIntoView(listBoxTables.SelectedItem);
            }
            // Collapsed rather than Hidden, so unavailable buttons take no layout space. In this
            // code, visibility is set only here, once per Initialize.
            ToggleButtons();
            listBoxTables.Focus();
            return true;
        }

        public bool TableListChanged()
        {
            return _databaseSchemaWindowViewModel.TableListChanged;
        }

        private void ToggleButtons()
        {
            AddButton.Visibility = _databaseSchemaWindowViewModel.IsAddAvailable() ? Visibility.Visible : Visibility.Collapsed;
            RenameButton.Visibility = _databaseSchemaWindowViewModel.IsRenameAvailable() ? Visibility.Visible : Visibility.Collapsed;
            DeleteButton.Visibility = _databaseSchemaWindowViewModel.IsDeleteAvailable() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Setting DialogResult requires the window to have been opened with ShowDialog, and that
        /// value is what ShowDialog returns to the caller.
        /// </summary>
        private void DatabaseSchemaWindowViewModelRequestClose(object sender, EventArgs e)
        {
            DialogResult = _databaseSchemaWindowViewModel.DialogResult;
            Close();
        }

        /// <summary>
        /// The clicked name is pushed to the view model first, so the modify command acts on that
        /// table. A double-click with no selection does nothing.
        /// </summary>
        private void ListBoxItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listBoxTables.SelectedItem == null)
            {
                return;
            }
            _databaseSchemaWindowViewModel.SelectedTableName = listBoxTables.SelectedItem.ToString();
            _databaseSchemaWindowViewModel.ModifyTableCommandExecute();
        }

        private void HelpButtonClicked(object sender, RoutedEventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.SchemaEditor);
        }

        private void AddButtonClick(object sender, RoutedEventArgs e)
        {
            _databaseSchemaWindowViewModel.AddNewTableCommandExecute();
            RefreshList();
        }

        private void ModifyButtonClick(object sender, RoutedEventArgs e)
        {
            _databaseSchemaWindowViewModel.ModifyTableCommandExecute();
            RefreshList();
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            _databaseSchemaWindowViewModel.DeleteTableCommandExecute();
            RefreshList();
        }

        private void RenameButtonClick(object sender, RoutedEventArgs e)
        {
            _databaseSchemaWindowViewModel.RenameTableCommandExecute();
            RefreshList();
        }

        /// <summary>
        /// After a command, this selects and scrolls to whatever SelectedTableName the view model
        /// now holds. A null or empty name leaves the current selection untouched, and focus
        /// returns to the list either way.
        /// </summary>
        private void RefreshList()
        {
            if (!string.IsNullOrEmpty(_databaseSchemaWindowViewModel.SelectedTableName))
            {
                listBoxTables.SelectedItem = _databaseSchemaWindowViewModel.SelectedTableName;
                listBoxTables.ScrollIntoView(_databaseSchemaWindowViewModel.SelectedTableName);
            }
            listBoxTables.Focus();
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            // This does not close the window directly. Closing happens through the view model's
            // RequestClose handler above.
            _databaseSchemaWindowViewModel.CloseCommandExecute();
        }

        private void ListBoxTables_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // When the selection becomes empty, the view model keeps its last table name rather
            // than clearing it.
            if (listBoxTables.SelectedItem == null)
            {
                return;
            }
            _databaseSchemaWindowViewModel.SelectedTableName = listBoxTables.SelectedItem.ToString();
        }
    }
}
