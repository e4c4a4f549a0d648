/*
 * Provides Dialogs, the timer-driven helper the imaging tests use to work modal WinForms dialogs,
 * and uses it to test the save-as image path control. A test registers what to do with a dialog,
 * then clicks the button that opens it. The callback runs inside the modal loop and closes the
 * dialog, so the click returns. The values read back from the control are checked directly, or
 * after a WriteObject and ReadObject round trip through VbImagePathOptions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views.Database;
using Dalladex.Imaging;
using Dalladex.Imaging.ImagePath;
using Dalladex.Imaging.ImagePath.Views;
using Xunit;

namespace Dalladex.Tests.ImagePath
{
    /// <summary>Drives the WinForms dialogs through their own controls once a modal call has shown them.</summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Acts once on the first visible form of type T, then disposes its timer. With T as Form
        /// it matches any visible form, so register it only when the expected dialog will be the
        /// one open.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches every descendant. Single throws unless exactly one control has that name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The field chooser that the Insert Database Field button opens picks the field.</summary>
        public static void ChooseField(string field)
        {
            // Register this before clicking the button that opens the chooser, since the click
            // blocks until the chooser closes.
            WhenShown<ChooseDbFieldForm>(form =>
            {
                form.SelectedField = field;
                form.AcceptButton.PerformClick();
            });
        }
    }

    public class ImagePathTests
    {
        [Fact]
        public void ThePathPickedFromAFolderAndAFieldIsKeptWithTheFileTypeAndQuality()
        {
            using (var control = new SaveAsImagePathCtl())
            {
                control.SetDatabaseColumns(new[] { "LastName", "BadgeId" });
                Dialogs.Find<ComboBox>(control, "cbImgFormat").SelectedItem = "JPEG (.jpg)";
                Dialogs.Find<ComboBox>(control, "cbCompression").SelectedItem = "Good Quality";

                // The folder dialog: the user picks their own folder in its tree.
                Dialogs.WhenShown<Form>(dialog =>
                {
                    var tree = dialog.Controls.OfType<TreeView>().Single();
                    // Nodes[0] is taken as the root. Its child "Personal" is the folder the
                    // assertion expects as the Personal special folder.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                    dialog.AcceptButton.PerformClick();
                });
                Dialogs.Find<Button>(control, "cmdInsertFolder").PerformClick();
                Dialogs.ChooseField("BadgeId");
                // The chosen field is appended after the folder as <<BadgeId>>, following a
                // backslash.
                Dialogs.Find<Button>(control, "cmdInsertDBField").PerformClick();

                var options = new VbImagePathOptions();
                options.SetImagePathOptions(control.ReadValuesFromUi());
                IVbImagePathOptions stored = new VbImagePathOptions();
                // Read into a fresh object through the interface, so the assertions see only what
                // the XML carried.
                stored.ReadObject(options.WriteObject());

                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\<<BadgeId>>", stored.GetStoredPath());
                Assert.Equal(ImageSaveFormat.Jpeg, stored.GetFileType());
                Assert.Equal(ImageSaveQuality.Good, stored.GetVerifiedCompressionMethod());
            }
        }

        [Fact]
        public void NoFolderChosenForAPathThatNamesNoFolderLeavesItAsItWasAndOnlyJpegKeepsItsQuality()
        {
            using (var control = new SaveAsImagePathCtl())
            {
                control.WriteValuesToUi(new ImagePathOptions { StoredPath = "<<BadgeId>>", FileType = ImageSaveFormat.Png, CompressionMethod = ImageSaveQuality.Bad });

                // The folder dialog starts at the path, which names no folder, and opens all the same.
                string startedAt = null;
                Dialogs.WhenShown<Form>(dialog =>
                {
                    // The title is kept only as proof that the dialog opened.
                    startedAt = dialog.Text;
                    dialog.CancelButton.PerformClick();
                });
                Dialogs.Find<Button>(control, "cmdInsertFolder").PerformClick();
                Assert.NotNull(startedAt);

                var options = control.ReadValuesFromUi();
                // Cancelling the folder dialog leaves the path as it was written to the control.
                Assert.Equal("<<BadgeId>>", options.StoredPath);
                Assert.Equal(ImageSaveFormat.Png, options.FileType);
                // Bad was stored with PNG, but the verified method is Normal: only JPEG keeps the
                // chosen quality.
                Assert.Equal(ImageSaveQuality.Normal, options.GetVerifiedCompressionMethod());
            }
        }
    }
}
