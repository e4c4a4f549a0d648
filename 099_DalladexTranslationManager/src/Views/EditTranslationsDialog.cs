/*
 * Lets the user edit translated strings in a grid bound to the first table of a DataSet, with the
 * English column locked. Find next and previous search the column named after the current
 * language. Export writes the grid to CSV, and Import fills the grid from a file through
 * TranslationManagerUtilities.ImportTranslationsToGrid and then reports the counts. Each time
 * binding completes, the row headers are renumbered and the ID column is hidden.
 */
using System;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.Translation;
using Dalladex.UiLocalization;

namespace Dalladex.TranslationManager.Views
{
    public partial class EditTranslationsDialog : DialogView
    {
        /// <summary>
        /// Builds and localizes the form without binding any data.
        /// </summary>
        public EditTranslationsDialog()
        {
            InitializeComponent();
            this.LocalizeForm();
            this.Icon = DalladexResources.GetIcon(DalladexResources.Icons.TranslationIcon);
        }

        /// <summary>
        /// Shows the wait cursor while building. An exception goes to HandleException and is
        /// rethrown only when that returns true; otherwise the dialog opens as far as it got. The
        /// finally block always restores the cursor.
        /// </summary>
        public EditTranslationsDialog(System.Data.DataSet translations)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                InitializeComponent();
                this.LocalizeForm();
                NlTagDescriptionLabel.Text = UiLocalizationUtilities.Translate(Localization.NlTagDescription, "<NL>");
                // Any line break in the translated text is shown as the literal <NL> tag instead
                // of a line break.
                NlTagDescriptionLabel.Text = NlTagDescriptionLabel.Text.Replace(Environment.NewLine,"<NL>");
                // The literal <ST> tag sits between the two translated pieces, so translation
                // never alters the tag itself.
                StTagDescriptionLabel.Text = UiLocalizationUtilities.Translate(Localization.StTagDescriptionBeginning) + @" <ST> " + UiLocalizationUtilities.Translate(Localization.StTagDescriptionEnd);
                // Binding to the table's DefaultView raises DataBindingComplete; if the English
                // column is missing, the null check that follows skips it.
                dataGridTranslations.DataSource = translations.Tables[0].DefaultView;
                // ReSharper disable once PossibleNullReferenceException
                var englishColumn = dataGridTranslations.Columns["English"];
                // ReSharper disable once PossibleNullReferenceException
                if (englishColumn != null) englishColumn.ReadOnly = true;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Uses the current language's enum name as the column name, so the search runs through the
        /// translated column, not the English one.
        /// </summary>
        private void FindControl1FindNext()
        {
            if (!dataGridTranslations.FindNext(findControl1.SearchText, TranslationController.Instance().LanguageSettings.Language.ToString()))
                MessageServices.ShowMessages(UiLocalizationUtilities.Translate(Localization.SearchTextNotFoundMessage));
        }

        private void FindControl1FindPrevious()
        {
            if (!dataGridTranslations.FindPrevious(findControl1.SearchText, TranslationController.Instance().LanguageSettings.Language.ToString()))
                MessageServices.ShowMessages(UiLocalizationUtilities.Translate(Localization.SearchTextNotFoundMessage));
        }

        private void ExportButtonClick(object sender, EventArgs e)
        {
            dataGridTranslations.ExportToCsv(UiLocalizationUtilities.Translate(Localization.ExportToCsvDialogTitle));
        }

        private void ImportButtonClick(object sender, EventArgs e)
        {
            int recordCount, blankEntries, failedEntries;
            // ImportTranslationsToGrid leaves recordCount at -1 only when no file was chosen, so a
            // cancel stays silent while any other failure shows the error.
            if (!TranslationManagerUtilities.ImportTranslationsToGrid(dataGridTranslations, out recordCount, out blankEntries, out failedEntries))
            {
                if (recordCount>-1)
                    MessageServices.ShowMessages(UiLocalizationUtilities.Translate(Localization.UnableToCompleteImportMessage),UiLocalizationUtilities.Translate(Localization.UnableToCompleteImportTitle),MessageBoxButtons.OK,MessageBoxIcon.Error,true);
                return;
            }
            // For example, 10 records with 2 blank and 1 failed give 7 imported.
            int successCount = recordCount - blankEntries - failedEntries;
            MessageServices.ShowMessages(UiLocalizationUtilities.Translate(Localization.ImportCompleteMessage, recordCount.ToString(), successCount.ToString(), blankEntries.ToString(), failedEntries.ToString()), UiLocalizationUtilities.Translate(Localization.ImportCompleteTitle),MessageBoxButtons.OK,true);
        }

        private void HelperButtonClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.translation_manager);
        }

        private void dataGridTranslations_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (!(sender is DataGridView dataGridView)) return;
            // Row headers show 1-based numbers: the row at index 0 gets "1".
            foreach (DataGridViewRow row in dataGridView.Rows)
                dataGridView.Rows[row.Index].HeaderCell.Value = (row.Index + 1).ToString();
            //hide the Id column, here as binding (again when the dialog shows) makes the columns anew
            var idColumn = dataGridView.Columns["ID"];
            if (idColumn!=null)
                idColumn.Visible = false;
        }
    }
}
