using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Translation;
using Dalladex.Translation.Models;
using Dalladex.TranslationManager.Views;
using Dalladex.UiLocalization;

namespace Dalladex.TranslationManager
{
    public static class TranslationManagerUtilities
    {
        /// <summary>
        /// The two placeholders below must never occur in imported text. Otherwise a cell would be
        /// split or have quotes put back at that point.
        /// </summary>
        private const string TextDelimiter = "\"";
        private const string TextDelimiterPlaceHolder = "&%^\\(\\)%#@!";
        private const string CommaPlaceholder = "$%#@\\(&!!";

        /// <summary>
        /// Settings are saved only when the user clicks OK. Returns true only in that case.
        /// </summary>
        public static bool ShowLanguageSettingsDialog(TranslationController.ProductLanguages language)
        {
            var languageSettings = TranslationController.GetLanguageSettings(language);
            var dlg = new LanguageSettingsDialog(languageSettings);
            if (dlg.ShowDialog() != DialogResult.OK)
                return false;
            //read the values
            languageSettings = dlg.ReadValuesFromUi();
            TranslationController.Instance().SaveLanguageSettings(languageSettings);
            //if this is the current language re-initialize the controller now
            if (TranslationController.Instance().LanguageSettings.Language == language)
            {
                // Re-initialising the controller applies the new settings at once when the edited
                // language is the active one.
                TranslationController.Instance().Init(language);
            }
            return true;
        }

        /// <summary>
        /// The dialog's grid is bound to this dataSet, so edits land in it directly. Returns false
        /// on Cancel or when UpdateTranslations fails.
        /// </summary>
        public static bool ShowTranslationsDialog(TranslationController.ProductLanguages language)
        {
            var dataSet = TranslationController.GetTranslationsDataSet(language);
            var dlg = new EditTranslationsDialog(dataSet);
            if (dlg.ShowDialog() != DialogResult.OK)
                return false;
            if (!TranslationController.UpdateTranslations(language, dataSet))
                return false;
            return true;
        }

        /// <summary>
        /// recordCount stays -1 only when no file was chosen, and the caller relies on that to skip
        /// the error message. An empty header or one with fewer than two columns returns false with
        /// recordCount 0.
        /// </summary>
        public static bool ImportTranslationsToGrid(DataGridView dataGrid,  out int recordCount, out int blankEntries, out int failedEntries)
        {
            recordCount = -1;
            blankEntries = 0;
            failedEntries = 0;
            var fileName = CommonDialogHelpers.ShowOpenFileDialog(UiLocalizationUtilities.Translate(Localization.LoadImportFileDialogTitle), CommonDialogHelpers.CommonDialogUsage.ImportFileDialog);
            if (string.IsNullOrEmpty(fileName))
                return false;
            recordCount = 0;
            var reader = new StreamReader(fileName, Encoding.Default);
            try
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                string line = reader.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    reader.Close();
                    return false;
                }
                //"English","Fran?ais"
                line = line.Replace(TextDelimiter, string.Empty);    // get read of the quotes
                var columnTitles = line.Split(new[] {','});
                if ((columnTitles.Count() < 2) || (string.IsNullOrEmpty(columnTitles[1])))
                {
                    reader.Close();
                    return false;
                }
                // The second header title names the grid column that receives the translations. It
                // must match a grid column name.
                var columnName = columnTitles[1];
                //loop thgough all the lines of the file
                //do not use ReadLines as we want to detect an empty line in the middle of the file
                while (!(reader.EndOfStream))
                {
                    line = reader.ReadLine();
                    if (string.IsNullOrEmpty(line))    //found a blank line
                        break;
                    //found a record
                    ++recordCount;
                    //make sure we don't screw up on entries that have embedded commas - always replace the comma+quote with an unusual character sequence
                    line = line.Replace("\",\"", CommaPlaceholder);
                    line = line.Replace(TextDelimiter+TextDelimiter, TextDelimiterPlaceHolder);    //replace double-quotes with placeholder
                    line = line.Replace(TextDelimiter, string.Empty);    // get rid of the quotes
                    line = line.Replace(TextDelimiterPlaceHolder, TextDelimiter);   //put quotes back in
                    //expecting format "English text","translated text"
                    var dataCells = line.Split(new[] {CommaPlaceholder}, StringSplitOptions.None);
                    // A line without the "," separator is counted as failed.
                    if (dataCells.Length < 2)
                    {
                        ++failedEntries;   //unknown format
                        continue;
                    }
                    var searchString = dataCells[0];
                    var translatedText = dataCells[1];
                    // An empty cell on either side counts as blank, not as failed.
                    if (string.IsNullOrEmpty(searchString) || string.IsNullOrEmpty(translatedText))
                    {
                        ++blankEntries;
                        continue;
                    }
                    // The write below goes to CurrentRow, so it relies on FindNext selecting the
                    // matched English row. FindNext falls back to a row that only contains the text:
                    // the import takes a whole-text match only.
                    if (!dataGrid.FindNext(searchString, "English") || !string.Equals(Convert.ToString(dataGrid.CurrentRow.Cells["English"].Value), searchString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        ++failedEntries;   //not found
                        continue;
                    }
                    if (dataGrid.CurrentRow != null) // ReSharper disable once PossibleNullReferenceException
                        dataGrid.CurrentRow.Cells[columnName].Value = translatedText;
                }
                return true;
            }
            catch (Exception ex)
            {
                // If the exception is not rethrown, the import reports false, and the rows updated
                // so far keep their new text.
                if (ex.HandleException()) throw;
                return false;
            }
            finally
            {
                reader.Close();
            }
        }

    }
}
