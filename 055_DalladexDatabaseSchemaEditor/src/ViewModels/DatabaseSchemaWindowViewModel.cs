/*
 * Backs the table list of the database schema dialog. Initialize loads the table names and the
 * starting selection, and the Is...Available methods decide which commands apply. Each command
 * asks the user, runs the schema change through Run, and then mirrors it in DatabaseTablesName and
 * SelectedTableName, so the list matches the database without being reloaded. A false result from
 * a change means a clash with a listed name, which Run reports. TableListChanged tells the caller
 * afterwards whether tables were added, renamed or deleted, and CloseCommandExecute leaves the
 * closing to whoever listens on RequestClose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SyneRa.Exceptions;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.SchemaEditor.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.SchemaEditor.ViewModels
{
    /// <summary>
    /// The tables of a database. Add asks for a name and creates the table with an autonumber key
    /// column ID, then opens its columns; Rename and Delete act on the selected table; Modify opens
    /// the selected table's columns.
    /// </summary>
    public class DatabaseSchemaWindowViewModel
    {
        /// <summary>
        /// The key column a new table is created with.
        /// </summary>
        private const string NewTableKeyColumnName = "ID";

        /// <summary>
        /// Set by Initialize and passed to every schema command and to the columns window, so
        /// Initialize has to run before any command.
        /// </summary>
        private DatabaseConnectionInfo _connectionInfo;

        public event EventHandler RequestClose;

        public ObservableCollection<string> DatabaseTablesName { get; private set; }
        public string SelectedTableName { get; set; }
        public bool? DialogResult { get; private set; }

        /// <summary>
        /// True once a table was added, renamed or deleted.
        /// </summary>
        public bool TableListChanged { get; private set; }

        public bool Initialize(DatabaseConnectionInfo connectionInfo, string selectedTable)
        {
            try
            {
                _connectionInfo = connectionInfo;
                // Only the keys of the schema table map are kept, as the table names.
                DatabaseTablesName = new ObservableCollection<string>(DalladexDatabaseFactory.GetDalladexSchemaTables(connectionInfo).Keys);
                SelectedTableName = selectedTable;
                return true;
            }
            catch (Exception exception)
            {
                // When HandleException returns true the exception goes on to the caller; otherwise
                // it is swallowed and Initialize returns false, and the window should not be
                // shown.
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return false;
        }

        public bool IsAddAvailable()
        {
            return DatabaseSchemaCommands.IsSchemaEditable(_connectionInfo);
        }

        public bool IsRenameAvailable()
        {
            // Rename needs both an editable schema and an engine that supports renaming.
            return IsAddAvailable() && DatabaseSchemaCommands.IsRenameSupported(_connectionInfo);
        }

        public bool IsDeleteAvailable()
        {
            // Deleting has the same condition as adding.
            return IsAddAvailable();
        }

        public void AddNewTableCommandExecute()
        {
            var name = AskForName("Add Table".Translate(), "Enter the name of the new table:".Translate(), string.Empty);
            if (name == null)
            {
                return;
            }
            // AddNewTable selects the new table, so on success the columns window opens for it,
            // and its columns can be defined right after it is created with only ID.
            if (Run(() => AddNewTable(name)))
            {
                ModifyTableCommandExecute();
            }
        }

        public void ModifyTableCommandExecute()
        {
            if (string.IsNullOrEmpty(SelectedTableName))
            {
                return;
            }
            var tableColumnsWindow = new TableColumnsWindow();
            if (tableColumnsWindow.Initialize(_connectionInfo, SelectedTableName))
            {
                tableColumnsWindow.ShowDialog();
            }
        }

        public void RenameTableCommandExecute()
        {
            if (string.IsNullOrEmpty(SelectedTableName))
            {
                return;
            }
            // The current name is offered as the starting text.
            var name = AskForName("Rename Table".Translate(), "Enter the new name of the table <ST>:".Translate(SelectedTableName), SelectedTableName);
            // An unchanged name is skipped, but the comparison is case-sensitive, so Orders to
            // orders still goes on to RenameTable.
            if (name != null && name != SelectedTableName)
            {
                Run(() => RenameTable(name));
            }
        }

        public void DeleteTableCommandExecute()
        {
            if (string.IsNullOrEmpty(SelectedTableName))
            {
                return;
            }
            if (MessageBox.Show("Delete the table <ST> and all its records?".Translate(SelectedTableName), "Delete Table".Translate(),
                                MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // DeleteTable always returns true, so Run only shows a message here when the drop
                // throws.
                Run(DeleteTable);
            }
        }

        public void CloseCommandExecute()
        {
            // Closing always reports true; whether anything changed is read from TableListChanged
            // instead.
            DialogResult = true;
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the table and selects it; false when a table of that name is listed.
        /// </summary>
        public bool AddNewTable(string tableName)
        {
            // The check ignores case: with Orders listed, adding orders is refused before the
            // database is touched.
            if (IsListed(tableName))
            {
                return false;
            }
            var keyColumn = new TableColumnViewModel { ColumnName = NewTableKeyColumnName, FieldType = DbFieldTypes.AutoNumber };
            // The list and selection are updated only after CreateTable returns; if it throws, Run
            // reports it and the list stays as it was.
            DatabaseSchemaCommands.CreateTable(_connectionInfo, tableName, new[] { keyColumn });
            DatabaseTablesName.Add(tableName);
            SelectedTableName = tableName;
            TableListChanged = true;
            return true;
        }

        /// <summary>
        /// Renames the selected table; false when the new name is another table's.
        /// </summary>
        public bool RenameTable(string newTableName)
        {
            // A clash with the selected table itself is let through, so Orders can be renamed to
            // ORDERS; a clash with any other listed name is refused.
            if (IsListed(newTableName) && !string.Equals(newTableName, SelectedTableName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            DatabaseSchemaCommands.RenameTable(_connectionInfo, SelectedTableName, newTableName);
            // The name is replaced in place, so the table keeps its position in the list;
            // SelectedTableName has to be one of the listed names.
            DatabaseTablesName[DatabaseTablesName.IndexOf(SelectedTableName)] = newTableName;
            SelectedTableName = newTableName;
            TableListChanged = true;
            return true;
        }

        /// <summary>
        /// Drops the selected table; nothing stays selected.
        /// </summary>
        public bool DeleteTable()
        {
            DatabaseSchemaCommands.DropTable(_connectionInfo, SelectedTableName);
            DatabaseTablesName.Remove(SelectedTableName);
            // With no selection, Modify, Rename and Delete return early until a table is chosen
            // again.
            SelectedTableName = null;
            TableListChanged = true;
            return true;
        }

        private bool IsListed(string tableName)
        {
            // Case is ignored, so the checks in AddNewTable and RenameTable treat Orders and
            // ORDERS as the same table.
            return DatabaseTablesName.Any(name => string.Equals(name, tableName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The name entered, or null when the dialog was cancelled.
        /// </summary>
        private static string AskForName(string title, string information, string name)
        {
            var renameWindow = new RenameWindow(title, information, name);
            var renameWindowViewModel = (RenameWindowViewModel)renameWindow.DataContext;
            // Any result but true, including closing the window without OK, counts as cancelled.
            return renameWindow.ShowDialog() == true ? renameWindowViewModel.Name : null;
        }

        /// <summary>
        /// Runs a change and tells the user when the database refused it.
        /// </summary>
        private static bool Run(Func<bool> change)
        {
            try
            {
                // A false result is taken as a name clash, because AddNewTable and RenameTable
                // return false only for that.
                if (change())
                {
                    return true;
                }
                MessageBox.Show("A table of that name exists already.".Translate(), "Database Schema".Translate());
            }
            catch (Exception exception)
            {
                // Exceptions that HandleException lets through are rethrown; the rest are shown
                // with their message, and the change counts as failed.
                if (exception.HandleException())
                {
                    throw;
                }
                MessageBox.Show("Unable to change the database: <ST>".Translate(exception.Message), "Database Schema".Translate());
            }
            return false;
        }
    }
}
