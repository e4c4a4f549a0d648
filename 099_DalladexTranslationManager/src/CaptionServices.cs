/*
 * Holds the built-in caption strings as internal constants and hands them out as a list through
 * GetProjectCaptions, while a second static method only constructs the two dialog types and drops
 * the instances. The class keeps no state of its own, so its methods need no particular call
 * order.
 */
using System.Collections.Generic;
using Dalladex.TranslationManager.Views;
 
namespace Dalladex.TranslationManager
{
    public class CaptionServices
    {
        #region Builtin Test Captions

        internal const string SearchTextNotFoundMessage = "Search text not found";
        internal const string UnableToCompleteImportTitle = "Unable to complete import";
        internal const string UnableToCompleteImportMessage = "An error occurred while importing, and the import coould not be completed";
        internal const string ImportCompleteTitle = "Import Completed";
        /// <summary>
        /// This one caption holds four &lt;ST&gt; placeholders and three &lt;NL&gt; tags, one
        /// between each pair of result lines, so a translation should keep all seven tags.
        /// </summary>
        internal const string ImportCompleteMessage = "Records Processed = <ST><NL>Successfully imported = <ST><NL>Blank Entries Not Imported = <ST><NL>Failed To Import = <ST>";
        internal const string RightToLeft = "Right To Left";
        internal const string LeftToRight = "Left To Right";
        internal const string ExportToCsvDialogTitle = "Export Translations";
        internal const string LoadImportFileDialogTitle = "Import Translation Strings";
        internal const string NlTagDescription = "The tag <ST> indicates that a new line will be inserted.";
        /// <summary>
        /// This text and StTagDescriptionEnd are two separate captions, so each is returned and
        /// translated on its own.
        /// </summary>
        internal const string StTagDescriptionBeginning = "The tag";
        internal const string StTagDescriptionEnd = "is a placeholder for text that will be inserted at run-time";

        /// <summary>
        /// Builds a fresh list on each call, so a caller may change it without affecting later
        /// calls; it holds the twelve constants in the order they are added below.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            List<string> captions = new List<string>();

            captions.Add(SearchTextNotFoundMessage);
            captions.Add(UnableToCompleteImportTitle);
            captions.Add(UnableToCompleteImportMessage);
            captions.Add(ImportCompleteTitle);
            captions.Add(ImportCompleteMessage);
            captions.Add(RightToLeft);
            captions.Add(LeftToRight);
            captions.Add(ExportToCsvDialogTitle);
            captions.Add(LoadImportFileDialogTitle);
            captions.Add(NlTagDescription);
            captions.Add(StTagDescriptionBeginning);
            captions.Add(StTagDescriptionEnd);

            // A new constant in this region is missing from the returned list unless an Add call
            // for it is also written above.
            return captions;
        }
        #endregion

        /// <summary>
        /// Loads the objects to be recognized by the translation manager
        /// </summary>
        public static void LoadObjects()
        {
            // load the dialog that allows for the editing of the translations
            new EditTranslationsDialog();

            // load the dialog that allows for the selection of the language translation
            new LanguageSettingsDialog();
        }
    }
}
