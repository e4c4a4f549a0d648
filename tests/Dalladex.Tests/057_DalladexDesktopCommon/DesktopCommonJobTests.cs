/*
 * Checks how the desktop start logs in to a MySQL-type server and loads a card source, and how the
 * open, save and field-chooser dialogs return what the user picks. The start test writes the
 * server address into a temporary program folder and creates its own user, card source and
 * location rows. It deletes those rows in a finally block. Each dialog test first arms a WinForms
 * timer with WhenShown and then makes the blocking modal call. The dialog's message loop fires the
 * timer, which finds the shown form and accepts or closes it. The collection attribute stops xUnit
 * from running these tests in parallel with others that use the same program data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views.Database;
using Dalladex.Tests.LocalApplicationData;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;
using Usage = Dalladex.Desktop.Common.Services.CommonDialogHelpers.CommonDialogUsage;

namespace Dalladex.Tests.DesktopCommon
{
    /// <summary>057's jobs: the start through Vb6App on the visitor server (MariaDB), and the WinForms dialogs under Mono.</summary>
    [Collection("Program data folder")]
    public class DesktopCommonJobTests
    {
        /// <summary>
        /// An unset environment variable gives null, so the default is used, letting a machine
        /// point the test at another server without code changes.
        /// </summary>
        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>Runs the action on the open form of type T once the modal call that follows has shown it.</summary>
        private static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A WinForms timer ticks only while this thread pumps messages, and the modal call
            // that follows does that; so the action always runs inside the dialog's own loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Until the dialog is visible this finds nothing and the tick returns, so the
                // search repeats every 100 ms until the form appears.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // The timer is disposed before the action runs, so the action fires exactly once
                // even if it opens or closes other forms.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static void Accept(Form form)
        {
            // Clicks the form's accept button as pressing Enter would, closing the dialog with its
            // confirming result.
            form.AcceptButton.PerformClick();
        }

        [Fact]
        public void TheProgramStartsFromItsFolderOnTheVisitorServerLogsInAndThenLoadsACardSource()
        {
            // Eight hex characters from a new GUID make the row names unique, so leftovers from
            // another run cannot match these assertions.
            var key = Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var folder = new ProgramFolder())
            {
                // The installation's local settings name the visitor server: MariaDB through the code's MySQL connection.
                folder.AddRegistryRow("CompanyAddress", "<Address><DatabaseType>7</DatabaseType><Location>" + Setting("DALLADEX_MYSQL_HOST", "127.0.0.1") +
                    "</Location><Database>" + Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test") + "</Database><Login>" + Setting("DALLADEX_MYSQL_USER", "dalladex") +
                    "</Login><Password>" + Setting("DALLADEX_MYSQL_PASSWORD", "dalladex").EncryptString() + "</Password></Address>", null);
                var server = VeldaVioDataManager.Instance();
                // The data manager is a shared instance, so any session from an earlier test is
                // ended first; otherwise the loads expected to fail below could succeed.
                server.Logout();

                IVb6App app = new Vb6App();
                // Init reads the address row written above; the next two assertions confirm the
                // type and host came from it.
                app.Init(AppFolderPaths.GetExeFolder());
                Assert.Equal(DatabaseType.MySql, ApplicationServices.GetVeldaVioDatabaseType());
                Assert.Equal(Setting("DALLADEX_MYSQL_HOST", "127.0.0.1"), ApplicationServices.GetVeldaVioLocation());

                var user = new UserTable { UserName = "clerk" + key, FullName = "Front Desk" };
                // The user is inserted before its account content is built because UserAccountInfo
                // needs the Id that the insert assigns; Update then stores the content.
                server.Insert(user);
                user.Content = new UserAccountInfo(user.Id.Value, user.UserName, "s3cret").WriteClassToByteArray();
                server.Update(user);
                var cardSource = new CardSourceTable { Name = "Lobby " + key, Contents = ("<CardSource><Name>Lobby " + key + "</Name></CardSource>").StringToDalladexBlob() };
                server.Insert(cardSource);
                var location = new LocationTable { Name = "Gate " + key };
                server.Insert(location);
                try
                {
                    // The order matters: loading fails with no session, a wrong password fails and
                    // still leaves loading refused, and only after the right password does the
                    // same load succeed.
                    Assert.False(app.LoadCardSource(cardSource.Id.Value));
                    Assert.False(app.LogInToVeldaVio(user.UserName, "wrong"));
                    Assert.False(app.LoadCardSource(cardSource.Id.Value));
                    Assert.True(app.LogInToVeldaVio(user.UserName, "s3cret"));
                    Assert.True(app.LoadCardSource(cardSource.Id.Value));
                    Assert.Equal("Lobby " + key, server.SelectedCardSource.Name);

                    // Both lookups are dictionaries keyed by row Id, so they also show the
                    // logged-in session can read the rows just created.
                    Assert.Equal("Gate " + key, ApplicationServices.GetLocations()[location.Id.Value]);
                    Assert.Equal("Lobby " + key, ApplicationServices.GetCardSources()[cardSource.Id.Value]);
                }
                finally
                {
                    // Runs even when an assertion fails, so the test rows do not stay on the
                    // shared server.
                    server.Logout();
                    server.Delete(location);
                    server.Delete(cardSource);
                    server.Delete(user);
                }
            }
        }

        [Fact]
        public void TheOpenAndSaveDialogsStartInTheGivenFolderAndReturnThePathAndTheExtensionChosen()
        {
            // A new folder under the temp path per run keeps the dialogs away from real files; the
            // finally block deletes it recursively.
            var folder = Path.Combine(Path.GetTempPath(), "DalladexDialogs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The file is created so the open dialog has an existing file to return for the
            // default name.
            File.WriteAllText(Path.Combine(folder, "visitors.csv"), "Name");
            try
            {
                IVbCommonDialogHelper helper = new VbCommonDialogHelper();
                // The accept is armed before the call because ShowOpenFileDialog blocks until the
                // dialog closes.
                WhenShown<Form>(Accept);
                Assert.Equal(Path.Combine(folder, "visitors.csv"), helper.ShowOpenFileDialog(Usage.ImportFileDialog, folder, "visitors.csv"));

                WhenShown<Form>(dialog => dialog.Close());
                // Closing the dialog without accepting makes the open call return an empty string,
                // not null.
                Assert.Equal(string.Empty, helper.ShowOpenFileDialog(Usage.ImportFileDialog, folder, "visitors.csv"));

                // The extension asked for picks the second filter (tab-delimited text), which names the file.
                var extension = "txt";
                // The extension goes in by ref to choose the filter and comes back as the one
                // chosen; cancelled reports whether the user backed out.
                bool cancelled;
                var title = string.Empty;
                WhenShown<Form>(dialog =>
                {
                    title = dialog.Text;
                    Accept(dialog);
                });
                // Accepting the default gives folder plus "export" plus the chosen extension, here
                // export.txt, with the extension left as "txt".
                Assert.Equal(Path.Combine(folder, "export.txt"), helper.ShowSaveFileDialog(Usage.ExportFileDialog, folder, "export", ref extension, out cancelled));
                Assert.Equal("Save File As", title);
                Assert.False(cancelled);
                Assert.Equal("txt", extension);

                WhenShown<Form>(dialog => dialog.Close());
                // A closed save dialog returns an empty string and sets cancelled, while the
                // extension passed in is still "txt" from the accepted call.
                Assert.Equal(string.Empty, helper.ShowSaveFileDialog(Usage.ExportFileDialog, folder, "export", ref extension, out cancelled));
                Assert.True(cancelled);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheFieldChooserReturnsTheFieldPickedAndNothingWhenCancelled()
        {
            var fields = new[] { "LastName", "FirstName", "Company" };
            string title = null, firstSelected = null;
            // The callback captures the title and the starting selection before changing it, so
            // the assertions below see what the form opened with.
            WhenShown<ChooseDbFieldForm>(form =>
            {
                title = form.Text;
                firstSelected = form.SelectedField;
                form.SelectedField = "Company";
                Accept(form);
            });
            Assert.Equal("Company", ChooseDbFieldForm.ShowDialogView(fields, DatabaseFieldListMode.Insert));
            // The form opens with the first field of the list selected, and the Insert mode sets
            // its title.
            Assert.Equal(new[] { "Insert Database Field", "LastName" }, new[] { title, firstSelected });

            WhenShown<ChooseDbFieldForm>(form =>
            {
                title = form.Text;
                // Cancelling makes ShowDialogView return an empty string, and Select mode gives
                // the other title.
                form.CancelButton.PerformClick();
            });
            Assert.Equal(string.Empty, ChooseDbFieldForm.ShowDialogView(fields, DatabaseFieldListMode.Select));
            Assert.Equal("Select Database Field", title);
        }
    }
}
