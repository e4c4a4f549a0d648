using System;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.Views;
using Dalladex.RecordLookup;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.SettingsWindows;
using Dalladex.RecordLookup.Vb6Connectors;
using SyneRa;
using Xunit;
using DalladexWindow = Dalladex.RecordLookup.DalladexWindow;
using MessageBox = Dalladex.RecordLookup.MessageBox;

namespace Dalladex.Tests.RecordLookup
{
    /// <summary>
    /// 095's set-up job (J156) on MariaDB: the settings windows run against the double in SettingsWindowDouble.cs, which
    /// plays the user; the database dialog they open is 056's WinForms dialog, driven through its own controls.
    /// </summary>
    public class SettingsWindowTests : IDisposable
    {
        private readonly string _hosts = "Hosts" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // A dialog left open by a failed step is closed after a minute, so the test fails instead of waiting.
        private readonly Timer _watchdog = new Timer { Interval = 60000 };

        public SettingsWindowTests()
        {
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            Execute("CREATE TABLE " + _hosts + " (HostId INT PRIMARY KEY, LastName VARCHAR(50), FirstName VARCHAR(50), Department VARCHAR(50))");
            Execute("INSERT INTO " + _hosts + " VALUES (1, 'Smith', 'Anna', 'Sales'), (2, 'Jones', 'Cara', 'Sales')");
            MessageBox.Shown.Clear();
            _watchdog.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
            _watchdog.Start();
        }

        public void Dispose()
        {
            _watchdog.Dispose();
            Execute("DROP TABLE " + _hosts);
            DalladexWindow.Users.Clear();
            Features.Reset();
        }

        private static void Execute(string sql)
        {
            using (var connection = RecordLookupJobTests.MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static void User<T>(Action<T> action) where T : DalladexWindow
        {
            DalladexWindow.Users[typeof(T)] = window => action((T)window);
        }

        /// <summary>Picks the table in 056's database dialog once the modal call that follows has shown it.</summary>
        private void PickTable(string table)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<DatabaseSettings>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Dispose();
                var tables = (System.Windows.Forms.ComboBox)dialog.Controls.Find("comboBoxTable", true).Single();
                tables.SelectedIndex = tables.FindStringExact(table);
                ((System.Windows.Forms.Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick();
            };
            timer.Start();
        }

        private static int Found(string settingsXml, string lastName)
        {
            var settings = new HostLookupSettings();
            settings.ReadXml(settingsXml);
            return settings.ExecuteRecordLookup(new TokenValueDictionary { { "LastName", lastName } }, settings.GetListOfFieldsToRetrieve(), true).Rows.Count;
        }

        [Fact]
        public void SetsUpAHostLookupOnADatabaseTable()
        {
            // The host source already points at the server; the user chooses the database option and its host table,
            // maps the search and log fields, and accepts.
            var connector = new HostLookupVb6Connector();
            connector.ReadXml(new HostLookupSettings { DatabaseSettings = new DalladexDatabaseSettings { DatabaseConnectionInfo = RecordLookupJobTests.MariaDb() } }.WriteXml());
            User<SettingsWindow>(window =>
            {
                window.ChooseDatabase();
                PickTable(_hosts);
                window.ClickConfigureDatabase();
                window.ClickSearchFields();
                window.ClickLogFields();
                window.ClickOk();
            });
            // The lists offer the table's columns as the database layer names them, in lower case.
            User<RecordLookupSearchFieldsWindow>(window =>
            {
                window.SearchField0ComboBox.SelectedValue = "lastname";
                window.TextBoxSearchFieldCaption0.Text = "Last name";
                window.ClickOk();
            });
            User<RecordLookupLogFieldsWindow>(window =>
            {
                window.ComboBoxLogField0.SelectedValue = "department";
                window.ClickOk();
            });

            Assert.True(connector.ShowConfigurationForm());
            Assert.Empty(MessageBox.Shown);
            Assert.True(connector.IsRecordLookupConfigured());
            Assert.Equal(_hosts, connector.GetLinkedTable(), StringComparer.OrdinalIgnoreCase);
            Assert.Equal(new[] { "Last name", "lastname", "department" },
                         new[] { connector.GetLookupLogFields().GetSearchFieldCaption(0), connector.GetLookupLogFields().GetSearchFieldName(0), connector.GetLookupLogFields().GetLogFieldName(0) });
            var accepted = connector.WriteXml();
            Assert.Equal(1, Found(accepted, "smi"));

            // Cancel leaves the settings as they were, even after the user changed a field.
            User<SettingsWindow>(window =>
            {
                window.ClickSearchFields();
                window.ClickCancel();
            });
            User<RecordLookupSearchFieldsWindow>(window =>
            {
                window.SearchField0ComboBox.SelectedValue = "firstname";
                window.ClickOk();
            });
            Assert.False(connector.ShowConfigurationForm());
            Assert.Equal(accepted, connector.WriteXml());

            // Through the host-settings form, the accepted edit reaches the caller's settings.
            var hostSettings = new HostLookupSettings();
            hostSettings.ReadXml(accepted);
            User<SettingsWindow>(window =>
            {
                window.ClickSearchFields();
                window.ClickOk();
            });
            Assert.True(Controller.ShowHostRecordLookupSettingsForm(ref hostSettings));
            Assert.Equal("firstname", hostSettings.SearchFields[0].FieldName);

            // Without a search field the settings are refused with a message and the window stays open.
            var unmapped = new HostLookupSettings { DataSourceOption = RecordLookupSettings.DataSourceOptions.Database };
            unmapped.DatabaseSettings = new DalladexDatabaseSettings { DatabaseConnectionInfo = RecordLookupJobTests.MariaDb(), TableInfo = new DalladexSchemaTable { TableName = _hosts, PrimaryKey = "HostId" } };
            connector.ReadXml(unmapped.WriteXml());
            User<SettingsWindow>(window =>
            {
                window.ClickOk();
                Assert.Null(window.DialogResult);
                window.ClickCancel();
            });
            Assert.False(connector.ShowConfigurationForm());
            Assert.Equal(new[] { "No Search Fields Configured" }, MessageBox.Shown);
        }
    }
}
