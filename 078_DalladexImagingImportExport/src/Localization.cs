/*
 * Collects the user-facing texts of the import/export dialog as constants and exposes them for
 * translation.
 */
using System.Collections.Generic;
using Dalladex.Imaging.ImportExport.Views;

namespace Dalladex.Imaging.ImportExport
{
    public static class Localization
    {
        /// <summary>
        /// Each title pairs with a description and an OK-button text for the same dialog style.
        /// </summary>
        internal const string ExportTitle = "Export Image";
        internal const string ImportTitle = "Import Image";
        internal const string GeneratePathTitle = "Generate Image Path";
        internal const string ExportDesc = "Select the image field to export, the folder where the images will be saved and the file naming convention.";
        internal const string ImportDesc = "Select the field that will be used to store the images and specify the image file naming convention.";
        internal const string GeneratePathDesc = "Select the field that will be used to store the generated image file paths and configure the file naming convention.";
        internal const string OkButtonExport = "Export";
        internal const string OkButtonImport = "Import";
        internal const string OkButtonGeneratePath = "OK";
        internal const string NoImageFieldsTitle = "No Images Fields";
        internal const string NoImageFieldsImportMsg = "Import cannot be performed because no image fields were found.";
        internal const string NoImageFieldsExportMsg = "Export cannot be performed because no image fields were found.";

        /// <summary>
        /// Returns all twelve constants in one list, so a new caption must be added here as well.
        /// The form's Style setter passes the same wording to Translate as its own literals, so
        /// changing a constant here does not change what the form shows.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
                       {
                           ExportTitle,
                           ImportTitle,
                           GeneratePathTitle,
                           ExportDesc,
                           ImportDesc,
                           GeneratePathDesc,
                           OkButtonExport,
                           OkButtonImport,
                           OkButtonGeneratePath,
                           NoImageFieldsTitle,
                           NoImageFieldsExportMsg,
                           NoImageFieldsImportMsg
                       };
        }

        /// <summary>
        /// Constructing the form runs InitializeComponent, LocalizeForm and the Export style setup,
        /// and the instance is kept nowhere.
        /// </summary>
        public static void LoadObjects()
        {
            new ImportExportForm();
        }
    }
}
