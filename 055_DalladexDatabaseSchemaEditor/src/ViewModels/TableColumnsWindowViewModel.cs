/*
 * Keeps an editable list of a table's columns and turns its edits into schema changes only when OK
 * is pressed. Initialize reads the existing columns. Added columns go into Columns marked IsNew,
 * and deleted existing columns are recorded in _deletedColumns, so the database is untouched until
 * ApplyChanges drops the recorded columns and then adds the new ones. OkCommandExecute raises
 * RequestClose only when ApplyChanges completes; on an error the window stays open, and whatever
 * was not applied is still pending. TableChanged tells the caller whether any change reached the
 * table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SyneRa.Exceptions;
using Dalladex.Database.ConnectionInfo;
using Dalladex.UiLocalization;

namespace Dalladex.Database.SchemaEditor.ViewModels
{
    /// <summary>
    /// The columns of one table. Columns are added and deleted in the list; OK applies the changes
    /// to the table (ALTER TABLE ... DROP COLUMN, then ADD COLUMN), Cancel drops them.
    /// </summary>
    public class TableColumnsWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// NewColumnSize starts at this size when the window opens, together with the NVarChar
        /// default type.
        /// </summary>
        private const long DefaultFieldSize = 50;

        private DatabaseConnectionInfo _connectionInfo;
        /// <summary>
        /// Names of existing columns that were deleted in the list and not yet dropped; new columns
        /// never go here, because they are not in the table.
        /// </summary>
        private readonly List<string> _deletedColumns = new List<string>();
        private string _newColumnName = string.Empty;

        public event EventHandler RequestClose;
        public event PropertyChangedEventHandler PropertyChanged;

        public string TableName { get; private set; }
        public ObservableCollection<TableColumnViewModel> Columns { get; private set; }
        public TableColumnViewModel SelectedColumn { get; set; }

        public string NewColumnName
        {
            get { return _newColumnName; }
            set
            {
                _newColumnName = value;
                // Raised so that a bound text box clears when AddColumnCommandExecute resets the
                // name.
                OnPropertyChanged("NewColumnName");
            }
        }

        public DbFieldTypes NewColumnType { get; set; }
        public long NewColumnSize { get; set; }

        public IEnumerable<DbFieldTypes> FieldTypes
        {
            // Every enum value except Unknown is offered as a type for new columns.
            get { return Enum.GetValues(typeof(DbFieldTypes)).Cast<DbFieldTypes>().Where(fieldType => fieldType != DbFieldTypes.Unknown); }
        }

        public bool? DialogResult { get; private set; }

        /// <summary>
        /// True once a change was applied to the table.
        /// </summary>
        public bool TableChanged { get; private set; }

        public bool Initialize(DatabaseConnectionInfo connectionInfo, string tableName)
        {
            try
            {
                _connectionInfo = connectionInfo;
                TableName = tableName;
                NewColumnType = DbFieldTypes.NVarChar;
                NewColumnSize = DefaultFieldSize;
                // Existing columns keep the engine's type name and have IsNew false, so
                // ApplyChanges never adds them again.
                Columns = new ObservableCollection<TableColumnViewModel>(
                    DalladexDatabaseFactory.GetDalladexSchemaColumns(connectionInfo, tableName).Values.Select(column => new TableColumnViewModel
                    {
                        ColumnName = column.ColumnName,
                        TypeName = column.ProviderDataType,
                        FieldSize = column.FieldSize
                    }));
                return true;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the column described by NewColumnName, NewColumnType and NewColumnSize to the list;
        /// false when the name is empty or the table already has it.
        /// </summary>
        public bool AddColumnCommandExecute()
        {
            var name = (NewColumnName ?? string.Empty).Trim();
            // The check covers only the columns listed now and ignores case, so a column deleted
            // in the list can be added again; since drops run before adds, deleting Notes and then
            // adding Notes replaces the column.
            if (name.Length == 0 || Columns.Any(column => string.Equals(column.ColumnName, name, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }
            // Type and size are left as they were, so several columns of one type can be added in
            // a row.
            Columns.Add(new TableColumnViewModel { ColumnName = name, FieldType = NewColumnType, TypeName = NewColumnType.ToString(), FieldSize = NewColumnSize, IsNew = true });
            NewColumnName = string.Empty;
            return true;
        }

        public void DeleteColumnCommandExecute()
        {
            if (SelectedColumn == null)
            {
                return;
            }
            // A new column has nothing to drop; removing it from Columns is enough to keep
            // ApplyChanges from adding it.
            if (!SelectedColumn.IsNew)
            {
                _deletedColumns.Add(SelectedColumn.ColumnName);
            }
            Columns.Remove(SelectedColumn);
            SelectedColumn = null;
        }

        public void OkCommandExecute()
        {
            try
            {
                ApplyChanges();
                DialogResult = true;
                OnRequestClose();
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
                // The window stays open, so the user can correct the list and press OK again.
                System.Windows.MessageBox.Show("Unable to change the table: <ST>".Translate(exception.Message), TableName);
            }
        }

        public void CancelCommandExecute()
        {
            // Pending edits are discarded, but changes applied by an earlier OK that failed
            // part-way remain in the table.
            DialogResult = false;
            OnRequestClose();
        }

        /// <summary>
        /// Drops the deleted columns and adds the new ones; each change applied is kept, so a
        /// failure leaves those that ran before it done.
        /// </summary>
        public void ApplyChanges()
        {
            // The copy lets names be removed from _deletedColumns during the loop; each name is
            // removed only after its drop succeeds, so a retry after a failure skips the columns
            // already dropped.
            foreach (var columnName in _deletedColumns.ToList())
            {
                DatabaseSchemaCommands.DropColumn(_connectionInfo, TableName, columnName);
                _deletedColumns.Remove(columnName);
                TableChanged = true;
            }
            foreach (var column in Columns.Where(column => column.IsNew))
            {
                DatabaseSchemaCommands.AddColumn(_connectionInfo, TableName, column);
                // Clearing IsNew after each add keeps a later retry from adding the same column
                // twice.
                column.IsNew = false;
                TableChanged = true;
            }
        }

        private void OnRequestClose()
        {
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
