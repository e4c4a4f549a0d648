/*
 * Shows the Windows Forms open, save, multi-select open and folder dialogs, taking each dialog's
 * title and file filter from a CommonDialogUsage value. GetTitle and GetFilter map a usage to
 * translated strings, and Filter and Join build the "name|pattern" pairs that the dialogs' Filter
 * property expects. On the save path GetFilterExtensions parses that same filter back into
 * extensions. A caller's extension can then pick the filter shown first, and the extension of the
 * filter finally chosen is handed back. Cancelling any of these dialogs gives an empty string, or
 * an empty dictionary, rather than null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;
using L = Dalladex.Desktop.Common.Localization;

namespace Dalladex.Desktop.Common.Services
{
    /// <summary>
    /// Open, save and folder dialogs with the program's file filters and titles, chosen by what the
    /// dialog is for.
    /// </summary>
    public static class CommonDialogHelpers
    {
        /// <summary>
        /// Each value picks both a title in GetTitle and a filter in GetFilter. Some usages share
        /// one filter: OpenCardSourceFile with SaveCardSourceFile, and ExportDesignFile with
        /// ImportDocumentDatabase and SelectADesign. OpenRecordLayout shares its filter with
        /// SaveRecordLayout.
        /// </summary>
        public enum CommonDialogUsage
        {
            ImportFileDialog,
            ExportFileDialog,
            SaveImageAs,
            OpenCardSourceFile,
            SaveCardSourceFile,
            ExportDesignFile,
            SelectFileDataSource,
            OpenRecordLayout,
            SaveRecordLayout,
            SelectEncoderExe,
            ImportDocumentDatabase,
            SelectADesign,
            ImportTemplates,
            OpenCompany,
            SelectImage
        }

        public static string ShowOpenFileDialog(CommonDialogUsage dialogUsage, string initialFolder, string initialFileName)
        {
            return ShowOpenFileDialog(GetTitle(dialogUsage), dialogUsage, initialFolder, initialFileName);
        }

        public static string ShowOpenFileDialog(string title, CommonDialogUsage dialogUsage)
        {
            // Null folder and file name let GetInitialFolder choose the start folder and leave the
            // name box empty.
            return ShowOpenFileDialog(title, dialogUsage, null, null);
        }

        public static string ShowSelectFolderDialog(string initialDirectory)
        {
            // A null start path becomes an empty one, and a cancel returns an empty string.
            using (var dialog = new FolderBrowserDialog { Description = UiLocalizationUtilities.Translate(L.SelectFolderCaption), SelectedPath = initialDirectory ?? string.Empty })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : string.Empty;
            }
        }

        /// <summary>
        /// selectedExtension picks the filter shown first and returns the extension of the filter
        /// the file was saved under; actionCancelled tells a cancel from an empty name.
        /// </summary>
        public static string ShowSaveFileDialog(CommonDialogUsage dialogUsage, string initialDirectory, string defaultFileName, ref string selectedExtension, out bool actionCancelled)
        {
            return ShowSaveFileDialog(GetTitle(dialogUsage), dialogUsage, initialDirectory, defaultFileName, ref selectedExtension, out actionCancelled);
        }

        internal static string ShowSaveFileDialog(string title, CommonDialogUsage dialogUsage, string initialDirectory, string defaultFileName, ref string selectedExtension, out bool actionCancelled)
        {
            // The same filter string feeds the dialog and GetFilterExtensions, so the extension
            // array lines up index by index with the dialog's filter entries.
            var filter = GetFilter(dialogUsage);
            using (var dialog = new SaveFileDialog { Title = title, Filter = filter, InitialDirectory = GetInitialFolder(initialDirectory), FileName = defaultFileName ?? string.Empty, OverwritePrompt = true, AddExtension = true })
            {
                var extensions = GetFilterExtensions(filter);
                // A ref parameter can't be captured by the lambda below, so it is copied to a
                // local first.
                var extension = selectedExtension;
                // The match ignores only case and compares against extensions with "*." removed.
                // For example, "csv" or "CSV" finds the CSV entry, and any value that matches
                // nothing gives -1.
                var index = Array.FindIndex(extensions, e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
                // FilterIndex counts from 1, so a match at array index 0 gives 1, and no match
                // falls back to the first filter. With the ExportFileDialog filter, "csv" starts
                // the dialog on CSV.
                dialog.FilterIndex = index < 0 ? 1 : index + 1;
                // DefaultExt follows the starting filter, and AddExtension appends it to a name
                // typed without an extension.
                dialog.DefaultExt = extensions[dialog.FilterIndex - 1];

                // Any result but OK counts as a cancel, and selectedExtension then keeps the value
                // the caller passed.
                actionCancelled = dialog.ShowDialog() != DialogResult.OK;
                if (actionCancelled)
                {
                    return string.Empty;
                }
                // The user may have switched filters in the dialog, so the returned extension is
                // read from the final FilterIndex. For example, 2 gives the second entry's
                // extension.
                selectedExtension = extensions[dialog.FilterIndex - 1];
                return dialog.FileName;
            }
        }

        /// <summary>
        /// Each chosen file (token) with the folder it is in (value).
        /// </summary>
        public static TokenValueDictionary ShowOpenMultiFileDialog(CommonDialogUsage dialogUsage, string initialFolder)
        {
            // A cancel returns this empty dictionary, not null.
            var files = new TokenValueDictionary();
            using (var dialog = new OpenFileDialog { Title = GetTitle(dialogUsage), Filter = GetFilter(dialogUsage), InitialDirectory = GetInitialFolder(initialFolder), Multiselect = true, CheckFileExists = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return files;
                }
                foreach (var fileName in dialog.FileNames)
                {
                    // The token is the bare file name and the value is its folder, so
                    // C:\Data\a.csv gives "a.csv" and "C:\Data".
                    files.AddTokenValuePair(Path.GetFileName(fileName), Path.GetDirectoryName(fileName));
                }
            }
            return files;
        }

        private static string ShowOpenFileDialog(string title, CommonDialogUsage dialogUsage, string initialFolder, string initialFileName)
        {
            // CheckFileExists makes the dialog refuse the name of a file that is not there, and a
            // cancel gives an empty string.
            using (var dialog = new OpenFileDialog { Title = title, Filter = GetFilter(dialogUsage), InitialDirectory = GetInitialFolder(initialFolder), FileName = initialFileName ?? string.Empty, CheckFileExists = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        /// <summary>
        /// No folder means the working folder, and where that is empty (as in a service) My
        /// Documents.
        /// </summary>
        private static string GetInitialFolder(string initialFolder)
        {
            if (!string.IsNullOrEmpty(initialFolder))
            {
                return initialFolder;
            }
            var currentFolder = Directory.GetCurrentDirectory();
            return string.IsNullOrEmpty(currentFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : currentFolder;
        }

        private static string GetTitle(CommonDialogUsage dialogUsage)
        {
            switch (dialogUsage)
            {
                case CommonDialogUsage.ExportFileDialog: return UiLocalizationUtilities.Translate(L.SaveFileAsDialogTitle);
                case CommonDialogUsage.SaveImageAs: return UiLocalizationUtilities.Translate(L.SaveImageAsDialogTitle);
                case CommonDialogUsage.OpenCardSourceFile: return UiLocalizationUtilities.Translate(L.OpenCardSourceFileDialogTitle);
                case CommonDialogUsage.SaveCardSourceFile: return UiLocalizationUtilities.Translate(L.SaveCardSourceFileDialogTitle);
                case CommonDialogUsage.ExportDesignFile: return UiLocalizationUtilities.Translate(L.ExportDesignFileDialogTitle);
                case CommonDialogUsage.SelectFileDataSource: return UiLocalizationUtilities.Translate(L.SelectFileDataSourceDialogTitle);
                case CommonDialogUsage.OpenRecordLayout: return UiLocalizationUtilities.Translate(L.OpenRecordLayoutDialogTitle);
                case CommonDialogUsage.SaveRecordLayout: return UiLocalizationUtilities.Translate(L.SaveRecordLayoutDialogTitle);
                case CommonDialogUsage.SelectEncoderExe: return UiLocalizationUtilities.Translate(L.SelectEncoderExeDialogTitle);
                case CommonDialogUsage.ImportDocumentDatabase: return UiLocalizationUtilities.Translate(L.ImportDocumentDatabaseDialogTitle);
                case CommonDialogUsage.SelectADesign: return UiLocalizationUtilities.Translate(L.SelectADesignDialogTitle);
                case CommonDialogUsage.ImportTemplates: return UiLocalizationUtilities.Translate(L.ImportTemplatesDialogTitle);
                case CommonDialogUsage.OpenCompany: return UiLocalizationUtilities.Translate(L.OpenCompanyDialogTitle);
                case CommonDialogUsage.SelectImage: return UiLocalizationUtilities.Translate(L.SelectImageDialogTitle);
                // ImportFileDialog has no case here, so it gets an empty title, as does any value
                // outside the enum.
                default: return string.Empty;
            }
        }

        private static string GetFilter(CommonDialogUsage dialogUsage)
        {
            // Each case lists its filters in the order the dialog shows them, and FilterIndex and
            // GetFilterExtensions depend on that order.
            switch (dialogUsage)
            {
                case CommonDialogUsage.ImportFileDialog:
                    return Join(Filter(L.TextDbFileFilterName, L.TextDbFileFilter), Filter(L.CsvFileFilterName, L.CsvFileFilter), Filter(L.TabDelimitedFilterName, L.TabDelimitedFilter));
                case CommonDialogUsage.ExportFileDialog:
                    return Join(Filter(L.CsvFileFilterName, L.CsvFileFilter), Filter(L.TabDelimitedFilterName, L.TabDelimitedFilter));
                case CommonDialogUsage.SaveImageAs:
                    return Join(Filter(L.ImageJpegFilterName, L.ImageJpegFilter), Filter(L.ImageBmpFilterName, L.ImageBmpFilter), Filter(L.ImagePngFilterName, L.ImagePngFilter), Filter(L.ImageTiffFilterName, L.ImageTiffFilter), Filter(L.ImageGifFilterName, L.ImageGifFilter));
                case CommonDialogUsage.OpenCardSourceFile:
                case CommonDialogUsage.SaveCardSourceFile:
                    // Usages with a single filter don't go through Join, so their dialogs have no
                    // All Files entry.
                    return Filter(L.CardSourceGroupFilterName, L.CardSourceGroupFilter);
                case CommonDialogUsage.ExportDesignFile:
                case CommonDialogUsage.ImportDocumentDatabase:
                case CommonDialogUsage.SelectADesign:
                    return Filter(L.DesignFilesFilterName, L.DesignFilesFilter);
                case CommonDialogUsage.SelectFileDataSource:
                    return Join(Filter(L.AccessFileFilterName, L.AccessOpenFileFilter), Filter(L.ExcelFileFilterName, L.ExcelFileFilter), Filter(L.TextDbFileFilterName, L.TextDbFileFilter),
                                Filter(L.DbaseFileFilterName, L.DbaseFileFilter), Filter(L.FoxProAllFilterName, L.FoxProAllFilter), Filter(L.OdbcDsnFileFilterName, L.OdbcDsnFileFilter), Filter(L.OleUdlFileFilterName, L.OleUdlFileFilter));
                case CommonDialogUsage.OpenRecordLayout:
                case CommonDialogUsage.SaveRecordLayout:
                    return Filter(L.RecordLayoutFileFilterName, L.RecordLayoutFileFilter);
                case CommonDialogUsage.SelectEncoderExe:
                    return Filter(L.ExecutableFileFilterName, L.ExecutableFileFiler);
                case CommonDialogUsage.ImportTemplates:
                    return Filter(L.ImportTemplatesFilterName, L.ImportTemplatesFilter);
                case CommonDialogUsage.OpenCompany:
                    // Both entries carry the same translated name, each with its own pattern.
                    return Join(Filter(L.CompanyFilterName, L.CompanyFileJltFilter), Filter(L.CompanyFilterName, L.CompanyFileServerFilter));
                case CommonDialogUsage.SelectImage:
                    return Join(Filter(L.ImageAllTypesFilterName, L.ImageAllTypesFilter), Filter(L.ImageBmpFilterName, L.ImageBmpFilter), Filter(L.ImageJpegFilterName, L.ImageJpegFilter), Filter(L.ImagePngFilterName, L.ImagePngFilter),
                                Filter(L.ImageTiffFilterName, L.ImageTiffFilter), Filter(L.ImageGifFilterName, L.ImageGifFilter), Filter(L.ImageIconFilterName, L.ImageIconFilter), Filter(L.ImagePcxBitmapFilterName, L.ImagePcxBitmapFilter), Filter(L.ImagePhotoshopFilterName, L.ImagePhotoshopFilter));
                default:
                    // Every named usage has a case above, so only a value cast from outside the
                    // enum gets All Files alone.
                    return Filter(L.AllFilesFilterName, L.AllFilesFilter);
            }
        }

        /// <summary>
        /// "CSV (Comma delimited)" and "(*.csv)|*.csv" give "CSV (Comma delimited) (*.csv)|*.csv";
        /// a filter that starts with "|" has its patterns in the name already.
        /// </summary>
        private static string Filter(string name, string filter)
        {
            // Only the name is translated and the pattern is used as given. The filter must not be
            // null, because StartsWith is called on it.
            return UiLocalizationUtilities.Translate(name) + (filter.StartsWith("|") ? string.Empty : " ") + filter;
        }

        /// <summary>
        /// Every usage but the plain file list ends with All Files.
        /// </summary>
        private static string Join(params string[] filters)
        {
            // The pairs are joined with "|" and one All Files pair is appended at the end. The
            // ExportFileDialog filter therefore has three pairs (CSV, tab-delimited and All
            // Files), which make six parts.
            return string.Join("|", filters) + "|" + Filter(L.AllFilesFilterName, L.AllFilesFilter);
        }

        /// <summary>
        /// The first extension of each filter, "*" for All Files.
        /// </summary>
        private static string[] GetFilterExtensions(string filter)
        {
            // The parts alternate between name and pattern, so pair i has its pattern at 2i+1. A
            // trailing odd part is dropped by the integer division.
            var parts = filter.Split('|');
            var extensions = new string[parts.Length / 2];
            for (var i = 0; i < extensions.Length; i++)
            {
                // Only the first pattern in a ";" list counts, so "*.jpg;*.jpeg" gives "jpg" and
                // "*.csv" gives "csv".
                extensions[i] = parts[2 * i + 1].Split(';')[0].Trim().Replace("*.", string.Empty);
            }
            return extensions;
        }
    }
}
