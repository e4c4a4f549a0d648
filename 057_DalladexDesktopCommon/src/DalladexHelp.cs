/*
 * Opens the first compiled help file found in the program's help folder at a given topic, by topic
 * ID unless the caller chooses another navigation. When the folder or the file is missing, a
 * warning shows the folder path instead.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Opens the program's help file (the compiled help in the help folder, whatever its name) at
    /// the topic of a dialog.
    /// </summary>
    public static class DalladexHelp
    {
        public static void OpenHelp(HelpContextId helpContextId)
        {
            OpenHelp(HelpNavigator.TopicId, helpContextId);
        }

        public static void OpenHelp(HelpNavigator helpNavigator, HelpContextId helpContextId)
        {
            try
            {
                var helpFolder = AppFolderPaths.GetHelpFileFolder();
                // A missing folder is treated like an empty one; Directory.GetFiles promises no
                // order, so with several .chm files whichever comes back first is opened.
                var helpFile = Directory.Exists(helpFolder) ? Directory.GetFiles(helpFolder, "*.chm").FirstOrDefault() : null;
                if (helpFile == null)
                {
                    MessageBox.Show(helpFolder, UiLocalizationUtilities.Translate(Localization.UnableToOpenHelpTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The context id is passed as its number in invariant digits, so an id of 1234
                // becomes "1234" as the help call's parameter.
                Help.ShowHelp(null, helpFile, helpNavigator, ((int)helpContextId).ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                // Errors go to HandleException and are rethrown only when it returns true.
                if (ex.HandleException()) throw;
            }
        }
    }
}
