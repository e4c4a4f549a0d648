/*
 * Drives the record data source dialogs end to end. Before each modal call, the tests queue
 * WinForms timers that find the shown dialog, fill its controls by name, press its buttons and
 * close message boxes while noting their titles. Every modal call runs a message loop, so these
 * timers tick inside it. Nested WhenShown calls handle dialogs opened from within a dialog. The
 * constructor points the visitor server singleton at MariaDB and starts a one-minute watchdog.
 * Dispose restores the server and removes the SQLite file. Results are checked after the modal
 * call returns, using lists and flags the callbacks filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Views;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio;
using Xunit;

namespace Dalladex.Tests.DatabaseViews
{
    /// <summary>056's job (J029): the record data source dialogs under Mono, driven through their own controls.</summary>
    public class DatabaseViewsJobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own file and table name.
        /// </summary>
        private readonly string _sqliteFile = Path.Combine(Path.GetTempPath(), "dalladex-056-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly string _table = "Members" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Read during field initialization, before the constructor body replaces it, so Dispose
        /// can put it back.
        /// </summary>
        private readonly DatabaseConnectionInfo _previousServer = VeldaVioDataManager.Instance().ConnectionInfo;
        // A dialog left open by a failed step is closed after a minute, so the test fails instead of waiting.
        private readonly Timer _watchdog = new Timer { Interval = 60000 };

        public DatabaseViewsJobTests()
        {
            // The visitor server on MariaDB, as the program loads it at its start; "Dalladex Server" means its group tables.
            VeldaVioDataManager.Instance().ConnectionInfo = MariaDb(Setting("DALLADEX_MYSQL_PASSWORD", "dalladex"));
            // ToList copies OpenForms first, because closing a form changes that collection during
            // the loop.
            _watchdog.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
            _watchdog.Start();
        }

        public void Dispose()
        {
            // Disposing stops the watchdog, so it cannot close forms during a later test.
            _watchdog.Dispose();
            VeldaVioDataManager.Instance().ConnectionInfo = _previousServer;
            // File.Delete does nothing when the file was never created, as in tests that don't use
            // SQLite.
            File.Delete(_sqliteFile);
        }

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        private static DatabaseConnectionInfo Sqlite(string file)
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
            info.DataSource = file;
            return info;
        }

        /// <summary>
        /// The password is a parameter so a test can build an info whose saved password is wrong.
        /// </summary>
        private static DatabaseConnectionInfo MariaDb(string password)
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = password;
            return info;
        }

        /// <summary>
        /// Opens, uses and disposes a fresh connection for each statement.
        /// </summary>
        private static void Execute(DatabaseConnectionInfo info, string sql)
        {
            using (var connection = info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private void CreateTable(DatabaseConnectionInfo info)
        {
            // The per-instance random name keeps tests that share the MariaDB database from
            // colliding.
            Execute(info, "CREATE TABLE " + _table + " (MemberNo INTEGER PRIMARY KEY, FirstName VARCHAR(50))");
        }

        /// <summary>Runs the action on the open form of type T once the modal call that follows has shown it.</summary>
        private static void WhenShown<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            // Ticks every 100 ms on the UI thread, inside whichever message loop is running.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null) return;
                // Disposed before action runs. action may open nested modal loops, and a later
                // tick must not enter it again.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Closes the next message box and notes its title.</summary>
        private static void CloseNextMessage(List<string> titles)
        {
            // Any visible form other than the two settings dialogs counts as the message box. Its
            // title is noted before it closes.
            WhenShown<Form>(box =>
            {
                titles.Add(box.Text);
                box.Close();
            }, f => !(f is DatabaseSettings) && !(f is FormConnectionSettings));
        }

        private static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Press(Form form, string button, List<string> titles = null)
        {
            // The watcher is armed before the click. The click may open a modal message box that
            // blocks until the watcher closes it.
            if (titles != null) CloseNextMessage(titles);
            Get<Button>(form, button).PerformClick();
        }

        private static void Choose(ComboBox comboBox, string item)
        {
            // FindStringExact returns -1 when the item is absent, which clears the selection
            // instead of throwing.
            comboBox.SelectedIndex = comboBox.FindStringExact(item);
        }

        [Fact]
        public void TheUserReconfiguresAMariaDbSourceWithTheRightPasswordThenPicksTheTableAndItsKeyIsFound()
        {
            var password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            CreateTable(MariaDb(password));
            try
            {
                // The outdated password makes the dialog fail to read the tables on opening. The
                // first CloseNextMessage closes the message that follows.
                var settings = new DalladexDatabaseSettings { DatabaseConnectionInfo = MariaDb("outdated") };
                var titles = new List<string>();
                List<string> databases = null, tables = null;
                var keyEnabled = true;
                // The saved password no longer opens the database: the tables can't be read.
                CloseNextMessage(titles);
                // The FormConnectionSettings watcher is armed before Configure is pressed, because
                // that press opens the form modally and returns only when it closes.
                WhenShown<DatabaseSettings>(dialog =>
                {
                    WhenShown<FormConnectionSettings>(form =>
                    {
                        Get<TextBox>(form, "textBoxPassword").Text = password;
                        var database = Get<ComboBox>(form, "comboBoxDatabase");
                        database.DroppedDown = true;
                        database.DroppedDown = false;
                        // Picking the server from its list again empties the database list: opening it looks them up anew.
                        var server = Get<ComboBox>(form, "comboBoxServer");
                        // The current text is added as a second item, so setting index 1 really
                        // changes the selection and raises SelectedIndexChanged.
                        server.Items.Add(server.Text);
                        server.SelectedIndex = 1;
                        database.DroppedDown = true;
                        databases = database.Items.Cast<object>().Select(database.GetItemText).ToList();
                        database.DroppedDown = false;
                        Choose(database, Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test"));
                        // The Success box is noted and closed. OK then closes the form and returns
                        // control to the Configure press.
                        Press(form, "buttonTestConnection", titles);
                        Press(form, "buttonOk");
                    });
                    Press(dialog, "buttonConfigure");
                    // Once Configure returns, the table list has been filled from the reconfigured
                    // connection.
                    var table = Get<ComboBox>(dialog, "comboBoxTable");
                    tables = table.Items.Cast<object>().Select(table.GetItemText).ToList();
                    Choose(table, _table);
                    keyEnabled = Get<ComboBox>(dialog, "comboBoxPrimaryKey").Enabled;
                    Press(dialog, "buttonOk");
                });

                // settings is passed by ref and comes back with the new password and table. The
                // call returns true here after the dialog's OK.
                Assert.True(Controller.ShowDatabaseSettingsForm(ref settings, SampleDatabaseTableIncludeFlags.All));
                // The failure comes from the outdated password before configuring, and the success
                // from the test after it.
                Assert.Equal(new[] { "Unable to Connect To Database", "Success" }, titles);
                Assert.Contains(Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test"), databases);
                Assert.Contains(_table, tables, StringComparer.OrdinalIgnoreCase);
                // The key the table declares is chosen and locked.
                Assert.False(keyEnabled);
                Assert.Equal(password, settings.DatabaseConnectionInfo.Password);
                Assert.Equal(_table, settings.TableInfo.TableName, StringComparer.OrdinalIgnoreCase);
                Assert.Equal("MemberNo", settings.TableInfo.PrimaryKey, StringComparer.OrdinalIgnoreCase);
            }
            finally
            {
                Execute(MariaDb(password), "DROP TABLE " + _table);
            }
        }

        [Fact]
        public void TheConnectionFormBuildsEachEnginesConnectionStringFromWhatTheUserEnters()
        {
            // A real SQLite table, so the file later typed into the form can be opened.
            CreateTable(Sqlite(_sqliteFile));
            var titles = new List<string>();
            var connectionStrings = new List<string>();
            var dsn = "Visitors" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The user's ODBC data sources, where the form reads them (Mono keeps the registry in files).
            var dataSources = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            // The value name is the DSN; the form's list of data sources is read from these names.
            // It is deleted in finally.
            dataSources.SetValue(dsn, "MariaDB Unicode");
            try
            {
                var form = new FormConnectionSettings();
                // An empty SQLite file location makes the first OK fail.
                form.InitializeDialog(Sqlite(string.Empty));
                WhenShown<FormConnectionSettings>(shown =>
                {
                    // No file given: OK is refused and the dialog stays.
                    Press(shown, "buttonOk", titles);
                    Get<TextBox>(shown, "textBoxFileLocation").Text = _sqliteFile;
                    Press(shown, "buttonTestConnection", titles);
                    // The string is read after each engine, so one dialog session yields all three
                    // strings, compared in order below.
                    connectionStrings.Add(shown.GetDatabaseConnectionInfo().GetConnectionString());
                    // ODBC doesn't reach a server here: the test fails, but the string is built from the fields.
                    Choose(Get<ComboBox>(shown, "comboBoxDatabaseType"), "ODBC DSN File (*.dsn)");
                    Get<TextBox>(shown, "textBoxFileLocation").Text = "/srv/visitors.dsn";
                    Get<TextBox>(shown, "textBoxUserId").Text = "clerk";
                    Get<TextBox>(shown, "textBoxPassword").Text = "s3cret";
                    Press(shown, "buttonTestConnection", titles);
                    connectionStrings.Add(shown.GetDatabaseConnectionInfo().GetConnectionString());
                    Choose(Get<ComboBox>(shown, "comboBoxDatabaseType"), "ODBC Data Source Name");
                    Choose(Get<ComboBox>(shown, "comboBoxDsnName"), dsn);
                    Press(shown, "buttonTestConnection", titles);
                    connectionStrings.Add(shown.GetDatabaseConnectionInfo().GetConnectionString());
                    Press(shown, "buttonCancel");
                });

                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                // Four titles: the refused OK, the SQLite success, and one failure for each ODBC
                // test. The final Cancel adds none.
                Assert.Equal(new[] { "Unable to Connect To Database", "Success", "Connection Test Failed", "Connection Test Failed" }, titles);
                // The file DSN string puts user and password before FILEDSN, and the named DSN
                // string holds only the name.
                Assert.Equal(new[] { "Data Source=" + _sqliteFile, "UID=clerk;PWD=s3cret;FILEDSN=/srv/visitors.dsn", "Dsn=" + dsn }, connectionStrings);
            }
            finally
            {
                dataSources.DeleteValue(dsn);
            }
        }

        [Fact]
        public void ADataSourceMadeInTheOdbcAdministratorIsListedOnceTheAdministratorCloses()
        {
            var dsn = "Visitors" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A stand-in administrator on the PATH that stays open for two seconds.
            var folder = Path.Combine(Path.GetTempPath(), "dalladex-056-odbc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "odbcad32.exe"), "#!/bin/sh\nsleep 2\n");
            // Made executable so it can be started as a process.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "odbcad32.exe")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            // Prepended, so this folder is searched first. The original PATH is put back in
            // finally.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            var dataSources = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            List<string> dsns = null;
            try
            {
                var form = new FormConnectionSettings();
                form.InitializeDialog(Sqlite(string.Empty));
                WhenShown<FormConnectionSettings>(shown =>
                {
                    Choose(Get<ComboBox>(shown, "comboBoxDatabaseType"), "ODBC Data Source Name");
                    // The user makes the data source while the administrator is open.
                    new System.Threading.Thread(() =>
                    {
                        System.Threading.Thread.Sleep(500);
                        dataSources.SetValue(dsn, "MariaDB Unicode");
                    }).Start();
                    // The list is read right after the press returns, once the administrator has
                    // exited.
                    Press(shown, "buttonOdbcAdmin");
                    var dsnName = Get<ComboBox>(shown, "comboBoxDsnName");
                    dsns = dsnName.Items.Cast<object>().Select(dsnName.GetItemText).ToList();
                    Press(shown, "buttonCancel");
                });

                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.Contains(dsn, dsns);
            }
            finally
            {
                // false: no exception if the value was never written.
                dataSources.DeleteValue(dsn, false);
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndTheSettingsDialogWantsATableOrIsCancelled()
        {
            var titles = new List<string>();
            var form = new FormConnectionSettings();
            // With the wrong password, both Test Connection and OK fail.
            form.InitializeDialog(MariaDb("wrong"));
            var stayedOpen = false;
            WhenShown<FormConnectionSettings>(shown =>
            {
                Press(shown, "buttonTestConnection", titles);
                Press(shown, "buttonOk", titles);
                // Read before Cancel, which closes the form.
                stayedOpen = shown.Visible;
                Press(shown, "buttonCancel");
            });
            Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            Assert.True(stayedOpen);

            // New settings point at the Dalladex Server, whose tables are its group tables.
            var groupTables = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            CreateTable(groupTables);
            // Empty settings: the asserts below show the dialog opening on the Dalladex Server,
            // whose tables include the one just created.
            var settings = new DalladexDatabaseSettings();
            string description = null;
            List<string> tables = null;
            WhenShown<DatabaseSettings>(dialog =>
            {
                description = Get<TextBox>(dialog, "textBoxDatabaseDescription").Text;
                var table = Get<ComboBox>(dialog, "comboBoxTable");
                tables = table.Items.Cast<object>().Select(table.GetItemText).ToList();
                // OK with no table chosen shows Invalid Settings and keeps the dialog open. The
                // table chosen afterwards is then dropped by Cancel.
                Press(dialog, "buttonOk", titles);
                stayedOpen &= dialog.Visible;
                Choose(table, _table);
                Press(dialog, "buttonCancel");
            });
            try
            {
                // Cancel makes it return false and leaves the settings' table name empty.
                Assert.False(Controller.ShowDatabaseSettingsForm(ref settings, SampleDatabaseTableIncludeFlags.All));
            }
            finally
            {
                // Dropped in finally, before the remaining asserts, so a failing assert cannot
                // leave the table behind.
                Execute(groupTables, "DROP TABLE " + _table);
            }
            Assert.True(stayedOpen);
            // In order: the failed test of the wrong password, OK's refusal of it, and the
            // settings dialog's OK without a table.
            Assert.Equal(new[] { "Connection Test Failed", "Unable to Connect To Database", "Invalid Settings" }, titles);
            Assert.Equal("Dalladex Server", description);
            Assert.Contains(_table, tables, StringComparer.OrdinalIgnoreCase);
            Assert.True(string.IsNullOrEmpty(settings.TableInfo.TableName));
        }
    }
}
