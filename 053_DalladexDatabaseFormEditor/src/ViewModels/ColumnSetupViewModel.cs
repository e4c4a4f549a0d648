/*
 * View model for a column setup dialog. It holds the dialog window it was created for, titles
 * itself from that dialog's table name, and exposes an empty DataView for the column list. Add
 * opens a modal add-column dialog owned by the setup dialog, and Close closes the setup dialog.
 */
using System.Data;
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    internal class ColumnSetupViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// The window this view model drives. It owns the child dialogs and is closed by
        /// CloseCommand.
        /// </summary>
        private readonly ColumnSetupDialog _columnSetupDialog;
        /// <summary>
        /// Replaced with a new dialog on each Add.
        /// </summary>
        private AddColumnDialog _addColumnDialog;
        private DataView _columnsView;
        private string _title;
        private bool _isRenameButtonEnabled;

        #endregion

        #region Public Properties

        public bool IsRenameButtonEnabled
        {
            get { return _isRenameButtonEnabled; }
            set
            {
                if (_isRenameButtonEnabled == value) return;
                _isRenameButtonEnabled = value;
                OnPropertyChanged(() => IsRenameButtonEnabled);
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value) return;
                _title = value;
                OnPropertyChanged(() => Title);
            }
        }

        public DataView ColumnsView
        {
            get { return _columnsView; }
            set
            {
                if (_columnsView == value) return;
                _columnsView = value;
                OnPropertyChanged(() => ColumnsView);
            }
        }

        #endregion

        #region Commands

        public ICommand AddCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand DeleteCommand { get; set; }

        public ICommand RenameCommand { get; set; }

        #endregion

        #region Constructors

        public ColumnSetupViewModel(ColumnSetupDialog columnSetupDialog)
        {
            _columnSetupDialog = columnSetupDialog;
            ColumnsView = new DataView();
            // For example, a table name of Orders gives "Column Setup [Orders]".
            Title = "Column Setup [" + columnSetupDialog.TableName + "]";
            AddCommand = new RelayCommand(AddCommandExecute);
            DeleteCommand = new RelayCommand(DeleteCommandExecute);
            CloseCommand = new RelayCommand(CloseCommandExecute);
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// ShowDialog blocks until the add dialog closes. Setting Owner keeps it above the setup
        /// dialog, and ShowInTaskbar false keeps it off the taskbar.
        /// </summary>
        private void AddCommandExecute(object obj)
        {
            _addColumnDialog = new AddColumnDialog(false) {ShowInTaskbar = false, Owner = _columnSetupDialog};
            _addColumnDialog.ShowDialog();
        }

        private void CloseCommandExecute(object obj)
        {
            _columnSetupDialog.Close();
        }

        private void DeleteCommandExecute(object obj)
        {
        }

        #endregion
    }
}
