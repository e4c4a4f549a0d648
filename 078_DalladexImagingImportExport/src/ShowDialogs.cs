/*
 * Runs the options dialog modally and hands back an edited copy of the settings only when the user
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Imaging.ImportExport.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging.ImportExport
{
    public static class ShowDialogs
    {
        public static bool ShowImportExportOptionsDialog(ref ImportExportOptions importExportOptions,
                                                         ImageImportExportDialogStyle style, 
                                                         IEnumerable<string> binaryFields, 
                                                         IEnumerable<string> asciiFields, 
                                                         out bool configurationChanged)
        {
            // Assigned first so that the out value is false on cancel and on any exception.
            configurationChanged = false;

            try
            {
                var form = new ImportExportForm(style, binaryFields, asciiFields);
                form.WriteValuesToUi(importExportOptions);

                if (form.ShowDialog() != DialogResult.OK) return false;

                ImportExportOptions newOptions = form.ReadValuesFromUi();
                // The comparison runs before the replacement, so the flag reports whether the
                // confirmed values differ from the ones passed in.
                configurationChanged = !importExportOptions.IsSameAs(newOptions);

                importExportOptions = newOptions;

                return true;
            }
            catch (Exception ex)
            {
                // Errors go to the shared handler, and the caller's options stay as they were.
                ex.HandleException();
                return false;
            }
        }
    }
}
