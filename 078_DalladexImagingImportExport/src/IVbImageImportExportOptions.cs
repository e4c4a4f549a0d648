/*
 * Declares the COM-visible contract a client uses to persist import/export settings as text, read
 * their values one by one, and open the configuration dialog in one of three modes.
 */
using System.Runtime.InteropServices;
using Dalladex.Imaging.ImagePath;

namespace Dalladex.Imaging.ImportExport
{
    public enum ImageImportExportDialogStyle
    {
        Import = 0,
        Export = 1,
        GeneratePath = 2
    }

    [ComVisible(true)]
    [Guid("1FDE94F1-B3B1-41C9-BFAF-B204604F4118")]
    public interface IVbImageImportExportOptions
    {
        string GetSaveTag();
        void AssignObject(IVbImageImportExportOptions importExportOptions);
        void ReadObject(string buffer);
        string WriteObject();
        string GetImageField();
        VbImagePathOptions GetImagePathOptions();
        bool GetSaveExportPathToDb();
        string GetExportPathDbField();
        /// <summary>
        /// The field lists arrive as single comma-separated strings.
        /// </summary>
        bool ShowConfigurationDialog(ImageImportExportDialogStyle style, string binaryDbFields, string asciiDbFields,
                                     out bool configurationChanged);
    }
}
