/*
 * View model for the database schema dialog: it loads the table names once at construction and
 * exposes them, with the selected table, for binding. Its commands open child dialogs owned by the
 * schema dialog. Adding a table chains two modal dialogs, and the column dialog opens only after
 * the field dialog closes with its OK flag set. Modifying passes the selected table to the column
 * setup dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class DatabaseSchemaViewModel : ViewModelBase
    {


        #region Private Properties

        private List<string> _databaseTables;

        private string _table;

        #endregion

        #region Dialogs

        private AddFieldDialog _addFieldDialog;

        private readonly DatabaseShemaDialog _databaseShemaDialog;

        private AddColumnDialog _addColumnDialog;

        private ColumnSetupDialog _columnSetupDialog;

        #endregion


        #region Public Properties

        /// <summary>
        /// Selected table name; it is passed as is to the column setup dialog, even if no table has
        /// been selected.
        /// </summary>
        public string Table
        {
            get => _table;
            set
            {
                // Strings compare by value, so setting the same name again raises no change
                // notification.
                if (_table == value)
                {
                    return;
                }

                _table = value;
                OnPropertyChanged(() => Table);
            }
        }

        public List<string> DatabaseTables
        {
            get => _databaseTables;
            set
            {
                // Lists compare by reference here, so assigning a new list with equal contents
                // still notifies, while changing the existing list in place does not.
                if (_databaseTables == value)
                {
                    return;
                }
                _databaseTables = value;
                OnPropertyChanged(() => DatabaseTables);
            }
        }

        #endregion

        #region ICommands

        public ICommand AddCommand { get; set; }

        public ICommand ModifyCommand { get; set; }

        public ICommand DeleteCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand RenameCommand { get; set; }

        #endregion

        #region Constructors

        public DatabaseSchemaViewModel(DatabaseShemaDialog databaseShemaDialog)
        {
            // Table names are read here only once, before any command can run.
            DatabaseTables = DataAdapter.GetTablesNames();
            _databaseShemaDialog = databaseShemaDialog;



            AddCommand = new RelayCommand(AddCommandExecute);
            ModifyCommand = new RelayCommand(ModifyCommandExecute);
            DeleteCommand = new RelayCommand(DeleteCommandexecute);
            CloseCommand = new RelayCommand(CloseCommandExecute);
            RenameCommand = new RelayCommand(RenameCommandExecute);
        }

        #endregion

        #region Events

        /// <summary>
        /// Reads the field, not the sender, so it relies on the field still holding the dialog that
        /// just closed.
        /// </summary>
        private void _addFieldDialog_Closed(object sender, System.EventArgs e)
        {
            // Any result other than OK ends the add flow without opening the column dialog.
            if (_addFieldDialog.IsOkButtonPressed == true)
            {
                _addColumnDialog = new AddColumnDialog(false)
                {
                    ShowInTaskbar = false,
                    Owner = _databaseShemaDialog
                };
                _addColumnDialog.ShowDialog();
            }
        }
        #endregion

        #region Commands execute
        private void AddCommandExecute(object obj)
        {


            _addFieldDialog = new AddFieldDialog()
            {
                ShowInTaskbar = false,
                Owner = _databaseShemaDialog
            };

            _addFieldDialog.SetTitle("Add Table");
            // The handler is attached before the modal ShowDialog call, because Closed fires while
            // that call is still blocking.
            _addFieldDialog.Closed += _addFieldDialog_Closed;

            _addFieldDialog.ShowDialog();

        }

        private void ModifyCommandExecute(object obj)
        {
            _columnSetupDialog = new ColumnSetupDialog(Table)
            {
                ShowInTaskbar = false,
                Owner = _databaseShemaDialog
            };
            _columnSetupDialog.ShowDialog();
        }


        private void DeleteCommandexecute(object obj)
        {

        }

        private void CloseCommandExecute(object obj)
        {

        }

        private void RenameCommandExecute(object obj)
        {

        }






        #endregion

    }
}
