using System.Runtime.InteropServices;
using SyneRa;
using static Dalladex.Desktop.Common.Services.CommonDialogHelpers;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Provides methods to show a Common Dialog (Open/Save) in VB6 code.
    /// </summary>
    [Guid("B78694FF-9E7D-40C7-8FB5-20F16AB3F240")]
    [ComVisible(true)]
    public interface IVbCommonDialogHelper
    {
        /// <summary>
        /// The usage value picks which kind of file the dialog is for; the string returned is the
        /// chosen path.
        /// </summary>
        string ShowOpenFileDialog(CommonDialogUsage dialogUsage, string initialFolder, string initialFileName);
        string BrowseForFolder(string initialDirectory);

        /// <summary>
        /// selectedExtension goes in as the default and comes back as the one picked;
        /// actionCancelled tells a cancel apart from an empty result.
        /// </summary>
        string ShowSaveFileDialog(CommonDialogUsage dialogUsage, string initialDirectory, string defaultFileName, ref string selectedExtension, out bool actionCancelled);

        // tokenKey = selected file
        // tokenValue = target folder
        TokenValueDictionary ShowOpenMultiFileDialog(CommonDialogUsage dialogUsage, string initialFolder);
    }
}
