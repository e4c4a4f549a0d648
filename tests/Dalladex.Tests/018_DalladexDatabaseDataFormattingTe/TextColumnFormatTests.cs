/*
 * Checks the text column format used by the database layer. It tests the case options applied to
 * values, the image-path setup dialog reached through ShowConfigurationDialog, and the WriteObject
 * and ReadObject round trip the host uses to store a format. The dialog is modal, so each test
 * registers its clicks with Dialogs.WhenShown before the call that opens it. The callback ends the
 * dialog with Accept or Cancel, and that lets ShowConfigurationDialog return.
 */
using System.Windows.Forms;
using Dalladex.Database.DataFormattingTextFieldFormatting;
using Dalladex.Database.DataFormattingTextFieldFormatting.Views;
using Dalladex.Imaging;
using Dalladex.Tests.ImagePath;
using Xunit;

namespace Dalladex.Tests.DataFormatting
{
    public class TextColumnFormatTests
    {
        [Fact]
        public void ATextFieldsValueIsShownInTheCaseChosen()
        {
            // Called through the interface, as the host calls it.
            IVbTextColumnFormat format = new VbTextColumnFormat();
            format.SetTextFormat(TextColumnFormatOptions.Uppercase);
            Assert.Equal("JOHN SMITH", format.GetFormattedData("John Smith"));
        }

        [Fact]
        public void TheImagePathDialogKeepsTheDeviceAndPathChosenOnOkWithTheFieldsOtherSettings()
        {
            IVbTextColumnFormat format = new VbTextColumnFormat();
            format.SetTextFormat(TextColumnFormatOptions.Masked);
            format.SetDropDownListName("Departments");
            format.SetGenerateDropDownListFromDb(true);

            // The callback must be registered first, because ShowConfigurationDialog blocks until
            // the form closes.
            Dialogs.WhenShown<ImagePathFormatSetupForm>(form =>
            {
                Dialogs.Find<ComboBox>(form, "cbCaptureDevices").SelectedItem = "Scanner";
                Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked = true;
                Dialogs.Find<ComboBox>(form, "cbImgFormat").SelectedItem = "PNG (.png)";
                // Choosing BadgeId and pressing the insert button puts the field token into the
                // path, which is later stored as <<BadgeId>>.
                Dialogs.ChooseField("BadgeId");
                Dialogs.Find<Button>(form, "cmdInsertDBField").PerformClick();
                Dialogs.Find<CheckBox>(form, "chkDisplayImageEditorAfterCapturing").Checked = true;
                form.AcceptButton.PerformClick();
            });
            // The arguments are comma-separated field names and device names; OK makes the call
            // return true.
            Assert.True(format.ShowConfigurationDialog("LastName,BadgeId", "Webcam,Scanner"));

            // What the host saves and reads back.
            IVbTextColumnFormat stored = new VbTextColumnFormat();
            // Only what survives this XML round trip counts, so every later assertion reads from
            // the copy.
            stored.ReadObject(format.WriteObject());
            Assert.True(stored.IsSameAs(format));
            Assert.Equal("Scanner", stored.GetDeviceName());
            Assert.Equal("<<BadgeId>>", stored.GetImagePathOptions().GetStoredPath());
            Assert.Equal(ImageSaveFormat.Png, stored.GetImagePathOptions().GetFileType());
            Assert.True(stored.GetShowImageEditor());
            // Device selection was never ticked in the dialog, so it stays off.
            Assert.False(stored.GetShowDeviceSelection());
            // The options set before the dialog opened survive an OK that did not touch them.
            Assert.Equal(TextColumnFormatOptions.Masked, stored.GetTextFormat());
            Assert.Equal("Departments", stored.GetDropDownListName());
            Assert.True(stored.GetGenerateDropDownListFromDb());
        }

        [Fact]
        public void CancelKeepsTheSettingsAndAutoSaveTurnedOffClearsThePath()
        {
            var format = new VbTextColumnFormat();
            // The escaped StoredPath reads back as <<BadgeId>>, which gives the dialog an
            // automatic-save path to show.
            format.ReadObject("<DbTextColumnFormat><DeviceName>Webcam</DeviceName><PathOptions><OptionsImagePath><StoredPath>&lt;&lt;BadgeId&gt;&gt;</StoredPath></OptionsImagePath></PathOptions></DbTextColumnFormat>");
            // A snapshot to compare against once the dialog is cancelled.
            var before = format.WriteObject();

            Dialogs.WhenShown<ImagePathFormatSetupForm>(form =>
            {
                Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked = false;
                form.CancelButton.PerformClick();
            });
            // Cancel returns false and leaves the XML identical, even though auto-save was
            // unticked in the dialog.
            Assert.False(format.ShowConfigurationDialog("BadgeId", "Webcam"));
            Assert.Equal(before, format.WriteObject());

            // With no devices offered, the stored one is not selected and none is kept on OK.
            Dialogs.WhenShown<ImagePathFormatSetupForm>(form =>
            {
                // The box comes up ticked from the stored path, which shows that the cancelled
                // change was not kept.
                Assert.True(Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked);
                Dialogs.Find<CheckBox>(form, "chkAutomaticallySaveImage").Checked = false;
                form.AcceptButton.PerformClick();
            });
            // An empty device list means the stored Webcam is not in the combo, so nothing is
            // selected.
            Assert.True(format.ShowConfigurationDialog("BadgeId", ""));
            // Unticking automatic save clears the stored path to null, not to an empty string.
            Assert.Null(format.GetImagePathOptions().GetStoredPath());
            Assert.Null(format.GetDeviceName());
        }

        [Fact]
        public void WithNoCaptureDevicesOfferedAFormatWithoutADeviceLoadsAndKeepsNone()
        {
            // The arguments are the field names and the capture device names.
            using (var form = new ImagePathFormatSetupForm(new[] { "BadgeId" }, new string[0]))
            {
                form.WriteValuesToUi(new DbTextColumnFormat());
                // A format with no device stays null after the load and read, and does not become
                // an empty string.
                Assert.Null(form.ReadValuesFromUi().DeviceName);
            }
        }

        [Fact]
        public void EachFormatChangesTheValueItsOwnWayAndAnEmptyValueStaysEmpty()
        {
            var format = new DbTextColumnFormat();
            // The input has 12 characters, so Masked gives 12 asterisks. Capitalize turns "jOHN"
            // into "John" and leaves "o'brien" as it is. None and Count return the value
            // unchanged.
            var expected = new[]
            {
                (TextColumnFormatOptions.None, "jOHN o'brien"),
                (TextColumnFormatOptions.Capitalize, "John o'brien"),
                (TextColumnFormatOptions.Uppercase, "JOHN O'BRIEN"),
                (TextColumnFormatOptions.Lowercase, "john o'brien"),
                (TextColumnFormatOptions.Masked, "************"),
                (TextColumnFormatOptions.Count, "jOHN o'brien"),
            };
            foreach (var (option, value) in expected)
            {
                format.TextFormat = option;
                Assert.Equal(value, format.GetFormattedData("jOHN o'brien"));
                // Every option, Masked included, turns an empty value into an empty value.
                Assert.Equal(string.Empty, format.GetFormattedData(string.Empty));
            }
        }
    }
}
