/*
 * Drives the image capture options dialog through its own controls and checks what the options
 * object keeps. Each test registers a Dialogs.WhenShown or Messages.CloseWhenShown callback before
 * the modal call, because ShowConfigurationDialog blocks until the form closes, and the WinForms
 * timer behind the callback ticks inside that modal message loop. Accepted settings are written
 * with WriteObject, read into a fresh object with ReadObject, and checked there. AreSettingsValid
 * is checked against two comma-separated field lists.
 */
using System.Linq;
using System.Windows.Forms;
using Dalladex.Imaging;
using Dalladex.Imaging.CaptureOptions;
using Dalladex.Imaging.CaptureOptions.Views;
using Dalladex.Tests.ImagePath;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    internal static class Messages
    {
        /// <summary>Closes the message box with this caption once it is shown, and counts it.</summary>
        public static void CloseWhenShown(string caption, System.Action shown)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Matches only a visible form whose title equals the caption exactly.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption);
                if (box == null) return;
                timer.Dispose();
                // The count is taken before the box closes, so the code that showed the box is
                // still blocked when shown runs.
                shown();
                box.Close();
            };
            timer.Start();
        }
    }

    public class CaptureOptionsTests
    {
        [Fact]
        public void OptionsSetInTheDialogAreKeptAndShownAgain()
        {
            var options = new VbImageCaptureOptions();
            // Registered first because the callback runs on a timer tick inside the modal loop
            // that the call below opens.
            Dialogs.WhenShown<ImageCaptureOptionsForm>(form =>
            {
                Dialogs.Find<RadioButton>(form, "rbSaveFile").Checked = true;
                Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked = true;
                Dialogs.Find<TextBox>(form, "txtFilePath").Text = @"C:\Photos\<<BadgeId>>";
                Dialogs.Find<CheckBox>(form, "chkSavePathInTextField").Checked = true;
                Dialogs.Find<ComboBox>(form, "cbPathField").SelectedItem = "PhotoPath";
                form.AcceptButton.PerformClick();
            });
            // True means the dialog was closed with OK.
            Assert.True(options.ShowConfigurationDialog(CaptureImageType.Photo, "Photo", "BadgeId,PhotoPath"));

            var xml = options.WriteObject();
            // 1 is SaveToFile in the stored XML. The last test reads 0 as SaveToDatabase and 2 as
            // DoNotSave.
            Assert.Contains("<ImageSaveOption>1</ImageSaveOption>", xml);
            // A fresh object shows that the values come from the XML alone, not from the object
            // the dialog edited.
            var kept = new VbImageCaptureOptions();
            kept.ReadObject(xml);
            Assert.Equal(ImageSaveOption.SaveToFile, kept.GetImageSaveOption());
            Assert.Equal("PhotoPath", kept.GetDatabaseFieldName());
            Assert.True(kept.GetAutoGenerateImagePath() && kept.GetSaveImagePathInDb() && kept.DoSettingsUseDatabaseField());
            Assert.Equal(@"C:\Photos\<<BadgeId>>", kept.GetImagePathOptions().GetStoredPath());
            Assert.True(kept.AreSettingsValid("Photo", "BadgeId,PhotoPath"));

            // Shown again, the dialog opens on the kept choice; a change that is cancelled is not kept.
            var shownKept = false;
            Dialogs.WhenShown<ImageCaptureOptionsForm>(form =>
            {
                // Read before the change, so it reflects what the dialog loaded from kept.
                shownKept = Dialogs.Find<RadioButton>(form, "rbSaveFile").Checked
                            && (string)Dialogs.Find<ComboBox>(form, "cbPathField").SelectedItem == "PhotoPath";
                Dialogs.Find<RadioButton>(form, "rbSaveDB").Checked = true;
                form.CancelButton.PerformClick();
            });
            // Cancel makes the call return false and leaves kept's values as they were.
            Assert.False(kept.ShowConfigurationDialog(CaptureImageType.Photo, "Photo", "BadgeId,PhotoPath"));
            Assert.True(shownKept);
            Assert.Equal(ImageSaveOption.SaveToFile, kept.GetImageSaveOption());
        }

        [Fact]
        public void OkKeepsTheDialogOpenUntilAFileSaveSaysWhereAndAFolderPathIsGiven()
        {
            var stillOpen = 0;
            var folderMissing = 0;
            Dialogs.WhenShown<ImageCaptureOptionsForm>(form =>
            {
                // Save to file with no location chosen: OK does not close the form.
                Dialogs.Find<RadioButton>(form, "rbSaveFile").Checked = true;
                form.AcceptButton.PerformClick();
                if (form.Visible) stillOpen++;

                // With automatic saving on but no folder path, OK shows the Folder Path Missing
                // box. That box blocks inside PerformClick until the callback registered just
                // before the click closes it.
                Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked = true;
                Messages.CloseWhenShown("Folder Path Missing", () => folderMissing++);
                form.AcceptButton.PerformClick();
                if (form.Visible) stillOpen++;
                // Cancel ends the modal call, which then returns false.
                form.CancelButton.PerformClick();
            });
            var options = new VbImageCaptureOptions();
            Assert.False(options.ShowConfigurationDialog(CaptureImageType.Signature, "Signature", "PhotoPath"));
            Assert.Equal(2, stillOpen);
            Assert.Equal(1, folderMissing);
            // Nothing was accepted, so the new object keeps its starting choice, save to database.
            Assert.Equal(ImageSaveOption.SaveToDatabase, options.GetImageSaveOption());
        }

        [Fact]
        public void StoredSettingsAreValidOnlyWhenTheirFieldsAreThereAndAGeneratedNameHasAPath()
        {
            var options = new VbImageCaptureOptions();
            options.ReadObject("<ImageSaveOptions><ImageSaveOption>0</ImageSaveOption><DatabaseFieldName>Photo</DatabaseFieldName></ImageSaveOptions>");
            Assert.Equal(ImageSaveOption.SaveToDatabase, options.GetImageSaveOption());
            // Valid because Photo is an entry of the first list.
            Assert.True(options.AreSettingsValid("Signature,Photo", "PhotoPath"));
            Assert.False(options.AreSettingsValid("Signature, Photo", "Photo"));

            // Saving to file with neither the path stored in the database nor a generated name is
            // not valid.
            options.ReadObject("<ImageSaveOptions><ImageSaveOption>1</ImageSaveOption><SaveImagePathInDB>False</SaveImagePathInDB><AutoGenerateImagePath>False</AutoGenerateImagePath></ImageSaveOptions>");
            Assert.False(options.AreSettingsValid("Photo", "Photo"));
            // A generated name with an empty format is not valid either, and no database field is
            // in use.
            options.ReadObject("<ImageSaveOptions><AutoGenerateImagePath>True</AutoGenerateImagePath><AutonameFormat></AutonameFormat></ImageSaveOptions>");
            Assert.False(options.AreSettingsValid("Photo", "Photo"));
            Assert.False(options.DoSettingsUseDatabaseField());

            options.ReadObject("<ImageSaveOptions><ImageSaveOption>2</ImageSaveOption></ImageSaveOptions>");
            Assert.Equal(ImageSaveOption.DoNotSave, options.GetImageSaveOption());
            // Not saving needs no fields, so even null lists pass.
            Assert.True(options.AreSettingsValid(null, null));
        }
    }
}
