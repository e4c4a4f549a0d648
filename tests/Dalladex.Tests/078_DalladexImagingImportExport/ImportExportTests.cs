/*
 * Tests the image import and export options dialog in its Import, Export and GeneratePath styles,
 * using the Dialogs helper to fill and accept the form inside the modal call. Export settings,
 * including the nested file naming control, are round-tripped through WriteObject and ReadObject.
 * The changed flag is checked to be true after new values are accepted and false when the loaded
 * values are accepted as they are. Projects with no text fields, and with no image fields, are
 * covered too.
 */
using System.Windows.Forms;
using Dalladex.Imaging;
using Dalladex.Imaging.ImagePath.Views;
using Dalladex.Imaging.ImportExport;
using Dalladex.Imaging.ImportExport.Views;
using Dalladex.Tests.ImagePath;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    public class ImportExportTests
    {
        /// <summary>
        /// Fixed lists: image fields Photo and Signature, text fields BadgeId and PhotoPath.
        /// </summary>
        static bool Show(VbImageImportExportOptions options, ImageImportExportDialogStyle style, out bool changed)
        {
            return options.ShowConfigurationDialog(style, "Photo,Signature", "BadgeId,PhotoPath", out changed);
        }

        [Fact]
        public void ExportOptionsSetInTheDialogAreKeptWithTheirFileNaming()
        {
            Dialogs.WhenShown<ImportExportForm>(form =>
            {
                Dialogs.Find<ComboBox>(form, "cbImageFields").SelectedItem = "Signature";
                // File naming is a nested SaveAsImagePathCtl, so its controls are searched within
                // it.
                var naming = Dialogs.Find<SaveAsImagePathCtl>(form, "saveAsImagePathCtl1");
                Dialogs.Find<TextBox>(naming, "txtFilePath").Text = @"C:\Export\<<BadgeId>>";
                Dialogs.Find<ComboBox>(naming, "cbImgFormat").SelectedItem = "PNG (.png)";
                Dialogs.Find<CheckBox>(form, "chkSavePathInTextField").Checked = true;
                Dialogs.Find<ComboBox>(form, "cbPathField").SelectedItem = "PhotoPath";
                form.AcceptButton.PerformClick();
            });
            var options = new VbImageImportExportOptions();
            // True means OK was pressed, and changed is true because new values were accepted.
            Assert.True(Show(options, ImageImportExportDialogStyle.Export, out var changed));
            Assert.True(changed);

            var kept = new VbImageImportExportOptions();
            kept.ReadObject(options.WriteObject());
            Assert.Equal("Signature", kept.GetImageField());
            Assert.True(kept.GetSaveExportPathToDb());
            Assert.Equal("PhotoPath", kept.GetExportPathDbField());
            Assert.Equal(@"C:\Export\<<BadgeId>>", kept.GetImagePathOptions().GetStoredPath());
            Assert.Equal(ImageSaveFormat.Png, kept.GetImagePathOptions().GetFileType());

            // Opened again and accepted as shown, nothing has changed.
            Dialogs.WhenShown<ImportExportForm>(form => form.AcceptButton.PerformClick());
            // The dialog loads kept's values, so accepting them unchanged reports no change.
            Assert.True(Show(kept, ImageImportExportDialogStyle.Export, out changed));
            Assert.False(changed);
        }

        [Fact]
        public void ImportTakesItsPathFromThePathSelectorAndGeneratePathPutsThePathInATextField()
        {
            var options = new VbImageImportExportOptions();
            Dialogs.WhenShown<ImportExportForm>(form =>
            {
                Dialogs.Find<ComboBox>(form, "cbImageFields").SelectedItem = "Photo";
                // In the Import style the path comes from the nested ImagePathSelector's text box.
                Dialogs.Find<TextBox>(Dialogs.Find<ImagePathSelector>(form, "imagePathSelector"), "txtFilePath").Text = @"C:\Import\<<BadgeId>>.jpg";
                form.AcceptButton.PerformClick();
            });
            Assert.True(Show(options, ImageImportExportDialogStyle.Import, out var changed));
            Assert.Equal("Photo", options.GetImageField());
            Assert.Equal(@"C:\Import\<<BadgeId>>.jpg", options.GetImagePathOptions().GetStoredPath());

            // Generating paths offers the text fields: the path goes into the one chosen as the image field.
            Dialogs.WhenShown<ImportExportForm>(form =>
            {
                Dialogs.Find<ComboBox>(form, "cbImageFields").SelectedItem = "PhotoPath";
                form.AcceptButton.PerformClick();
            });
            Assert.True(Show(options, ImageImportExportDialogStyle.GeneratePath, out changed));
            Assert.Equal("PhotoPath", options.GetExportPathDbField());
            // The stored path is still the one set by the import call above.
            Assert.Equal(@"C:\Import\<<BadgeId>>.jpg", options.GetImagePathOptions().GetStoredPath());
        }

        [Fact]
        public void ImagesExportFromAProjectWithNoTextFields()
        {
            // Accepting the defaults selects the only image field, even with an empty text field
            // list.
            Dialogs.WhenShown<ImportExportForm>(form => form.AcceptButton.PerformClick());
            var options = new VbImageImportExportOptions();
            Assert.True(options.ShowConfigurationDialog(ImageImportExportDialogStyle.Export, "Photo", "", out var changed));
            Assert.Equal("Photo", options.GetImageField());
        }

        [Fact]
        public void WithNoImageFieldsImportAndExportSaySoAndOpenNoDialog()
        {
            var said = 0;
            var options = new VbImageImportExportOptions();
            foreach (var style in new[] { ImageImportExportDialogStyle.Import, ImageImportExportDialogStyle.Export })
            {
                // Registered in each pass because the helper closes one box and then stops.
                Messages.CloseWhenShown("No Images Fields", () => said++);
                // Returns false with changed false, and no form appears, so no WhenShown is
                // registered.
                Assert.False(options.ShowConfigurationDialog(style, "", "BadgeId", out var changed));
                Assert.False(changed);
            }
            Assert.Equal(2, said);
            // Nothing was stored, so the image field is still null.
            Assert.Null(options.GetImageField());
        }
    }
}
