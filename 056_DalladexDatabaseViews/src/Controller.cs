/*
 * Shows a modal database settings dialog and answers its requests for table lists, column details
 * and connection edits through event handlers attached just before the dialog opens. For table and
 * column requests, a connection flagged IsVeldaVio is swapped for the linked group-tables
 * connection from application services before the schema is read. The caller's settings are
 * replaced only when the dialog returns OK.
 */
namespace Dalladex.Database.Views
{
    using System;
    using System.Windows.Forms;
    using ConnectionInfo;

    public static class Controller
    {
        private const string TableTypeView = "view";

        private const string TableTypeTable = "table";

        private const string TableTypeBaseTable = "base table";

        /// <summary>
        /// Sorts schema entries by TableType, compared ignoring case: "view" goes to Views, "table"
        /// or "base table" goes to Tables, and any other type is left out of both lists. For
        /// example, an entry typed "BASE TABLE" lands in Tables.
        /// </summary>
        private static void DatabaseSettingsGetTables(TablesEventArgs eventArgs)
        {
            var connectionInfo = eventArgs.DatabaseConnectionInfo;
            if (connectionInfo.IsVeldaVio)
            {
                connectionInfo = Desktop.Common.Services.ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            }
            var tables = DalladexDatabaseFactory.GetDalladexSchemaTables(connectionInfo);
            foreach (var key in tables.Keys)
            {
                if (string.Equals(tables[key].TableType, TableTypeView, StringComparison.OrdinalIgnoreCase))
                {
                    eventArgs.Views.Add(key);
                    continue;
                }
                if (string.Equals(tables[key].TableType, TableTypeTable, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(tables[key].TableType, TableTypeBaseTable, StringComparison.OrdinalIgnoreCase))
                {
                    eventArgs.Tables.Add(key);
                }
            }
        }

        /// <summary>
        /// Sets both the column names and the primary key column for the table named in the
        /// settings, with the same connection swap as the table lookup.
        /// </summary>
        private static void DatabaseSettingsGetColumns(ColumnsEventArgs eventArgs)
        {
            var connectionInfo = eventArgs.DalladexDatabaseSettings.DatabaseConnectionInfo;
            var tableName = eventArgs.DalladexDatabaseSettings.TableInfo.TableName;
            if (connectionInfo.IsVeldaVio)
            {
                connectionInfo = Desktop.Common.Services.ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            }
            eventArgs.Columns = DalladexDatabaseFactory.GetSchemaColumnNames(connectionInfo, tableName);
            eventArgs.PrimaryKey = DalladexDatabaseFactory.GetPrimaryKeyColumn(connectionInfo, tableName);
        }

        private static void DatabaseSettingsShowConnectionSettingsForm(ShowConnectionSettingsFormEventArgs eventArgs)
        {
            // The deep clone gives the connection form its own copy, so the comparison below is
            // made against the values from before the edit.
            var existingConnectionInfo = eventArgs.DatabaseConnectionInfo.DeepClone();
            var frmConnectionSettings = new FormConnectionSettings();
            frmConnectionSettings.InitializeDialog(existingConnectionInfo);
            if (frmConnectionSettings.ShowDialog() == DialogResult.OK)
            {
                eventArgs.DatabaseConnectionInfo = frmConnectionSettings.GetDatabaseConnectionInfo();
                // When both the old and the new connection are IsVeldaVio, no change is reported
                // even if other values differ.
                if (existingConnectionInfo.IsVeldaVio && eventArgs.DatabaseConnectionInfo.IsVeldaVio)
                {
                    // setting the Dalladex server to Dalladex server
                    eventArgs.SettingsChanged = false;
                }
                else
                {
                    eventArgs.SettingsChanged = !eventArgs.DatabaseConnectionInfo.Equals(existingConnectionInfo);
                }
            }
            else
            {
                // A cancelled or closed connection form reports no change.
                eventArgs.SettingsChanged = false;
            }
        }

        /// <summary>
        /// Returns true and replaces connectionSettings with the dialog's result only on OK; on any
        /// other result the ref argument keeps the value passed in.
        /// </summary>
        public static bool ShowDatabaseSettingsForm(
            ref DalladexDatabaseSettings connectionSettings,
            SampleDatabaseTableIncludeFlags sampleDatabaseIncludeFlag)
        {
            var frmDbSettings = new DatabaseSettings();
            // The handlers are attached before Init and ShowDialog so the dialog can raise them
            // while it is open.
            frmDbSettings.GetTables += DatabaseSettingsGetTables;
            frmDbSettings.GetColumns += DatabaseSettingsGetColumns;
            frmDbSettings.ShowConnectionSettingsForm += DatabaseSettingsShowConnectionSettingsForm;
            // Initialize the dialog.
            frmDbSettings.Init(connectionSettings, sampleDatabaseIncludeFlag);
            var result = frmDbSettings.ShowDialog();
            if (result == DialogResult.OK)
            {
                connectionSettings = frmDbSettings.GetConnectionSettings();
                return true;
            }
            return false;
        }
    }
}
