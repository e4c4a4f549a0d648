using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.LocalApplicationData;
using Dalladex.TaskWizards.Scan;
using Dalladex.TaskWizards.Scan.Controllers;
using Dalladex.TaskWizards.Scan.Views;
using Dalladex.Tests.LocalApplicationData;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.WorkstationTaskSettings;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Scan
{
    /// <summary>
    /// 097's jobs on MariaDB: an asset table holds the card source's records, the visitor server (083's schema) the card
    /// source, the audit session's items and the log. The host has made the session from two of the three assets and
    /// shown the scan step (Vb6ScanItemsWizardStep.Initialize stores its settings on the controller and initializes the
    /// step); the host's own part, the manual updates step and its COM calls, is made here as the host makes it.
    /// </summary>
    [Collection("Program data folder")]
    public class ScanJobTests : IDisposable
    {
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _assets;
        private readonly string _session;
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        private readonly ProgramFolder _folder = new ProgramFolder();
        private readonly UserTable _user;
        private readonly CardSourceTable _cardSource;
        private readonly ScanWizardController _controller;
        private readonly ScanItemsWizardStep _step;

        public ScanJobTests()
        {
            _assets = "Assets" + _key;
            _session = "Audit " + _key;
            _folder.AddRegistryRow("WorkstationProperties", null, "<Workstation><LocationID>4</LocationID></Workstation>".StringToDalladexBlob());
            Assert.True(LocalApplicationDataManager.Reset().Load());
            _manager.Reset();
            _manager.ConnectionInfo = MariaDb();
            Execute("CREATE TABLE " + _assets + " (Id INT PRIMARY KEY, Badge VARCHAR(20), LastName VARCHAR(50), Room VARCHAR(20), Dept VARCHAR(20), Floor VARCHAR(20), Note VARCHAR(20))");
            Execute("INSERT INTO " + _assets + " VALUES (1, 'B100', 'Smith', '101', 'Sales', '1', ''), (2, 'B200', 'Jones', '102', 'IT', '1', ''), (3, 'B300', 'Brown', '103', 'IT', '2', '')");

            _user = new UserTable { UserName = "auditor" + _key };
            _manager.Insert(_user);
            _user.Content = new UserAccountInfo(_user.Id.Value, _user.UserName, "pw").WriteClassToByteArray();
            _manager.Update(_user);
            Assert.True(_manager.Login(_user.UserName, "pw"));
            _cardSource = new CardSourceTable { Name = "Assets", Contents = ("<CardSource><Name>Assets " + _key + "</Name></CardSource>").StringToDalladexBlob() };
            _manager.Insert(_cardSource);
            Assert.True(_manager.LoadCardSource(_cardSource.Id));
            var cardSource = _manager.SelectedCardSource;
            cardSource.CustomerDatabaseSettings = new DalladexDatabaseSettings { DatabaseConnectionInfo = MariaDb(), TableInfo = new DalladexSchemaTable { TableName = _assets, PrimaryKey = "Id" } };
            cardSource.PgKeyFields.BarcodeField = "Badge";
            // Every lookup, report and manual-update slot names a column: 051's GetColumnStringValue throws on an unset one.
            cardSource.PgKeyFields.LookupField = new[] { "LastName", "Room", "Dept", "Badge" };
            cardSource.PgKeyFields.ReportField = new[] { "LastName", "Room", "Dept", "Floor", "Note", "Badge", "LastName", "Room" };
            cardSource.OptionsPgTrackInfo.ManualUpdateFieldsOnFixedAssetPresent = new[] { "Room", "Dept", "Floor", "Note" };
            foreach (var column in new[] { "Badge", "LastName", "Room", "Dept", "Floor", "Note" })
                cardSource.ColumnAttributesList[column] = new ColumnAttributes { ColumnName = column, Caption = column };

            _controller = ScanWizardController.Instance();
            _controller.Reset();
            _controller.SessionName = _session;
            _controller.SearchSettings = new TaskSearchSettings();
            // The host's session items: the records' values, with the manual-update fields at their original values.
            foreach (var badge in new[] { "B100", "B200" })
            {
                var item = _controller.GetSessionItemFromCustomerDatabase(badge);
                item.StatusId = ActivitySessionItemStatus.Unprocessed;
                item.ManualUpdateField1 = item.ManualUpdateField1OriginalValue;
                item.ManualUpdateField2 = item.ManualUpdateField2OriginalValue;
                item.ManualUpdateField3 = item.ManualUpdateField3OriginalValue;
                item.ManualUpdateField4 = item.ManualUpdateField4OriginalValue;
                Assert.True(_manager.Insert(item) > 0);
            }

            MessageBox.Shown.Clear();
            MessageBox.User = caption => MessageBoxResult.Yes;
            _step = new ScanItemsWizardStep();
            _step.Initialize();
            _step.ShowStep();
        }

        public void Dispose()
        {
            Execute("DELETE FROM ActivitySessionItem WHERE SessionName = '" + _session + "'");
            Execute("DELETE FROM logPerson WHERE SessionName = '" + _session + "'");
            Execute("DROP TABLE " + _assets);
            _manager.Delete(_cardSource);
            _manager.Delete(_user);
            _manager.Logout();
            _manager.Reset();
            _folder.Dispose();
        }

        private static DatabaseConnectionInfo MariaDb()
        {
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.DatabaseName = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_DATABASE") ?? "dalladex_test";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            return info;
        }

        private static void Execute(string sql) => Query(sql);

        /// <summary>Each row's values joined by spaces.</summary>
        private static string[] Query(string sql)
        {
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                var table = new DataTable();
                using (var reader = command.ExecuteReader()) table.Load(reader);
                return table.Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)).ToArray();
            }
        }

        /// <summary>Badge, status and whether it has a scan time, per session item.</summary>
        private string[] SessionItems()
        {
            return Query("SELECT ItemId, StatusId, ScanDateTime IS NOT NULL FROM ActivitySessionItem WHERE SessionName = '" + _session + "' ORDER BY ItemId");
        }

        /// <summary>
        /// J163: the scanned badge number finds its item in the session, which is marked found and listed.
        /// </summary>
        [Fact]
        public void AScannedBadgeNumberFindsItsRecordAndMarksItFound()
        {
            Assert.Equal("Audit Session: " + _session, _step.titleTextBlock.Text);
            Assert.Equal("Unfound Items (2)", _step.unfoundItemsTextBlock.Text);

            _step.Scan(" B100 ");

            Assert.Equal(new[] { "B100 2 1", "B200 0 0" }, SessionItems());
            Assert.Equal("Smith Sales", string.Join(" ", _step.FoundItems.Select(i => i.LookupField1 + " " + i.LookupField3)));
            Assert.Equal(new[] { "Found Items (1)", "Unfound Items (1)", "" }, new[] { _step.foundItemsTitleTextBlock.Text, _step.unfoundItemsTextBlock.Text, _step.scanTextBox.Text });
        }

        [Fact]
        public void AnUnknownBadgeIsRefusedARecordOutsideTheSessionIsAddedOnRequestAndResetUndoesTheScans()
        {
            _step.Scan("X999");
            Assert.Equal("No record found. Please try again.", _step.messageTextBlock.Text);
            Assert.Equal(Visibility.Visible, _step.messageTextBlock.Visibility);
            Assert.Equal("X999", _step.scanTextBox.Text);

            // An asset of the card source that the session lacks is added, as New, only when the user agrees.
            MessageBox.User = caption => MessageBoxResult.No;
            _step.Scan("B300");
            Assert.Equal(new[] { "Add To Session" }, MessageBox.Shown);
            Assert.Equal(2, SessionItems().Length);
            MessageBox.User = caption => MessageBoxResult.Yes;
            _step.Scan("B300");
            _step.Scan("B100");
            Assert.Equal(new[] { "B100 2 1", "B200 0 0", "B300 1 1" }, SessionItems());
            Assert.Equal(new[] { "B300", "B100" }, _step.FoundItems.Select(i => i.ItemId));

            // Reset: the added item leaves the session, the found one is unprocessed again.
            _step.ResetFoundItems("B100", "B300");
            Assert.Equal(new[] { "B100 0 0", "B200 0 0" }, SessionItems());
            Assert.Equal("Unfound Items (2)", _step.unfoundItemsTextBlock.Text);
        }

        /// <summary>
        /// J164 and J165: with manual updates on, the host collects the values before the item is marked; closing the
        /// session writes them to the record, logs found and missing items and empties the session.
        /// </summary>
        [Fact]
        public void ClosingTheSessionLogsFoundAndMissingItemsWithTheirManualUpdates()
        {
            _manager.SelectedCardSource.OptionsPgTrackInfo.ManualUpdateOnFixedAssetPresent = true;
            var hostAsked = 0;
            _step.MarkSelectedRecordsPresent += (sender, e) => hostAsked++;
            _step.Scan("B100");
            Assert.Equal(1, hostAsked);
            Assert.Equal("B100 0 0", SessionItems()[0]);

            // The manual updates step shows the record's values and hands on the user's; the host marks the item.
            Assert.Equal("Room=101 Dept=Sales Floor=1 Note=", string.Join(" ", _controller.GetManualUpdateColumnNamesAndValues().Select(p => p.Key + "=" + p.Value)));
            _controller.SetManualUpdateFields("B-12", "Sales", "1", "moved");
            Assert.True(new Vb6ScanWizardController().MarkSelectedRecordsPresent());

            // Without a primary key to update the records by, the session stays open.
            var table = _manager.SelectedCardSource.CustomerDatabaseSettings.TableInfo;
            table.PrimaryKey = "";
            _step.CloseSession();
            Assert.Equal(new[] { "Confirm End Session", "Error" }, MessageBox.Shown);
            Assert.Equal(2, SessionItems().Length);

            table.PrimaryKey = "Id";
            var results = 0;
            _step.ShowResultScreen += (sender, e) => results++;
            _step.CloseSession();
            Assert.Equal(1, results);
            Assert.True(_controller.LastActionResult);
            Assert.Empty(SessionItems());
            Assert.Equal(new[] { "B100 36 1 4 Smith B-12 B-12 " + _user.Id, "B200 37 1 4 Jones 102 102 " + _user.Id },
                         Query("SELECT CardHolderID, ActionID, ResultID, LocationID, LookupField1, ReportField2, ReportField8, UserID FROM logPerson WHERE SessionName = '" + _session + "' ORDER BY CardHolderID"));
            Assert.Equal(new[] { "B-12 moved", "102 " }, Query("SELECT Room, Note FROM " + _assets + " WHERE Id < 3 ORDER BY Id"));
        }

        /// <summary>
        /// A record that cannot be read for its manual update (the asset table holds its key twice) fails the close: the
        /// session keeps its items and nothing is logged.
        /// </summary>
        [Fact]
        public void ASessionWhoseRecordCannotBeUpdatedStaysOpen()
        {
            _manager.SelectedCardSource.OptionsPgTrackInfo.ManualUpdateOnFixedAssetPresent = true;
            _step.Scan("B200");
            _controller.SetManualUpdateFields("102", "IT", "1", "");
            Assert.True(new Vb6ScanWizardController().MarkSelectedRecordsPresent());
            Execute("ALTER TABLE " + _assets + " DROP PRIMARY KEY");
            Execute("INSERT INTO " + _assets + " VALUES (2, 'B201', 'Jones', '102', 'IT', '1', '')");

            _step.CloseSession();

            Assert.Equal(new[] { "Confirm End Session", "Error" }, MessageBox.Shown);
            Assert.Equal(new[] { "B100 0 0", "B200 2 1" }, SessionItems());
            Assert.Empty(Query("SELECT ID FROM logPerson WHERE SessionName = '" + _session + "'"));
        }
    }
}
