/*
 * Holds the English captions for the translation manager's messages, dialog titles and tag help
 * text as constants, offers them all as one list, and builds the two dialogs on request.
 * EditTranslationsDialog and TranslationManagerUtilities read these constants through
 * UiLocalizationUtilities.Translate.
 */
using System.Collections.Generic;
using Dalladex.TranslationManager.Views;

namespace Dalladex.TranslationManager
{
    public class Localization
    {
        internal const string SearchTextNotFoundMessage = "Search text not found";
        internal const string UnableToCompleteImportTitle = "Unable to complete import";
        internal const string UnableToCompleteImportMessage = "An error occurred while importing, and the import coould not be completed";
        internal const string ImportCompleteTitle = "Import Completed";
        /// <summary>
        /// Carries four &lt;ST&gt; placeholders; ImportButtonClick passes four values in the same
        /// order: records processed, imported, blank, failed.
        /// </summary>
        internal const string ImportCompleteMessage = "Records Processed = <ST><NL>Successfully imported = <ST><NL>Blank Entries Not Imported = <ST><NL>Failed To Import = <ST>";
        internal const string RightToLeft = "Right To Left";
        internal const string LeftToRight = "Left To Right";
        internal const string ExportToCsvDialogTitle = "Export Translations";
        internal const string LoadImportFileDialogTitle = "Import Translation Strings";
        internal const string NlTagDescription = "The tag <ST> indicates that a new line will be inserted.";
        internal const string StTagDescriptionBeginning = "The tag";
        internal const string StTagDescriptionEnd = "is a placeholder for text that will be inserted at run-time";

        /// <summary>
        /// Returns a new list of all twelve caption constants on each call, so a caller may change
        /// it without affecting later results.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            var captions = new List<string>
            {
                SearchTextNotFoundMessage,
                UnableToCompleteImportTitle,
                UnableToCompleteImportMessage,
                ImportCompleteTitle,
                ImportCompleteMessage,
                RightToLeft,
                LeftToRight,
                ExportToCsvDialogTitle,
                LoadImportFileDialogTitle,
                NlTagDescription,
                StTagDescriptionBeginning,
                StTagDescriptionEnd,
            };
            return captions;
        }

        /// <summary>
        /// Constructs each dialog with its parameterless constructor and discards it; for
        /// EditTranslationsDialog this runs InitializeComponent, LocalizeForm and the icon load
        /// without binding any data.
        /// </summary>
        public static void LoadObjects()
        {
            new EditTranslationsDialog();
            new LanguageSettingsDialog();
        }
    }
}
