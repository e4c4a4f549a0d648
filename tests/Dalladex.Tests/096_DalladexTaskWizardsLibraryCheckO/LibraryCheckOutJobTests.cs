using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.RecordLookup;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;
using Dalladex.TaskWizards.LibraryCheckOut;
using Dalladex.TaskWizards.LibraryCheckOut.Views;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;
using DalladexWindow = Dalladex.TaskWizards.LibraryCheckOut.DalladexWindow;
using MessageBox = Dalladex.TaskWizards.LibraryCheckOut.MessageBox;
using Visibility = Dalladex.TaskWizards.LibraryCheckOut.Visibility;
using Units = Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings.LoanPeriodUnitOptions;
using Times = Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings.LoanPeriodTimeOptions;

namespace Dalladex.Tests.TaskWizards.LibraryCheckOut
{
    /// <summary>
    /// 096's jobs on MariaDB: an item table as the card source's customer database, a borrower table as the borrower
    /// lookup source and the visitor server (083's schema) with the Borrow and LogPerson tables. The wizard's steps run
    /// against the double in CheckOutWizardDouble.cs; the wizard itself (WPF) wires them to the controller, and these
    /// tests make the same calls. The handlers given to the steps play the host (VB6).
    /// </summary>
    public class LibraryCheckOutJobTests : IDisposable
    {
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _items, _borrowers;
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        private readonly LibraryCheckOutController _controller = LibraryCheckOutController.Instance;
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();
        private readonly List<string> _mailed = new List<string>();
        private int? _cardSourceId;

        public LibraryCheckOutJobTests()
        {
            _items = "Items" + _key;
            _borrowers = "Borrowers" + _key;
            _manager.Reset();
            _manager.ConnectionInfo = MariaDb();
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            Execute("CREATE TABLE " + _items + " (ItemId INT PRIMARY KEY, Barcode VARCHAR(20), Title VARCHAR(50), Status VARCHAR(20), Location VARCHAR(20), Available BOOLEAN)");
            Execute("INSERT INTO " + _items + " VALUES (1, 'B100', 'Atlas', 'In', 'Shelf', 1), (2, 'B200', 'Bible', 'In', 'Shelf', 1)");
            Execute("CREATE TABLE " + _borrowers + " (BorrowerId INT PRIMARY KEY, LastName VARCHAR(50), Dept VARCHAR(50))");
            Execute("INSERT INTO " + _borrowers + " VALUES (1, 'Smith', 'Sales'), (2, 'Jones', 'IT')");
            _controller.SendEmail += Mail;
            _controller.PerformAutoUpdates += AutoUpdate;
            MessageBox.Shown.Clear();
        }

        public void Dispose()
        {
            _controller.SendEmail -= Mail;
            _controller.PerformAutoUpdates -= AutoUpdate;
            if (_cardSourceId.HasValue)
            {
                Execute("DELETE FROM Borrow WHERE CardSourceId = " + _cardSourceId);
                Execute("DELETE FROM LogPerson WHERE CardSourceId = " + _cardSourceId);
            }
            _added.Reverse();
            _added.ForEach(row => _manager.Delete(row));
            Execute("DROP TABLE " + _items);
            Execute("DROP TABLE " + _borrowers);
            DalladexWindow.Users.Clear();
            _manager.Logout();
            _manager.Reset();
            Features.Reset();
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

        private static string Execute(string sql)
        {
            using (var connection = MariaDb().CreateDatabase().CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        // The host: e-mails each check out, and its automatic updates move the item out of its place.
        private void Mail(string assetPrimaryKey, int borrowPrimaryKey) => _mailed.Add(assetPrimaryKey + " " + borrowPrimaryKey);

        private static void AutoUpdate(string barcode, out TokenValueDictionary values)
        {
            values = new TokenValueDictionary();
            values.Add("Location", "Out " + barcode);
        }

        // The host's action rules (a stand-in): an item with an open borrow is already out.
        private void HostRules(string barcode, out bool isAllowed, out string rules)
        {
            isAllowed = !OpenBorrows().Any(borrow => borrow.AssetBarcode == barcode);
            rules = isAllowed ? string.Empty : "Already checked out";
        }

        private List<BorrowTable> OpenBorrows() =>
            _manager.GetRecordList<BorrowTable, BorrowTable>(new List<FilterCriteria> { new FilterCriteria("CardSourceId", DalladexCompareMethod.Equal, _cardSourceId) })
                    .Where(borrow => borrow.ReturnDate == null).OrderBy(borrow => borrow.AssetBarcode).ToList();

        /// <summary>Check out 2 weeks, due at 5 pm; Status updated by hand; the borrower looked up by last name with Dept logged.</summary>
        private LibraryCheckOutSettings Settings()
        {
            var settings = new LibraryCheckOutSettings
            {
                EnableBorrowerLookup = true, EnableManualUpdates = true, EnableLoanPeriod = true, LoanPeriod = 2, LoanPeriodUnit = Units.Weeks,
                LoanPeriodTime = Times.SpecificTime, LoanPeriodFixedTime = DateTime.Today.AddHours(17)
            };
            settings.ManualUpdateFields[0] = "Status";
            settings.BorrowerLookupSettings.DataSourceOption = RecordLookupSettings.DataSourceOptions.Database;
            settings.BorrowerLookupSettings.DatabaseSettings = new DalladexDatabaseSettings
            {
                DatabaseConnectionInfo = MariaDb(), TableInfo = new DalladexSchemaTable { TableName = _borrowers, PrimaryKey = "BorrowerId" }
            };
            settings.BorrowerLookupSettings.SearchFields[0] = new RecordLookupField("LastName", "Last name");
            settings.BorrowerLookupSettings.LogFields[0] = new RecordLookupField("Dept", "Department");
            return settings;
        }

        /// <summary>
        /// Logs a clerk in and selects a card source whose stored contents hold the check-out settings the host saved,
        /// over the item table.
        /// </summary>
        private void SelectCardSource(string settingsXml)
        {
            var user = new UserTable { UserName = "clerk" + _key };
            _manager.Insert(user);
            _added.Add(user);
            user.Content = new UserAccountInfo(user.Id.Value, user.UserName, "pw").WriteClassToByteArray();
            _manager.Update(user);
            var cardSource = new CardSourceTable
            {
                Name = "Library",
                Contents = ("<CardSource><Name>Library " + _key + "</Name><PGKeyFields><BarcodeField>Barcode</BarcodeField><InfoField1>Title</InfoField1><InfoField2>Status</InfoField2>" +
                            "<InfoField3>Location</InfoField3><InfoField4>ItemId</InfoField4><ReportField1>Location</ReportField1></PGKeyFields><OptionsPGTrack>" + settingsXml + "</OptionsPGTrack></CardSource>").StringToDalladexBlob()
            };
            _manager.Insert(cardSource);
            _added.Add(cardSource);
            _cardSourceId = cardSource.Id;
            Assert.True(_manager.Login(user.UserName, "pw"));
            Assert.True(_manager.LoadCardSource(cardSource.Id));
            _manager.SelectedCardSource.CustomerDatabaseSettings = new DalladexDatabaseSettings
            {
                DatabaseConnectionInfo = MariaDb(), TableInfo = new DalladexSchemaTable { TableName = _items, PrimaryKey = "ItemId" }
            };
            _manager.SelectedCardSource.ColumnAttributesList["Barcode"] = new ColumnAttributes { Caption = "Item barcode" };
        }

        /// <summary>The scan step as the wizard starts it, with the host's rules.</summary>
        private ScanItemsWizardStep StartWizard()
        {
            _controller.Reset();
            var scan = new ScanItemsWizardStep();
            scan.CheckActionRules += HostRules;
            scan.StartList();
            scan.ShowStep();
            return scan;
        }

        [Fact]
        public void ChecksItemsOutToABorrowerAndTheHostChecksThemBackIn()
        {
            SelectCardSource(Settings().WriteXml());
            var scan = StartWizard();

            // Borrower step: 095's lookup with the borrower settings of the check out; the user picks Jones.
            var lookup = new RecordLookupWizardController { Usage = RecordLookupSettings.UsageOptions.BorrowerLookup, ShowMultipleMatches = true, SelectFromList = true };
            lookup.Reset();
            lookup.LookupSettings = _controller.LibraryCheckOutSettings.BorrowerLookupSettings;
            lookup.LoadTaskSearchSettingsFromWorkstation();
            var typed = new TokenValueDictionary();
            typed.Add("LastName", "jon");
            lookup.Search(typed, true);
            lookup.SelectedRecord = lookup.GetSearchResultViewModel().SearchResultsList.Single();
            _controller.BorrowerInfo = lookup.SelectedRecord;

            // Scan step: two items.
            Assert.Equal("Item barcode:", scan.IdFieldTextBlock.Text);
            scan.Scan("B100");
            scan.Scan("B200");
            Assert.Equal(2, scan.itemsDataGrid.Items.Count);
            Assert.True(scan.NextButtonEnabled);

            // Manual updates step: the first item's Status is offered; the user sets it.
            var manual = new ManualUpdatesWizardStep();
            Assert.True(manual.IsStepAllowed());
            manual.ShowStep();
            Assert.Equal(new[] { "Status", "In" }, new[] { manual.FieldName1TextBlock.Text, manual.FieldValue1TextBox.Text });
            Assert.Equal(Visibility.Collapsed, manual.FieldValue2TextBox.Visibility);
            manual.FieldValue1TextBox.Text = "Lent";
            manual.ProcessData();

            // Due date step: two weeks from today at 5 pm is proposed and kept.
            var dueDate = DateTime.Today.AddDays(14).AddHours(17);
            var due = new ReturnDateWizardStep();
            Assert.True(due.IsStepAllowed());
            due.ShowStep();
            Assert.Equal(dueDate, due.DueDatePicker.GetTime());
            due.ProcessData();

            // Result step: the check out runs.
            var result = new ResultWizardStep();
            result.ShowStep();
            Assert.Equal(new[] { "Success", "Due Date: " + dueDate.ToString("f") }, new[] { result.titleTextBlock.Text, result.dueDateTextBlock.Text });
            Assert.False(result.BackButtonShown);
            Assert.True(result.AutoTransitionStarted);

            var borrows = OpenBorrows();
            Assert.Equal(new[] { "1 B100 Atlas 2 Jones IT", "2 B200 Bible 2 Jones IT" },
                         borrows.Select(b => b.AssetPrimaryKey + " " + b.AssetBarcode + " " + b.AssetLookupField1 + " " + b.BorrowerPrimaryKey + " " + b.BorrowerLookupField1 + " " + b.BorrowerReportField1));
            Assert.All(borrows, b => Assert.Equal(dueDate, b.ExpectedReturnDate));
            Assert.Equal(borrows.Select(b => b.AssetPrimaryKey + " " + b.Id), _mailed);
            var logs = _manager.GetRecordList<LogPersonTable, LogPersonTable>(new List<FilterCriteria> { new FilterCriteria("CardSourceId", DalladexCompareMethod.Equal, _cardSourceId) });
            Assert.Equal(new[] { "B100 Atlas Out B100 2 Jones 10", "B200 Bible Out B200 2 Jones 10" },
                         logs.Select(l => l.CardHolderId + " " + l.LookupField1 + " " + l.ReportField1 + " " + l.HostBorrowerId + " " + l.HostBorrowerLookupField1 + " " + l.ActionId).OrderBy(s => s));
            Assert.Equal("Lent Out B100", Execute("SELECT CONCAT(Status, ' ', Location) FROM " + _items + " WHERE ItemId = 1"));

            // The host checks B100 back in; in the next check out B100 may go again, B200 is still out.
            borrows[0].ReturnDate = DateTime.Now;
            Assert.Equal(1, _manager.Update(borrows[0]));
            scan = StartWizard();
            scan.Scan("B200");
            Assert.Equal("Already checked out", scan.messageTextBlock.Text);
            scan.Scan("B100");
            Assert.Equal(1, scan.itemsDataGrid.Items.Count);
        }

        [Fact]
        public void SetsUpTheLoanPeriodAndTheFieldsToUpdateForTheCheckOut()
        {
            var connector = new LibraryCheckOutVb6Connector { EnableLoanPeriod = true, EnableManualUpdates = true };
            DalladexWindow.Users[typeof(SettingsWindow)] = user =>
            {
                // Days by default: a time of day may be chosen; for hours not, as the due date takes none for them.
                var window = (SettingsWindow)user;
                Assert.True(window.LoanPeriodTimeComboBox.IsEnabled);
                window.ChooseUnit(Units.Hours);
                Assert.False(window.LoanPeriodTimeComboBox.IsEnabled);
                window.ChooseUnit(Units.Days);
                window.LoanPeriodIntegerUpDown.Value = 3;
                window.ChooseTime(Times.SpecificTime);
                Assert.Equal(Visibility.Visible, window.LoanPeriodFixedTimePicker.Visibility);
                window.LoanPeriodFixedTimePicker.Value = DateTime.Today.AddHours(17);
                window.ShowTimeCheckBox.IsChecked = false;
                window.ClickOk();
            };
            Assert.True(connector.ShowSettingsWindow());
            DalladexWindow.Users[typeof(ManualUpdatesSettingsWindow)] = user =>
            {
                // OK with no field chosen is refused with a message.
                var window = (ManualUpdatesSettingsWindow)user;
                window.ClickOk();
                Assert.Equal(new[] { "No Field Mapped" }, MessageBox.Shown);
                window.ComboBoxField1.SelectedItem = "Status";
                window.ClickOk();
            };
            Assert.True(connector.ShowManualUpdatesSettingsWindow(new VbStringList(new List<string> { "Title", "Status" })));
            // A cancelled window keeps the settings.
            DalladexWindow.Users[typeof(SettingsWindow)] = user => ((SettingsWindow)user).ChooseUnit(Units.Years);
            Assert.False(connector.ShowSettingsWindow());
            Assert.True(connector.IsLoanPeriodConfigured() && connector.IsManualUpdatesConfigured());

            // The host keeps the settings in the card source, where the check out finds them.
            SelectCardSource(connector.WriteXml());
            StartWizard().Scan("B100");
            Assert.Equal(DateTime.Today.AddDays(3).AddHours(17), _controller.GetDefaultDueDate());
            Assert.Equal(new[] { "", "Status" }, _controller.GetManualUpdateColumnNamesAndValues().Take(2).Select(field => field.Key ?? ""));
            _controller.SetManualUpdateFields("", "Lent", "", "", "", "", "", "");
            _controller.ProcessCheckOut();
            Assert.Equal(DateTime.Today.AddDays(3).ToString("D"), _controller.DueDateDisplayText);

            // Settings of an older form hold the fields as a list; what follows the list is still read.
            var older = new LibraryCheckOutSettings();
            older.ReadXml("<LibraryCheckOutSettings><XmlArray><Array><LBound>0</LBound><UBound>1</UBound><Item>Title</Item><Item>Status</Item></Array></XmlArray>" +
                          "<EnableManualUpdates>True</EnableManualUpdates></LibraryCheckOutSettings>");
            Assert.Equal(new[] { "title", "status" }, older.ManualUpdateFields.Take(2));
            Assert.True(older.EnableManualUpdates);
        }

        private static DateTime Due(Units unit, int period, Times time)
        {
            var controller = LibraryCheckOutController.Instance;
            controller.LibraryCheckOutSettings = new LibraryCheckOutSettings
            {
                EnableLoanPeriod = true, LoanPeriod = period, LoanPeriodUnit = unit, LoanPeriodTime = time, LoanPeriodFixedTime = DateTime.Today.AddHours(17)
            };
            return controller.GetDefaultDueDate();
        }

        [Fact]
        public void TheDueDateFollowsTheLoanPeriod()
        {
            var now = DateTime.Now;
            Assert.InRange(Due(Units.Hours, 12, Times.SpecificTime), now.AddHours(12), now.AddHours(12).AddMinutes(1));
            Assert.Equal(DateTime.Today.AddDays(3).AddHours(17), Due(Units.Days, 3, Times.SpecificTime));
            Assert.InRange(Due(Units.Weeks, 2, Times.CurrentTime), now.AddDays(14), now.AddDays(14).AddMinutes(1));
            Assert.InRange(Due(Units.Months, 1, Times.CurrentTime), now.AddMonths(1), now.AddMonths(1).AddMinutes(1));
            Assert.Equal(DateTime.Today.AddYears(1).AddHours(17), Due(Units.Years, 1, Times.SpecificTime));

            // Without a loan period the proposal is tomorrow and no due date is shown.
            LibraryCheckOutController.Instance.LibraryCheckOutSettings = new LibraryCheckOutSettings();
            Assert.Equal(DateTime.Today.AddDays(1), LibraryCheckOutController.Instance.GetDefaultDueDate());
            Assert.Equal(string.Empty, LibraryCheckOutController.Instance.DueDateDisplayText);
        }

        [Fact]
        public void TheScanStepTakesOnlyKnownItemsNotYetScannedThatTheRulesAllow()
        {
            SelectCardSource(Settings().WriteXml());
            var scan = StartWizard();
            scan.Scan("B100");
            scan.Scan("B100");
            Assert.Equal("Item already scanned. Please scan another item or click Next if done.", scan.messageTextBlock.Text);
            scan.Scan("B999");
            Assert.Equal("No record found. Please try again.", scan.messageTextBlock.Text);
            // What the host adds (a search, a list) gets the message back instead.
            Assert.False(scan.ProcessItem("B100", false, out var error));
            Assert.StartsWith("Item already scanned", error);
            Assert.Equal(1, scan.itemsDataGrid.Items.Count);

            // A removed item may be scanned again; with no rule check the host refuses every item.
            scan.DeleteRow(0);
            Assert.False(scan.NextButtonEnabled);
            scan.Scan("B100");
            Assert.Equal(1, scan.itemsDataGrid.Items.Count);
            // A row's delete button removes its own row, whichever row is selected.
            scan.Scan("B200");
            scan.ClickDeleteButtonOfRow(1);
            Assert.True(_controller.IsItemAlreadySelected("B100"));
            Assert.False(_controller.IsItemAlreadySelected("B200"));
            scan.CheckActionRules -= HostRules;
            scan.Scan("B200");
            Assert.Equal(1, scan.itemsDataGrid.Items.Count);
        }

        [Fact]
        public void ACheckOutThatBreaksOffIsReportedAsFailed()
        {
            // The flag is updated by hand; the user types 0, which the record takes but the scanned row cannot hold.
            var settings = Settings();
            settings.ManualUpdateFields[0] = "Available";
            SelectCardSource(settings.WriteXml());
            StartWizard().Scan("B100");
            _controller.SetManualUpdateFields("0", "", "", "", "", "", "", "");

            var result = new ResultWizardStep();
            result.ShowStep();
            Assert.Equal("Failed", result.titleTextBlock.Text);
            Assert.True(result.BackButtonShown);
            Assert.False(result.AutoTransitionStarted);
            Assert.Empty(OpenBorrows());
            Assert.Empty(_mailed);
        }
    }
}
