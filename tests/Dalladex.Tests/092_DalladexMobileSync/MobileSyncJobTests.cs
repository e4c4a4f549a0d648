/*
 * Runs the mobile sync part end to end. A temporary folder named by an environment variable acts
 * as the handheld, a MySQL-type connection acts as the visitor server, and a SQLite file holds the
 * group's customer records. The constructor logs in a newly inserted user and loads a group whose
 * XML names the ID field, the photo field and one manually updated field. Add records each
 * inserted row so that Dispose can delete the import's log rows and then those rows in reverse
 * order. UI tests click real buttons and answer the message boxes that follow through a WinForms
 * timer, because the clicks block in modal loops. Device databases are built from the schema
 * script that ships with the part.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Desktop.Common.Views;
using Dalladex.MobileSync;
using Dalladex.MobileSync.Services;
using Dalladex.MobileSync.Views;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.MobileSync
{
    /// <summary>
    /// 092's jobs with the handheld stand-in (a folder named by DALLADEX_MOBILE_DEVICE), the visitor server on MariaDB and the
    /// group's customer records in SQLite.
    /// </summary>
    [Collection("Features")]
    public class MobileSyncJobTests : IDisposable
    {
        /// <summary>
        /// Named by process ID, so test processes running at once use different device folders. All
        /// tests in the class share this one.
        /// </summary>
        private static readonly string DeviceFolder = Path.Combine(Path.GetTempPath(), "dalladex-mobile-device-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        /// <summary>
        /// Eight hex characters that make the names of the user, group and location unique to each
        /// test.
        /// </summary>
        private readonly string _key = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _customerFile = Path.Combine(Path.GetTempPath(), "dalladex-092-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Rows inserted on the server. Dispose deletes them in reverse, so each row goes before
        /// the rows inserted ahead of it.
        /// </summary>
        private readonly List<IMapsToTable> _added = new List<IMapsToTable>();
        private readonly VeldaVioDataManager _server = VeldaVioDataManager.Instance();
        private readonly CardSourceTable _group;

        static MobileSyncJobTests()
        {
            // The device manager looks for its device once, when it is first used.
            Directory.CreateDirectory(DeviceFolder);
            // Set in the static constructor so the variable is in place before any test touches
            // the device manager.
            Environment.SetEnvironmentVariable("DALLADEX_MOBILE_DEVICE", DeviceFolder);
        }

        public MobileSyncJobTests()
        {
            // Empties the device folder between tests but keeps the folder the variable names.
            foreach (var folder in Directory.GetDirectories(DeviceFolder)) Directory.Delete(folder, true);
            // An edition whose groups may keep their records in a database of their own.
            new Vb6Features().Initialize((int)Product.LobbyTrack, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
            // Reset clears the server singleton before it is given this test's connection.
            _server.Reset();
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            // Each connection value comes from its environment variable when that is set,
            // otherwise from a local default.
            info.DataSource = Setting("DALLADEX_MYSQL_HOST", "127.0.0.1");
            info.DatabaseName = Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test");
            info.UserId = Setting("DALLADEX_MYSQL_USER", "dalladex");
            info.Password = Setting("DALLADEX_MYSQL_PASSWORD", "dalladex");
            _server.ConnectionInfo = info;
            var user = Add(new UserTable { UserName = "sync" + _key });
            // The user's content needs the row's ID, which exists only after Insert, so the row is
            // inserted, given its content and then updated.
            user.Content = new UserAccountInfo(user.Id.Value, user.UserName, "pw").WriteClassToByteArray();
            _server.Update(user);
            Assert.True(_server.Login(user.UserName, "pw"));

            // The group: its customer table with a photo and a room field that the handheld may change.
            Sql(_customerFile, "CREATE TABLE Visitors (BadgeNo VARCHAR(20) PRIMARY KEY, LastName VARCHAR(50), Room VARCHAR(20), Photo BLOB)");
            // @p0 is bound to an 880 by 400 PNG. B2 has no photo, so exports also meet a null
            // photo.
            Sql(_customerFile, "INSERT INTO Visitors (BadgeNo, LastName, Room, Photo) VALUES ('B1', 'Lovelace', 'R1', @p0), ('B2', 'Hopper', 'R2', NULL)", Photo(880, 400));
            // The group contents name BadgeNo as the record ID, Photo as the photo field and Room
            // as the only manual update field, in an array whose bounds are 1 to 1.
            var contents = "<CardSource><Name>Visitors " + _key + "</Name><PGKeyFields><IDField>BadgeNo</IDField></PGKeyFields><OptionsPGTrack>" +
                           "<BlockName>PhotoCaptureOptions</BlockName><Block><DatabaseFieldName>Photo</DatabaseFieldName></Block><ManualUpdateFieldsOnFixedAssetPresent>" +
                           "<Array><LBound>1</LBound><UBound>1</UBound><ManualUpdateFieldsOnFixedAssetPresent1>Room</ManualUpdateFieldsOnFixedAssetPresent1></Array>" +
                           "</ManualUpdateFieldsOnFixedAssetPresent></OptionsPGTrack></CardSource>";
            // The document points the group at the SQLite file by database type number and
            // connection string, with Visitors as the table and BadgeNo as its primary key.
            var document = "<JDOSession><Address><DBType>" + (int)DatabaseType.Sqlite + "</DBType><ConnectionSettings>Data Source=" + _customerFile +
                           "</ConnectionSettings></Address><Command><SelectStatement><SelectTableChoice><TableList>Visitors</TableList><PrimaryKey>BadgeNo" +
                           "</PrimaryKey></SelectTableChoice></SelectStatement></Command></JDOSession>";
            _group = Add(new CardSourceTable { Name = "Visitors " + _key, Contents = contents.StringToDalladexBlob(), Document = document.StringToDalladexBlob() });
            // The tests below work on this loaded group, so the load must succeed.
            Assert.True(_server.LoadCardSource(_group.Id));
        }

        public void Dispose()
        {
            // Log rows that the imports write for this group are removed by CardSourceID first,
            // because they didn't go through Add.
            foreach (var table in new IMapsToTable[] { new LogPersonTable { CardSourceId = _group.Id }, new LogAttendanceTable { CardSourceId = _group.Id } })
            {
                _server.Delete(table, new List<string> { "CardSourceID" });
            }
            _added.Reverse();
            _added.ForEach(row => _server.Delete(row));
            _server.Logout();
            _server.Reset();
            // Pooled SQLite connections keep the file open, and clearing them lets File.Delete
            // remove it.
            SQLiteConnection.ClearAllPools();
            File.Delete(_customerFile);
        }

        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>
        /// Insert gives the row its ID, which callers read right after this returns.
        /// </summary>
        private T Add<T>(T row) where T : IMapsToTable
        {
            _server.Insert(row);
            _added.Add(row);
            return row;
        }

        /// <summary>
        /// A blank bitmap saved as PNG gives image bytes of a known size.
        /// </summary>
        private static byte[] Photo(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static DataTable Sql(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                table.Load(command.ExecuteReader());
                return table;
            }
        }

        /// <summary>A file of the device app's folder in the device's Application Data (or Program Files).</summary>
        private static string OnDevice(string name, string specialFolder = "Application Data")
        {
            // The path is the device folder, then the special folder, then the app's folder name
            // as the device manager gives it.
            return Path.Combine(DeviceFolder, specialFolder, MobileDeviceManager.Instance().DeviceAppFolderName, name);
        }

        /// <summary>An empty device database, from the schema that 092 ships.</summary>
        private static string DeviceDatabase(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The schema script is next to the MobileSync assembly and runs as a single command
            // through Sql.
            Sql(file, File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(MobileDataManager).Assembly.Location), "MobileVeldaVio.sql")));
            return file;
        }

        /// <summary>The device app as installed: its empty database in its program folder.</summary>
        private static void InstallApp()
        {
            // The installed, empty database sits under Program Files. The copies that exports
            // write and imports read sit under Application Data.
            DeviceDatabase(OnDevice(MobileDataManager.DeviceVeldaVioDatabaseName, "Program Files"));
        }

        /// <summary>Runs the action on the first visible open form that matches, once the modal call that follows shows it.</summary>
        private static void WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            // A WinForms timer ticks on the UI thread, so it still fires while the modal call that
            // follows runs its message loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // LastOrDefault takes the newest matching form. Until one is visible, each tick
                // returns and waits another 100 ms.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // Disposed before the action runs, so a modal dialog opened by the action gets no
                // second tick from this timer.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Answers the next message box with the button given and hands on its title and text.</summary>
        private static void WhenMessageBox(string button, Action<string> read)
        {
            WhenShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                // The message text comes from the box's private msgbox_text field through
                // reflection. The title and text are joined with ': ', as the expected strings
                // below show.
                var text = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                // Captions may carry an '&' accelerator, which is stripped before the comparison.
                box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                read(text);
            });
        }

        /// <summary>
        /// Presses the main view's export or import button for the loaded group (on a device that has a location) and answers the
        /// result that the sync task shows, then closes its status window.
        /// </summary>
        private static string RunSyncTask(string button)
        {
            // A sync-info file with location 1 stands for a device that has a location.
            Directory.CreateDirectory(Path.GetDirectoryName(OnDevice("sync-info.xml")));
            File.WriteAllText(OnDevice("sync-info.xml"), "<syncInfo><syncInfoItem key=\"currentLocationId\" value=\"1\" /></syncInfo>");
            using (var window = new Form())
            {
                var view = new MobileSyncMainViewControl();
                window.Controls.Add(view);
                window.Show();
                // Init runs once the view sits on a shown form.
                view.Init();
                string result = null;
                // The handler is registered before the click because PerformClick doesn't return
                // until the task's dialogs are closed. After the message box, the status window is
                // awaited and closed.
                WhenMessageBox("OK", text =>
                {
                    result = text;
                    WhenShown(f => f is StatusWindow, statusWindow => statusWindow.Close());
                });
                ((Button)view.Controls.Find(button, true).Single()).PerformClick();
                // The result is null if no message box appeared.
                return result;
            }
        }

        [Fact]
        public void ExportsTheGroupWithItsFiltersRecordsAndPhotosToTheDevice()
        {
            // The installed app's empty database must exist in Program Files before the export.
            InstallApp();
            Add(new FilterTable { CardSourceId = _group.Id, FilterData = new RecordFilter { Name = "Staff" } });

            var result = RunSyncTask("ExportButton");

            Assert.Equal("Data Sync Successful: Data was exported to the mobile device successfully.", result);
            var device = OnDevice(MobileDataManager.DeviceVeldaVioDatabaseName);
            Assert.Equal("Visitors " + _key, Sql(device, "SELECT Name FROM resCardSource WHERE ID = " + _group.Id).Rows[0][0]);
            Assert.Equal("Staff", Sql(device, "SELECT Name FROM resFilter WHERE CardSourceId = " + _group.Id).Rows[0][0]);
            // Customer records go to a separate SQLite file named after the group's ID.
            var records = Sql(OnDevice("mobile-customer-" + _group.Id + ".sqlite"), "SELECT BadgeNo, LastName, Photo FROM Visitors ORDER BY BadgeNo");
            Assert.Equal(new object[] { "B1", "Lovelace", "B2", "Hopper" }, records.Rows.Cast<DataRow>().SelectMany(row => new[] { row[0], row[1] }));
            // The photo fits into 440 x 200, wider than high.
            using (var photo = Image.FromStream(new MemoryStream((byte[])records.Rows[0][2])))
            {
                Assert.Equal(new Size(440, 200), photo.Size);
            }
            // B2's null photo stays null on the device.
            Assert.Equal(DBNull.Value, records.Rows[1][2]);

            var syncInfo = File.ReadAllText(OnDevice("sync-info.xml"));
            // sync-info.xml lists the group by ID and display name, with a record count of 2.
            Assert.Contains("id=\"" + _group.Id + "\" displayName=\"Visitors " + _key + "\" recordCount=\"2\"", syncInfo);
            // The sync lock file is gone once the export has finished.
            Assert.False(File.Exists(OnDevice("sync.lock")));
        }

        [Fact]
        public void AGroupWhoseRecordKeyRepeatsIsNotExported()
        {
            InstallApp();
            // The table is rebuilt without a primary key, so two rows can share BadgeNo 'B1'.
            Sql(_customerFile, "DROP TABLE Visitors");
            Sql(_customerFile, "CREATE TABLE Visitors (BadgeNo VARCHAR(20), LastName VARCHAR(50), Room VARCHAR(20), Photo BLOB)");
            Sql(_customerFile, "INSERT INTO Visitors (BadgeNo, LastName) VALUES ('B1', 'Lovelace'), ('B1', 'Hopper')");

            var result = RunSyncTask("ExportButton");

            Assert.Equal("Data Sync Error: Unable to export records. The database field, 'BadgeNo', is designated as the unique record identifier field " +
                         "but contains duplicate values. Remove any duplicate values and try again.", result);
            // No customer file is written when the duplicate check fails.
            Assert.False(File.Exists(OnDevice("mobile-customer-" + _group.Id + ".sqlite")));
        }

        /// <summary>The device's log in its database, as the device app writes it.</summary>
        private void LogOnDevice(string file, string holder, int action, DateTime time, int flag = 0)
        {
            // Writes one log entry for this group, with the given holder, action, time and flag.
            Sql(file, "INSERT INTO logPerson (ActionID, DateOfEvent, CardSourceID, CardHolderID, FlagID) VALUES (@p0, @p1, @p2, @p3, @p4)",
                action, time, _group.Id, holder, flag);
        }

        private IEnumerable<string> Attendance(string holder)
        {
            // Each attendance row becomes 'HH:mm-HH:mm=hours', sorted, so an open check-in prints
            // with an empty out time and empty hours, like '08:00-='.
            return _server.GetRecordList<LogAttendanceTable, LogAttendance>(new LogAttendanceTable { CardSourceId = _group.Id, CardHolderId = holder },
                    new List<string> { "CardSourceID", "CardHolderID" }, true, null)
                .Select(row => $"{row.DateIn:HH:mm}-{row.DateOut:HH:mm}={row.HoursWorked}").OrderBy(s => s);
        }

        [Fact]
        public void ImportsTheDeviceLogWithItsAttendanceAndTheManualUpdates()
        {
            // This database is under Application Data, where the import reads it, so no app
            // install is needed.
            var device = DeviceDatabase(OnDevice(MobileDataManager.DeviceVeldaVioDatabaseName));
            var day = DateTime.Today.AddDays(-1);
            // Action 4 at 08:00 and action 5 at 16:00 the day before pair into one attendance row
            // of 8 hours.
            LogOnDevice(device, "B1", 4, day.AddHours(8));
            LogOnDevice(device, "B1", 5, day.AddHours(16));
            // A Room change for B2, held as ManualUpdateField1 because Room is the first manual
            // update field in the group's contents.
            Sql(device, "INSERT INTO ActivitySessionSyncItem (CardSourceId, ItemPrimaryKey, ManualUpdateField1) VALUES (@p0, 'B2', 'R9')", _group.Id);

            var result = RunSyncTask("ImportButton");

            Assert.Equal("Data Sync Successful: Data was imported from the mobile device successfully.", result);
            Assert.Equal(2, _server.GetRecordList<LogPersonTable, LogPerson>(new LogPersonTable { CardSourceId = _group.Id }, new List<string> { "CardSourceID" }, true, null).Count());
            Assert.Equal(new[] { "08:00-16:00=8" }, Attendance("B1"));
            // The manual update is written back into the customer file.
            Assert.Equal("R9", Sql(_customerFile, "SELECT Room FROM Visitors WHERE BadgeNo = 'B2'").Rows[0][0]);
            // The device keeps no imported entry.
            Assert.Equal(0L, Sql(device, "SELECT COUNT(*) FROM logPerson").Rows[0][0]);
            Assert.Equal(0L, Sql(device, "SELECT COUNT(*) FROM ActivitySessionSyncItem").Rows[0][0]);
        }

        [Fact]
        public void SetsTheDeviceLocationAndRemovesItsLogAndData()
        {
            // A location with a unique name that the options dialog can pick out by ID.
            var gate = Add(new LocationTable { Name = "Gate " + _key });
            var device = DeviceDatabase(OnDevice(MobileDataManager.DeviceVeldaVioDatabaseName));
            LogOnDevice(device, "B1", 4, DateTime.Now);
            // A log row for another group ID, which the removal of the current group's log must
            // leave in place.
            Sql(device, "INSERT INTO logPerson (CardSourceID, CardHolderID) VALUES (-5, 'other group')");
            using (var options = new MobileDeviceOptionsForm())
            {
                options.Init();
                options.Show();
                ((ComboBox)options.Controls.Find("LocationComboBox", true).Single()).SelectedItem =
                    ((ComboBox)options.Controls.Find("LocationComboBox", true).Single()).Items.Cast<DalladexKeyValuePair<int, string>>().Single(l => l.Key == gate.Id);
                ((Button)options.Controls.Find("OkButton", true).Single()).PerformClick();
                // OK writes the chosen location's ID and name into the device's sync-info.xml.
                Assert.Contains("<syncInfoItem key=\"currentLocationId\" value=\"" + gate.Id + "\" />", File.ReadAllText(OnDevice("sync-info.xml")));
                Assert.Contains("displayName=\"Gate " + _key + "\"", File.ReadAllText(OnDevice("sync-info.xml")));
                Assert.Equal(gate.Id, MobileSyncServices.Instance().GetMobileDeviceLocationId());

                // OK hides the dialog; opened again, it removes the group's log (not the other group's), then all the app's data.
                options.Show();
                string result = null;
                // The outer handler answers Yes to the confirmation and then waits for the OK box
                // that follows.
                WhenMessageBox("Yes", question => WhenMessageBox("OK", text => result = text));
                ((Button)options.Controls.Find("DeleteLogButton", true).Single()).PerformClick();
                Assert.Equal("Current Log Data Removed Successfully: Log data for current group was removed from the mobile device.", result);
                Assert.Equal("other group", Sql(device, "SELECT CardHolderID FROM logPerson").Rows.Cast<DataRow>().Single()[0]);

                WhenMessageBox("Yes", question => WhenMessageBox("OK", text => result = text));
                ((Button)options.Controls.Find("DeleteAllDataButton", true).Single()).PerformClick();
                Assert.Equal("All Application Data Removed Successfully: All application data was removed from the mobile device.", result);
                // Deleting all data removes the app's folder, along with the database in it.
                Assert.False(Directory.Exists(Path.GetDirectoryName(device)));
            }
        }

        [Fact]
        public void DeletingADirectoryOnTheDeviceRemovesThatDirectoryOnly()
        {
            var other = Path.Combine(DeviceFolder, "Application Data", "Other");
            Directory.CreateDirectory(Path.Combine(other, "Sub"));
            File.WriteAllText(Path.Combine(other, "Sub", "notes.txt"), "kept elsewhere");
            Directory.CreateDirectory(Path.GetDirectoryName(OnDevice("sync-info.xml")));
            File.WriteAllText(OnDevice("sync-info.xml"), "<syncInfo />");

            // Removes the named folder and its contents under the special folder, and leaves the
            // app's own folder alone.
            Assert.True(MobileDeviceManager.Instance().DeleteDirectory(System.Devices.SpecialFolder.ApplicationData, "Other"));

            Assert.False(Directory.Exists(other));
            Assert.True(File.Exists(OnDevice("sync-info.xml")));
        }

        [Fact]
        public void AttendancePairsEachCheckOutWithTheNearestOpenCheckInAndSplitsAPunchThatAnEventFallsIn()
        {
            // The import reads straight from a temporary file, without the UI or any copy from the
            // device.
            var file = DeviceDatabase(Path.Combine(Path.GetTempPath(), "dalladex-092-" + _key + ".sqlite"));
            var day = DateTime.Today.AddDays(-2);
            // A: a punch 8-12, then a check-in inside it. B: two check-ins, then a check-out. D: the check-out comes first.
            LogOnDevice(file, "A", 4, day.AddHours(8));
            LogOnDevice(file, "A", 5, day.AddHours(12));
            LogOnDevice(file, "A", 6, day.AddHours(10));
            LogOnDevice(file, "B", 4, day.AddHours(7));
            LogOnDevice(file, "B", 8, day.AddHours(9));
            LogOnDevice(file, "B", 7, day.AddHours(17));
            LogOnDevice(file, "D", 5, day.AddHours(17));
            LogOnDevice(file, "D", 4, day.AddHours(9));
            // C: a newer entry with the same flag takes it over from the older one.
            LogOnDevice(file, "C", 1, day.AddHours(8), 2);
            LogOnDevice(file, "C", 1, day.AddHours(9), 2);
            long imported = 0, total = 0;

            // Ten entries are logged in all (three each for A and B, two each for D and C), so
            // both counters come back as 10.
            var result = MobileDataManager.Instance().ImportLogDataFromTemporaryMobileVeldaVio(file, ref imported, ref total, 0, _group.Id.Value);

            SQLiteConnection.ClearAllPools();
            File.Delete(file);
            Assert.Equal(MobileDataManager.ResultCodes.Success, result);
            Assert.Equal(new[] { 10L, 10L }, new[] { imported, total });
            // A's 8 to 12 punch is split at the 10:00 event: the 08:00 check-in is left open, and
            // 10 to 12 counts 2 hours.
            Assert.Equal(new[] { "08:00-=", "10:00-12:00=2" }, Attendance("A"));
            // B's 17:00 check-out pairs with the nearer 09:00 check-in for 8 hours. The 07:00
            // check-in stays open with 0 hours.
            Assert.Equal(new[] { "07:00-=0", "09:00-17:00=8" }, Attendance("B"));
            // D still pairs although its check-out was logged first, so the pairing follows event
            // times rather than log order.
            Assert.Equal(new[] { "09:00-17:00=8" }, Attendance("D"));
            // Both of C's rows reach the server, but flag 2 stays only on the newer one and the
            // older one shows flag 1.
            Assert.Equal(new[] { "08:1", "09:2" }, _server.GetRecordList<LogPersonTable, LogPerson>(new LogPersonTable { CardSourceId = _group.Id, CardHolderId = "C" },
                new List<string> { "CardSourceID", "CardHolderID" }, true, null).Select(row => $"{row.DateOfEvent:HH}:{row.FlagId}").OrderBy(s => s));
        }

        /// <summary>The group's records cannot be saved while another connection writes to the copy.</summary>
        [Fact]
        public void SavingTheGroupToACopyThatIsLockedFails()
        {
            // The group's own row, read back from the server, is the record set to save.
            var records = _server.GetTableRecords(CardSourceTable.TableName, CardSourceTable.ColumnId,
                new List<FilterCriteria> { new FilterCriteria(CardSourceTable.ColumnId, DalladexCompareMethod.Equal, _group.Id) }, null);
            var file = DeviceDatabase(Path.Combine(Path.GetTempPath(), "dalladex-092-" + _key + ".sqlite"));
            var manager = MobileDataManager.Instance();
            MobileDataManager.ResultCodes result;

            using (var other = new SQLiteConnection("Data Source=" + file))
            {
                other.Open();
                // The save runs while a second connection holds an open transaction on the same
                // file, and it must report Failed.
                using (other.BeginTransaction())
                {
                    result = manager.SaveRecordsToTemporaryDatabase(records, new CardSourceTable(), manager.ConvertRecordToCardSourceRecord, null,
                                                                    new SqliteConnectionInfo { DataSource = file }, out _, out _);
                }
            }

            SQLiteConnection.ClearAllPools();
            File.Delete(file);
            Assert.Equal(MobileDataManager.ResultCodes.Failed, result);
        }

        [Fact]
        public void AnEmptyDeviceHasNoLocationTakesNoSyncAndStaysEmpty()
        {
            var services = MobileSyncServices.Instance();

            // On an empty device the location is -1, the app isn't running, and no sync lock can
            // be created.
            Assert.Equal(-1, services.GetMobileDeviceLocationId());
            Assert.False(services.IsMobileAppRunning());
            Assert.False(services.CreateSyncLock());
            // Export and import both stop at copying the database from the device.
            Assert.Equal(MobileSyncServices.ErrorCodes.UnableToCopyDatabaseFromDevice, services.ExportDataToDevice(false, false));
            Assert.Equal(MobileSyncServices.ErrorCodes.UnableToCopyDatabaseFromDevice, services.ImportDataFromDevice(_group.Id.Value, "Visitors"));
            services.DeleteSyncLock();
            // None of these calls leaves anything in the device folder.
            Assert.Empty(Directory.GetFileSystemEntries(DeviceFolder));
        }

        [Fact]
        public void TheMainFormShowsTheDeviceAndTheGroups()
        {
            string device = null, groups = null, selected = null;
            // The handler reads the device name and the list of groups, then closes the form so
            // that ShowUi can return.
            WhenShown(f => f is MobileSyncMainForm, form =>
            {
                device = form.Controls.Find("DeviceNameLabel", true).Single().Text;
                var groupComboBox = (ComboBox)form.Controls.Find("GroupComboBox", true).Single();
                groups = string.Join(",", groupComboBox.Items.Cast<object>());
                selected = groupComboBox.SelectedItem?.ToString();
                form.Close();
            });

            // The caller's user and group, not what was loaded before; a wrong password opens no form.
            _server.Logout();
            // A wrong password returns false without showing the form. The right one opens it, and
            // the handler above closes it.
            Assert.False(new MobileSyncVb6Connector().ShowUi(_group.Id.Value, "sync" + _key, "wrong"));
            Assert.True(new MobileSyncVb6Connector().ShowUi(_group.Id.Value, "sync" + _key, "pw"));

            // The device name shown is the name of the device folder.
            Assert.Equal(Path.GetFileName(DeviceFolder), device);
            Assert.Contains("Visitors " + _key, groups);
            Assert.Equal("Visitors " + _key, selected);
        }
    }
}
