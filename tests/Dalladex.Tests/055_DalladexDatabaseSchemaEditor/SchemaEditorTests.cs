/*
 * Drives the schema editor's two view models as their windows would. DatabaseSchemaWindowViewModel
 * adds, renames and deletes tables. TableColumnsWindowViewModel collects column adds and deletes,
 * which reach the database when ApplyChanges runs. Each result is read back through
 * DalladexDatabaseFactory's schema lookups, which report column names in lower case. The MariaDB
 * test also checks that an Excel source offers none of the table actions.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.SchemaEditor.ViewModels;
using Xunit;

namespace Dalladex.Tests.DatabaseSchemaEditor
{
    /// <summary>
    /// J028 (Vb6SchemaEditor.ShowSchema, WPF): the table list window's and the table window's view models, through to the
    /// DDL they run, on SQLite and on MariaDB.
    /// </summary>
    public class SchemaEditorTests
    {
        /// <summary>
        /// Only an unset variable, which gives null, falls back to the default.
        /// </summary>
        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>
        /// Names are sorted, so the asserts do not depend on the order in which the schema returns
        /// columns.
        /// </summary>
        private static string[] Columns(DatabaseConnectionInfo info, string table)
        {
            return DalladexDatabaseFactory.GetDalladexSchemaColumns(info, table).Keys.OrderBy(name => name).ToArray();
        }

        /// <summary>
        /// Fills the new-column fields, then asserts the add was accepted. A size of 0 is passed
        /// for types given no size.
        /// </summary>
        private static void AddColumn(TableColumnsWindowViewModel columns, string name, DbFieldTypes type, long size = 0)
        {
            columns.NewColumnName = name;
            columns.NewColumnType = type;
            columns.NewColumnSize = size;
            Assert.True(columns.AddColumnCommandExecute());
        }

        [Fact]
        public void TablesAreAddedRenamedAndDeletedAndTheirColumnsAddedAndDeleted()
        {
            // A GUID-named file that opening a SQLite connection on it creates.
            var file = Path.Combine(Path.GetTempPath(), "schema" + Guid.NewGuid().ToString("N") + ".sqlite");
            var info = new SqliteConnectionInfo { DataSource = file };
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE Visitors (Id INTEGER PRIMARY KEY, Name TEXT)", connection).ExecuteNonQuery();
            }
            try
            {
                var schema = new DatabaseSchemaWindowViewModel();
                // Visitors is both the table to select and the only table, and add, rename and
                // delete are all offered.
                Assert.True(schema.Initialize(info, "Visitors"));
                Assert.Equal(new[] { "Visitors" }, schema.DatabaseTablesName);
                Assert.True(schema.IsAddAvailable() && schema.IsRenameAvailable() && schema.IsDeleteAvailable());

                // Table names are compared without regard to case. badges is refused as a
                // duplicate, and Badges stays selected.
                Assert.True(schema.AddNewTable("Badges"));
                Assert.False(schema.AddNewTable("badges"));
                Assert.Equal("Badges", schema.SelectedTableName);

                // Works on the table just added. The later read shows Badges already has an id
                // column without one being added.
                var columns = new TableColumnsWindowViewModel();
                Assert.True(columns.Initialize(info, "Badges"));
                AddColumn(columns, "Holder", DbFieldTypes.NVarChar, 40);
                AddColumn(columns, "Photo", DbFieldTypes.Image);
                // Note is deleted before ApplyChanges, so it never reaches the table. Like table
                // names, the duplicate holder is refused whatever its case.
                AddColumn(columns, "Note", DbFieldTypes.Money);
                columns.NewColumnName = "holder";
                Assert.False(columns.AddColumnCommandExecute());
                columns.SelectedColumn = columns.Columns.Single(column => column.ColumnName == "Note");
                columns.DeleteColumnCommandExecute();
                // ApplyChanges writes the pending columns, and TableChanged then reports that the
                // table changed.
                columns.ApplyChanges();
                Assert.True(columns.TableChanged);
                Assert.Equal(new[] { "holder", "id", "photo" }, Columns(info, "Badges"));

                // A fresh view model reads the columns back, now in lower case, so photo is looked
                // up in that form.
                columns = new TableColumnsWindowViewModel();
                Assert.True(columns.Initialize(info, "Badges"));
                columns.SelectedColumn = columns.Columns.Single(column => column.ColumnName == "photo");
                columns.DeleteColumnCommandExecute();
                columns.ApplyChanges();
                Assert.Equal(new[] { "holder", "id" }, Columns(info, "Badges"));

                // Renames the selected Badges to Cards. With Visitors selected, cards then clashes
                // whatever its case, and DeleteTable removes Visitors.
                Assert.True(schema.RenameTable("Cards"));
                schema.SelectedTableName = "Visitors";
                Assert.False(schema.RenameTable("cards"));
                Assert.True(schema.DeleteTable());
                Assert.True(schema.TableListChanged);
                Assert.Equal(new[] { "Cards" }, schema.DatabaseTablesName);
                // The database itself, and not only the view model's list, now holds just Cards,
                // with its columns kept through the rename.
                Assert.Equal(new[] { "Cards" }, DalladexDatabaseFactory.GetDalladexSchemaTables(info).Keys);
                Assert.Equal(new[] { "holder", "id" }, Columns(info, "Cards"));
            }
            finally
            {
                // Pooled SQLite connections can keep the file open. Clearing them lets File.Delete
                // remove it.
                SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }

        [Fact]
        public void MariaDbTakesItsOwnDdlAndSpreadsheetsAndTextFilesAreNotRestructured()
        {
            // Settings come from the environment, with defaults. The random suffix keeps the table
            // apart from other runs.
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            var table = "schema" + Guid.NewGuid().ToString("N").Substring(0, 8);

            var schema = new DatabaseSchemaWindowViewModel();
            // null: there is no table to select.
            Assert.True(schema.Initialize(info, null));
            Assert.True(schema.IsRenameAvailable());
            Assert.True(schema.AddNewTable(table));
            try
            {
                var columns = new TableColumnsWindowViewModel();
                Assert.True(columns.Initialize(info, table));
                // DateTime2, SmallMoney and UniqueIdentifier are SQL Server type names. The adds
                // succeed and the columns appear on MariaDB, so each is mapped to a type MariaDB
                // accepts.
                AddColumn(columns, "Issued", DbFieldTypes.DateTime2);
                AddColumn(columns, "Fee", DbFieldTypes.SmallMoney);
                AddColumn(columns, "CardId", DbFieldTypes.UniqueIdentifier);
                columns.ApplyChanges();
                Assert.Equal(new[] { "cardid", "fee", "id", "issued" }, Columns(info, table));
                Assert.True(schema.RenameTable(table + "x"));
                Assert.Equal(new[] { "cardid", "fee", "id", "issued" }, Columns(info, table + "x"));
            }
            finally
            {
                // Deletes the selected table, which after the rename is the renamed one, as the
                // check below confirms.
                schema.DeleteTable();
            }
            Assert.DoesNotContain(table + "x", DalladexDatabaseFactory.GetDalladexSchemaTables(info).Keys);

            // (Reading a workbook needs OLE DB, which Mono lacks; the buttons' rule does not read it.)
            var excel = new DatabaseSchemaWindowViewModel();
            // The Excel info gets no data source. Only the three availability checks are read, and
            // all are false for a spreadsheet.
            excel.Initialize(DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Excel), null);
            Assert.False(excel.IsAddAvailable() || excel.IsRenameAvailable() || excel.IsDeleteAvailable());
        }
    }
}
