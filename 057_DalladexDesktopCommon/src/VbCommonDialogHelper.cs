using System;
using System.Runtime.InteropServices;
using SyneRa;
using Services = Dalladex.Desktop.Common.Services;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Helpers for creating common dialogs in a native application without needing to spawn a child process.  This was the "CommonDialogHelper" class in 
    /// TaskPaneHelper.dll which replaced "CommonDialogHost" and "AppHost" in Templates.dll, reworked to be a .Net class rather than a Visual Basic class
    /// to speed up the generation of common dialogs and their calls with no loss of functionality.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E2769888-D7C2-467E-9136-7C33631F70A7")]
    public class VbCommonDialogHelper : Common.IVbCommonDialogHelper
    {
        /// <summary>
        /// Summon an Open dialog with the specified pre-defined filter.
        /// </summary>
        /// <param name="initialFolder">If null, the current working directory will be used, and of this is also empty, like if the program runs as a service, then MyDocuments will be used instead.</param>
        public string ShowOpenFileDialog(Services.CommonDialogHelpers.CommonDialogUsage dialogUsage, string initialFolder, string initialFileName)
        {
            // This only forwards to the shared service, so COM callers and .NET callers get the
            // same dialog behaviour, including how a null initialFolder is handled.
            return Services.CommonDialogHelpers.ShowOpenFileDialog(dialogUsage, initialFolder, initialFileName);
        }

        /// <summary>
        /// Wrapper to browse for a folder, using the specified initial directory.
        /// </summary>
        public string BrowseForFolder(string initialDirectory)
        {
            // The folder picker is forwarded unchanged to ShowSelectFolderDialog.
            return Services.CommonDialogHelpers.ShowSelectFolderDialog(initialDirectory);
        }

        /// <summary>
        /// Show the save dialog and return the filename and extension in the selectedExtension parameter.
        /// </summary>
        public string ShowSaveFileDialog(Services.CommonDialogHelpers.CommonDialogUsage dialogUsage, string initialDirectory, string defaultFileName, ref string selectedExtension, out bool actionCancelled)
        {
            // The ref and out parameters are passed straight through. Whatever the service writes
            // to selectedExtension and actionCancelled is what the COM caller receives.
            return Services.CommonDialogHelpers.ShowSaveFileDialog(dialogUsage, initialDirectory, defaultFileName, ref selectedExtension, out actionCancelled);
        }

        /// <summary>
        /// This method has no documentation comment. It forwards to the service and returns its
        /// TokenValueDictionary unchanged.
        /// </summary>
        public TokenValueDictionary ShowOpenMultiFileDialog(Services.CommonDialogHelpers.CommonDialogUsage dialogUsage, string initialFolder)
        {
            return Services.CommonDialogHelpers.ShowOpenMultiFileDialog(dialogUsage, initialFolder);
        }

    }
}
