/*
 * Shows one table's column list as a dialog and hands its button clicks to
 * TableColumnsWindowViewModel. Initialize must run and return true before the window is shown: it
 * creates and binds the view model and subscribes to its close request. That close request copies
 * the view model's result onto the window and closes it.
 */
using System;
using System.Windows;
using SyneRa;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.SchemaEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.SchemaEditor.Views
{
    /// <summary>
    /// The columns of one table, opened from the table list (Modify) or by the host for one table.
    /// </summary>
    public partial class TableColumnsWindow
    {
        private TableColumnsWindowViewModel _tableColumnsWindowViewModel;

        public TableColumnsWindow()
        {
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexIcon);
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public bool Initialize(DatabaseConnectionInfo connectionInfo, string selectedTable)
        {
            _tableColumnsWindowViewModel = new TableColumnsWindowViewModel();
            // On failure the window is left unbound, and the caller should not show it, as the
            // table list's Modify command does.
            if (!_tableColumnsWindowViewModel.Initialize(connectionInfo, selectedTable))
            {
                return false;
            }
            _tableColumnsWindowViewModel.RequestClose += TableColumnsWindowViewModelRequestClose;
            DataContext = _tableColumnsWindowViewModel;
            NewColumnNameTextBox.Focus();
            return true;
        }

        /// <summary>
        /// Reads the view model's flag, so it is only valid after Initialize has run, since that is
        /// where the view model is created.
        /// </summary>
        public bool TableChanged()
        {
            return _tableColumnsWindowViewModel.TableChanged;
        }

        private void TableColumnsWindowViewModelRequestClose(object sender, EventArgs e)
        {
            // The window's result follows the view model's: true after OK applied the changes,
            // false after Cancel.
            DialogResult = _tableColumnsWindowViewModel.DialogResult;
            Close();
        }

        private void AddColumnButtonClick(object sender, RoutedEventArgs e)
        {
            _tableColumnsWindowViewModel.AddColumnCommandExecute();
            // Focus goes back to the name box so the next column can be typed straight away,
            // whether or not the add was accepted.
            NewColumnNameTextBox.Focus();
        }

        private void DeleteColumnButtonClick(object sender, RoutedEventArgs e)
        {
            _tableColumnsWindowViewModel.DeleteColumnCommandExecute();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            _tableColumnsWindowViewModel.OkCommandExecute();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            _tableColumnsWindowViewModel.CancelCommandExecute();
        }
    }
}
