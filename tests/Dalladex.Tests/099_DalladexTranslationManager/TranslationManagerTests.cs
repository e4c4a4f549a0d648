/*
 * Drives the Windows Forms translation manager dialogs, reached through VbTranslationManager,
 * under Mono. Each test first queues a WhenShown callback and then makes the modal Show call. The
 * callback finds the dialog once it is open, works its controls by name, and accepts or cancels
 * it, which lets the Show call return. Saved then reads from the database what the dialog stored.
 * File dialogs and message boxes opened from inside a callback are handled by further WhenShown
 * callbacks, each queued just before the click that opens its window.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.Tests.Translation;
using Dalladex.Translation;
using Dalladex.TranslationManager;
using Dalladex.TranslationManager.Views;
using Xunit;
using Languages = Dalladex.Translation.TranslationController.ProductLanguages;

namespace Dalladex.Tests.TranslationManager
{
    /// <summary>
    /// 099's jobs as VB6 called them: the dialogs open under Mono and are driven through their own controls; what
    /// they save is read back from the Translation.db in the data folder.
    /// </summary>
    [Collection("Program data folder")]
    public class TranslationManagerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "DalladexTranslationFiles" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Created as a field initializer, so the translation database exists before the
        /// constructor asks for texts.
        /// </summary>
        private readonly TranslationFolder _data = new TranslationFolder(true);

        public TranslationManagerTests()
        {
            Directory.CreateDirectory(_folder);
            // The program runs in English; each text it has shown is in the database, waiting for its translation.
            TranslationController.Instance().Init(Languages.English);
            // Looking texts up while in English makes the database record each one with no
            // translations yet, giving the grid its rows. The quoted text is there to exercise CSV
            // quote doubling.
            foreach (var text in new[] { "Print badge", "Exit", "Print", "Say \"hi\"" })
                TranslationController.Instance().GetTranslatedString(text);
        }

        public void Dispose()
        {
            _data.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>Runs the action on the newest open form that matches, once the modal call that follows shows it.</summary>
        private static void WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // while a modal dialog is open. That is why a callback queued before the modal call
            // still gets to run.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // LastOrDefault takes the newest matching visible form, so a file dialog or
                // message box opened over the editor is matched rather than the editor. Until the
                // form appears, each tick simply returns.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // The timer is disposed before the action runs, so the modal windows the action
                // opens cannot make this tick fire again and repeat it.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all child controls; Single throws if the name is missing or used twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Types the file's name into the open or save dialog that comes next and accepts it.</summary>
        private string ChooseFile(string fileName, string contents = null)
        {
            var path = Path.Combine(_folder, fileName);
            if (contents != null) File.WriteAllText(path, contents);
            // Open and save dialogs are matched by the same Mono form type name, so one helper
            // serves both import and export.
            WhenShown(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", dialog =>
            {
                // The one DropDown-style combo box is the file name box; typing the full path
                // makes the dialog's current folder irrelevant.
                dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.AcceptButton.PerformClick();
            });
            return path;
        }

        /// <summary>Closes the message box that comes next and hands on its caption and text.</summary>
        private static void ReadMessage(Action<string, string> read)
        {
            WhenShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                // The form's Text is the caption; Mono's message box form keeps the message in its
                // private msgbox_text field, read here by reflection.
                read(box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            });
        }

        private static void EditCell(DataGridView grid, string english, string column, string text)
        {
            // CurrentCell has to be set before BeginEdit, and EndEdit commits the typed text to
            // the grid's data.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["English"].Value == english).Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        private static string Saved(Languages language, string english)
        {
            // Reads from the database, not the grid; "as string" turns a DBNull cell into null, so
            // untranslated texts give null.
            var row = TranslationController.GetTranslationsDataSet(language).Tables[0].Rows.Cast<DataRow>().Single(r => (string)r["English"] == english);
            return row[language.ToString()] as string;
        }

        [Fact]
        public void TranslationsAreEditedFoundImportedFromCsvExportedAndSaved()
        {
            string found = null, notFound = null, exportFile = null;
            // All driving happens inside the callback, because ShowTranslationMangerDialog is
            // modal and returns only after the dialog closes.
            WhenShown(f => f is EditTranslationsDialog, dialog =>
            {
                var grid = Find<DataGridView>(dialog, "dataGridTranslations");
                EditCell(grid, "Print badge", "French", "Imprimer le badge");

                // Find looks in the column of the program's language, English here.
                Find<TextBox>(dialog, "_searchTextBox").Text = "print";
                // Starting from the edited "Print badge" row, the next match for "print" is
                // "Print"; searching back for "badge" then lands on "Print badge". Together they
                // give "Print|Print badge".
                Find<Button>(dialog, "_findNextButton").PerformClick();
                found = (string)grid.CurrentRow.Cells["English"].Value;
                Find<TextBox>(dialog, "_searchTextBox").Text = "badge";
                Find<Button>(dialog, "_findPreviousButton").PerformClick();
                found += "|" + grid.CurrentRow.Cells["English"].Value;
                Find<TextBox>(dialog, "_searchTextBox").Text = "Visitor";
                // Queued before the click, because the not-found message box opens modally inside
                // the click.
                ReadMessage((caption, text) => notFound = text);
                Find<Button>(dialog, "_findNextButton").PerformClick();

                // The header names the English and French columns, so "Exit" gets "Quitter". The
                // file dialog and then the import report are each handled by their own queued
                // callback.
                ChooseFile("french.csv", "\"English\",\"French\"\r\n\"Exit\",\"Quitter\"\r\n");
                ReadMessage((caption, text) => { });
                Find<Button>(dialog, "ImportButton").PerformClick();

                exportFile = ChooseFile("export.csv");
                Find<Button>(dialog, "ExportButton").PerformClick();
                // Accepting saves the grid, which is why the Show call returns true.
                dialog.AcceptButton.PerformClick();
            });

            Assert.True(new VbTranslationManager().ShowTranslationMangerDialog(Languages.French));
            Assert.Equal("Print|Print badge", found);
            Assert.Equal("Search text not found", notFound);
            Assert.Equal("Imprimer le badge", Saved(Languages.French, "Print badge"));
            Assert.Equal("Quitter", Saved(Languages.French, "Exit"));
            // Import fills only the dialog's own language, so German stays empty.
            Assert.Null(Saved(Languages.German, "Exit"));
            var export = File.ReadAllText(exportFile);
            Assert.Contains("\"Print badge\",\"Imprimer le badge\"", export);
            Assert.Contains("\"Exit\",\"Quitter\"", export);
        }

        [Fact]
        public void AnExportedFileEditedAndImportedBackSetsItsTexts()
        {
            WhenShown(f => f is EditTranslationsDialog, dialog =>
            {
                var file = ChooseFile("spanish.csv");
                Find<Button>(dialog, "ExportButton").PerformClick();
                // Export writes an untranslated text as an empty quoted field, so this replace
                // gives the "Print" row its translation.
                File.WriteAllText(file, File.ReadAllText(file).Replace("\"Print\",\"\"", "\"Print\",\"Imprimir\""));
                ChooseFile("spanish.csv");
                ReadMessage((caption, text) => { });
                Find<Button>(dialog, "ImportButton").PerformClick();
                dialog.AcceptButton.PerformClick();
            });
            Assert.True(new VbTranslationManager().ShowTranslationMangerDialog(Languages.Spanish));
            Assert.Equal("Imprimir", Saved(Languages.Spanish, "Print"));
        }

        [Fact]
        public void ImportCountsBadBlankAndUnknownLinesStopsAtABlankLineAndCancelSavesNothing()
        {
            string report = null, failure = null;
            WhenShown(f => f is EditTranslationsDialog, dialog =>
            {
                // Lines after the header: a good row, an unquoted line with a semicolon, a blank
                // translation, a text not in the database, and a row with doubled quotes. The
                // empty line then stops the import, so the last "Print" row is never read. That
                // gives 5 processed: 2 imported (Exit and the quoted text), 1 blank, 2 failed.
                ChooseFile("german.csv", "\"English\",\"German\"\n\"Exit\",\"Beenden\"\nPrint;Drucken\n\"Print badge\",\"\"\n" +
                                         "\"Unknown\",\"Unbekannt\"\n\"Say \"\"hi\"\"\",\"Sag \"\"hallo\"\"\"\n\n\"Print\",\"Drucken\"\n");
                ReadMessage((caption, text) => report = caption + ": " + text);
                Find<Button>(dialog, "ImportButton").PerformClick();
                dialog.AcceptButton.PerformClick();
            });
            Assert.True(new VbTranslationManager().ShowTranslationMangerDialog(Languages.German));
            // Line breaks are normalised so the expected report holds on any platform's NewLine.
            Assert.Equal("Import Completed: Records Processed = 5\nSuccessfully imported = 2\nBlank Entries Not Imported = 1\nFailed To Import = 2", report.Replace(Environment.NewLine, "\n"));
            Assert.Equal("Beenden", Saved(Languages.German, "Exit"));
            Assert.Equal("Sag \"hallo\"", Saved(Languages.German, "Say \"hi\""));
            Assert.Null(Saved(Languages.German, "Print"));

            // A header without the language's column imports nothing; Cancel drops the edits made.
            WhenShown(f => f is EditTranslationsDialog, dialog =>
            {
                EditCell(Find<DataGridView>(dialog, "dataGridTranslations"), "Exit", "German", "Verlassen");
                // The header has no German column, so the import fails with the "Unable to
                // complete import" message.
                ChooseFile("english.csv", "\"English\"\n\"Print\",\"Drucken\"\n");
                ReadMessage((caption, text) => failure = caption);
                Find<Button>(dialog, "ImportButton").PerformClick();
                // Cancel makes the Show call return false and drops the "Verlassen" edit, so
                // "Exit" keeps "Beenden".
                dialog.CancelButton.PerformClick();
            });
            Assert.False(new VbTranslationManager().ShowTranslationMangerDialog(Languages.German));
            Assert.Equal("Unable to complete import", failure);
            Assert.Equal("Beenden", Saved(Languages.German, "Exit"));
            Assert.Null(Saved(Languages.German, "Print"));
        }

        [Fact]
        public void ImportTakesOnlyAWholeEnglishTextAndCountsAPartOfAnotherEntrysTextAsFailed()
        {
            string report = null;
            WhenShown(f => f is EditTranslationsDialog, dialog =>
            {
                // "badge" is only part of "Print badge" and matches no whole English text, so the
                // row counts as failed and nothing is saved.
                ChooseFile("italian.csv", "\"English\",\"Italian\"\n\"badge\",\"Stemma\"\n");
                ReadMessage((caption, text) => report = text);
                Find<Button>(dialog, "ImportButton").PerformClick();
                dialog.AcceptButton.PerformClick();
            });
            Assert.True(new VbTranslationManager().ShowTranslationMangerDialog(Languages.Italian));
            Assert.EndsWith("Failed To Import = 1", report);
            Assert.Null(Saved(Languages.Italian, "Print badge"));
        }

        [Fact]
        public void ALanguagesFontAndTextDirectionAreSavedOnOkOnlyAndTheCurrentLanguageTakesThemAtOnce()
        {
            string font = null;
            WhenShown(f => f is LanguageSettingsDialog, dialog =>
            {
                var fonts = Find<FontComboCtl>(dialog, "fontComboCtl1");
                // The last font in the list is chosen and remembered, so the saved value can be
                // compared against it. Index 1 of the direction box is right to left, as the
                // assert on 721 shows.
                fonts.SelectedIndex = fonts.Items.Count - 1;
                font = fonts.FontName;
                Find<ComboBox>(dialog, "comboRightToLeft").SelectedIndex = 1;
                dialog.AcceptButton.PerformClick();
            });
            IVbTranslationManager manager = new VbTranslationManager();
            Assert.True(manager.ShowLanguageSettingsDialog(Languages.Hebrew));
            var settings = TranslationController.GetLanguageSettings(Languages.Hebrew);
            Assert.Equal(new object[] { font, true }, new object[] { settings.FontName, settings.RightToLeft });
            // Only the language the dialog was opened for is changed.
            Assert.False(TranslationController.GetLanguageSettings(Languages.Arabic).RightToLeft);

            // Opened again for the program's current language: the saved values are shown; Cancel keeps them.
            TranslationController.Instance().Init(Languages.Hebrew);
            string shown = null;
            WhenShown(f => f is LanguageSettingsDialog, dialog =>
            {
                var direction = Find<ComboBox>(dialog, "comboRightToLeft");
                shown = Find<FontComboCtl>(dialog, "fontComboCtl1").FontName + "|" + direction.Text;
                direction.SelectedIndex = 0;
                dialog.CancelButton.PerformClick();
            });
            Assert.False(manager.ShowLanguageSettingsDialog(Languages.Hebrew));
            // On opening, the dialog shows the saved font and the direction's text. Changing the
            // direction and then cancelling leaves the saved value true.
            Assert.Equal(font + "|Right To Left", shown);
            Assert.True(TranslationController.GetLanguageSettings(Languages.Hebrew).RightToLeft);

            WhenShown(f => f is LanguageSettingsDialog, dialog =>
            {
                Find<FontComboCtl>(dialog, "fontComboCtl1").FontName = "Miriam";
                Find<ComboBox>(dialog, "comboRightToLeft").SelectedIndex = 0;
                dialog.AcceptButton.PerformClick();
            });
            Assert.True(manager.ShowLanguageSettingsDialog(Languages.Hebrew));
            // After OK, the current language's settings already hold the new font and direction,
            // without Init being called again.
            Assert.Equal("Miriam", TranslationController.Instance().LanguageSettings.FontName);
            Assert.False(TranslationController.Instance().LanguageSettings.RightToLeft);
            Assert.Equal("Miriam", TranslationController.GetLanguageSettings(Languages.Hebrew).FontName);
        }
    }
}
