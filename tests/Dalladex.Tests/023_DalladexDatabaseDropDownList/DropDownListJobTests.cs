/*
 * Drives the drop-down list dialogs through WinForms and checks what they store. A dialog test
 * first queues WhenShown callbacks that poll for each modal form and click through it, then makes
 * the blocking ShowConfigurationDialog call. A child dialog's callback is queued inside its
 * parent's callback, before the click that opens the child. Each instance has its own SQLite file
 * and table name, and the remaining tests work only on the lists' XML form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.DropDownList;
using Dalladex.Database.DropDownList.Views;
using Dalladex.Desktop.Common.Views.Database;
using Dalladex.Desktop.Common.Views.Templates;
using Xunit;

namespace Dalladex.Tests.DropDownList
{
    /// <summary>023's jobs: the drop-down list editor under Mono on MariaDB and SQLite, and the lists as VB6 reads them.</summary>
    public class DropDownListJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own file. File.Delete
        /// in Dispose does not throw when the MySQL case never created the file.
        /// </summary>
        private readonly string _sqliteFile = Path.Combine(Path.GetTempPath(), "dalladex-023-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Eight hex digits of a GUID give names such as Visitors3f9a0c1b, so tables from separate
        /// runs on the same server database do not meet.
        /// </summary>
        private readonly string _table = "Visitors" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            File.Delete(_sqliteFile);
        }

        private static string Setting(string name, string defaultValue)
        {
            // An unset variable falls back to the default, while a variable set to an empty string
            // is used as it is.
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>The connection string as the VB6 client holds it: for MariaDB an ODBC driver string.</summary>
        private string Vb6ConnectionString(DatabaseType type)
        {
            if (type == DatabaseType.Sqlite)
                return "Data Source=" + _sqliteFile;
            return "Driver={MySQL ODBC 8.0 Unicode Driver};Server=" + Setting("DALLADEX_MYSQL_HOST", "127.0.0.1") + ";Database=" + Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test") +
                   ";UID=" + Setting("DALLADEX_MYSQL_USER", "dalladex") + ";PWD=" + Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
        }

        private void Execute(DatabaseType type, string sql)
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(type);
            // The VB6-style string is converted here, so the same string can be handed unchanged
            // to ShowConfigurationDialog.
            info.CustomConnectionString = DatabaseUtilities.AdjustConnectionStringFromVb6(type, Vb6ConnectionString(type));
            using (var connection = info.CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Runs the action on the open form of type T once the modal call that follows has shown it.</summary>
        private static void WhenShown<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            // This is the WinForms timer, whose Tick runs on the UI thread through the message
            // loop. The modal dialog's own loop keeps it ticking every 100 ms while ShowDialog
            // blocks.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null) return;
                // The timer is disposed before the action runs, so the action fires only once,
                // even when it opens another modal form whose loop would keep delivering ticks.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static T Control<T>(Form form, string name) where T : Control
        {
            // Find also searches nested containers. Single throws unless exactly one control has
            // the name, and the cast throws if that control is of another type.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string button)
        {
            Control<Button>(form, button).PerformClick();
        }

        private static void Accept(Form form)
        {
            // Clicking the button the form names as its AcceptButton means the test does not
            // depend on that button's name.
            form.AcceptButton.PerformClick();
        }

        [Theory]
        [InlineData(DatabaseType.MySql)]
        [InlineData(DatabaseType.Sqlite)]
        public void TheEditorBuildsAListFromAColumnsValuesAndSavesIt(DatabaseType type)
        {
            Execute(type, "CREATE TABLE " + _table + " (Id INT PRIMARY KEY, Department VARCHAR(50), Visits INT)");
            // The try starts right after CREATE TABLE, so the finally drops the table whenever an
            // insert, the dialog or an assertion fails.
            try
            {
                // Department gets the values Support, Sales, Support and NULL, so the built list
                // has to drop both the duplicate and the null.
                Execute(type, "INSERT INTO " + _table + " (Id, Department, Visits) VALUES (1, 'Support', 1), (2, 'Sales', 2), (3, 'Support', 3), (4, NULL, 4)");
                var fields = new string[0];
                WhenShown<ManageDropDownListsDialog>(manager =>
                {
                    WhenShown<DropDownListPropertiesDialog>(editor =>
                    {
                        Control<TextBox>(editor, "txtName").Text = "Departments";
                        // This is queued before the build click, because that click opens the
                        // field chooser modally and does not return until the chooser closes.
                        WhenShown<ChooseDbFieldForm>(chooser =>
                        {
                            // The chooser's fields are copied before one is picked. The expected
                            // list holds only Department, so neither Id nor the integer Visits
                            // column is offered.
                            fields = Control<ListBox>(chooser, "lstDBFields").Items.Cast<string>().ToArray();
                            chooser.SelectedField = "Department";
                            Accept(chooser);
                        });
                        Click(editor, "cmdbuildFromDB");
                        // AddButton followed by text in txtListValue gives the Visitor desk entry
                        // expected below; with alphabetical sorting it comes after Sales and
                        // Support.
                        Click(editor, "AddButton");
                        Control<TextBox>(editor, "txtListValue").Text = "Visitor desk";
                        Control<CheckBox>(editor, "chkSortListAlphabetically").Checked = true;
                        Accept(editor);
                    });
                    Click(manager, "AddButton");
                    Assert.Equal(new[] { "Departments" }, Control<ListBox>(manager, "lstDropDownLists").Items.Cast<string>());
                    Accept(manager);
                });

                IVbDropDownLists lists = new VbDropDownLists();
                // This call opens the manager, which runs the queued callbacks; it returns true
                // once the dialogs have been closed with OK.
                Assert.True(lists.ShowConfigurationDialog((int)type, Vb6ConnectionString(type), _table, "Id"));

                Assert.Equal(new[] { "Department" }, fields, StringComparer.OrdinalIgnoreCase);
                var saved = new VbDropDownLists();
                // Writing the lists out and reading them into a fresh object checks what is
                // stored, not what the dialog's object still holds.
                saved.ReadObject(lists.WriteObject(), false);
                var list = saved.GetDropDownList("Departments");
                // Four rows become three entries: one Support for two rows, nothing for NULL, and
                // the typed Visitor desk.
                Assert.Equal(new[] { "Sales", "Support", "Visitor desk" }, list.GetListEntries());
                Assert.True(list.GetSortListAlphabetically());
                Assert.False(list.GetAllowNonListEntries());
            }
            finally
            {
                Execute(type, "DROP TABLE " + _table);
            }
        }

        [Fact]
        public void GetDropDownListReadsTheEntriesOfAFieldsListSavedByTheClassicClient()
        {
            IVbDropDownLists lists = new VbDropDownLists();
            // The XML uses VB6 booleans: 0 reads back as false and -1 as true, while
            // AddNonListEntries is written as the word True.
            lists.ReadObject("<DropDownLists><ArrayList><Item><DropDownListDesc><DropDownListName>Department</DropDownListName><DropDownListProperties>" +
                             "<SortListAlphabetically>0</SortListAlphabetically><AllowNonListEntries>-1</AllowNonListEntries><AddNonListEntries>True</AddNonListEntries>" +
                             "<ListEntry>Sales</ListEntry><ListEntry>Support</ListEntry></DropDownListProperties></DropDownListDesc></Item></ArrayList></DropDownLists>", true);

            IVbDropDownListProperties list = lists.GetDropDownList("Department");
            Assert.Equal("Department", list.GetName());
            Assert.Equal(2, list.GetEntryCount());
            // GetListEntry counts from zero, so index 1 is the second entry, Support. Index 2 is
            // past the two entries and gives an empty string instead of an exception.
            Assert.Equal("Support", list.GetListEntry(1));
            Assert.Equal(string.Empty, list.GetListEntry(2));
            Assert.True(list.GetAllowNonListEntries());
            Assert.True(list.GetAddNonListEntriesBackCompatOnly());
            Assert.False(list.GetSortListAlphabetically());
        }

        [Fact]
        public void ListsRoundTripWithAnEmptyListAndAFieldWithoutAListHasNone()
        {
            var lists = new VbDropDownLists();
            lists.GetLists().AddDropDownListDesc(null, new DropDownListProperties { Name = "Badge", AllowNonListEntries = true, EntryList = { "Visitor", "Contractor" } });
            lists.GetLists().AddDropDownListDesc(null, new DropDownListProperties { Name = "Empty" });

            var readBack = new VbDropDownLists();
            readBack.ReadObject(lists.WriteObject(), false);
            Assert.Equal(2, readBack.GetListCount());
            Assert.True(readBack.IsSameAs(lists));
            Assert.Equal(new[] { "Visitor", "Contractor" }, readBack.GetDropDownList("Badge").GetListEntries());
            Assert.True(readBack.GetDropDownList("Badge").GetAllowNonListEntries());
            Assert.Empty(readBack.GetDropDownList("Empty").GetListEntries());

            Assert.Null(readBack.GetDropDownList("Company"));
            Assert.Null(readBack.GetDropDownList(string.Empty));
            // Reading an empty string leaves the loaded lists alone, and the count stays at 2.
            readBack.ReadObject(string.Empty, false);
            Assert.Equal(2, readBack.GetListCount());
        }

        [Fact]
        public void ARenamedListIsFoundUnderItsNewNameAndCancelKeepsTheLists()
        {
            IVbDropDownLists lists = new VbDropDownLists();
            ((VbDropDownLists)lists).GetLists().AddDropDownListDesc(null, new DropDownListProperties { Name = "Dept", EntryList = { "Sales" } });

            WhenShown<ManageDropDownListsDialog>(manager =>
            {
                WhenShown<DropDownListPropertiesDialog>(editor =>
                {
                    Control<TextBox>(editor, "txtName").Text = "Department";
                    Accept(editor);
                });
                Click(manager, "EditButton");
                Accept(manager);
            });
            Assert.True(lists.ShowConfigurationDialog((int)DatabaseType.Sqlite, "Data Source=" + _sqliteFile, "Visitors", "Id"));
            Assert.Null(lists.GetDropDownList("Dept"));
            Assert.Equal(new[] { "Sales" }, lists.GetDropDownList("Department").GetListEntries());

            // A duplicate entry stops OK with a message; cancelling then leaves the stored entries as they were.
            var warned = false;
            WhenShown<ManageDropDownListsDialog>(manager =>
            {
                WhenShown<DropDownListPropertiesDialog>(editor =>
                {
                    // Two Add clicks in a row make the duplicate entry that OK then refuses.
                    Click(editor, "AddButton");
                    Click(editor, "AddButton");
                    // The filter passes only a form that is not a DialogView, which here is the
                    // message box raised by OK.
                    WhenShown<Form>(box =>
                    {
                        warned = true;
                        Accept(box);
                    }, box => !(box is DialogView));
                    // The message box is queued before OK, because OK shows it modally. After the
                    // box closes the editor is still open, so Cancel closes it.
                    Accept(editor);
                    editor.CancelButton.PerformClick();
                });
                Click(manager, "EditButton");
                Accept(manager);
            });
            Assert.True(lists.ShowConfigurationDialog((int)DatabaseType.Sqlite, "Data Source=" + _sqliteFile, "Visitors", "Id"));
            Assert.True(warned);
            Assert.Equal(new[] { "Sales" }, lists.GetDropDownList("Department").GetListEntries());

            WhenShown<ManageDropDownListsDialog>(manager =>
            {
                WhenShown<DropDownListPropertiesDialog>(editor =>
                {
                    Control<TextBox>(editor, "txtName").Text = "Company";
                    Accept(editor);
                });
                Click(manager, "AddButton");
                // Cancel on the manager throws away the Company list added in this run, so the
                // call returns false and the count stays at 1.
                manager.CancelButton.PerformClick();
            });
            Assert.False(lists.ShowConfigurationDialog((int)DatabaseType.Sqlite, "Data Source=" + _sqliteFile, "Visitors", "Id"));
            Assert.Equal(1, lists.GetListCount());
        }
    }
}
