/*
 * Shows the connector's modal message boxes for database settings and passes each text through
 * UiLocalizationUtilities.Translate. Each call blocks until the user clicks OK.
 */
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.WatchListManager.Database
{
    static class Messages
    {
        public static void ShowMessageSelectADatabase()
        {
            // Uses the error icon and the localized Database Settings caption, the same as the
            // table prompt below.
            MessageBox.Show(
             UiLocalizationUtilities.Translate("Enter an Access file location or a connection string."),
             UiLocalizationUtilities.Translate("Database Settings"),
             MessageBoxButtons.OK,
             MessageBoxIcon.Error);
        }



        public static void ShowMessageSelectATable()
        {
            MessageBox.Show(
                UiLocalizationUtilities.Translate("Select a table from the list."),
                UiLocalizationUtilities.Translate("Database Settings"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Uses the information icon, while the other three messages all use the error icon.
        /// </summary>
        public static void ShowMessageTestConnectionSuccessful()
        {

            MessageBox.Show(
                UiLocalizationUtilities.Translate("Test connetion succeeded."),
                "",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

        }

        public static void ShowMessageTestConnectionFailed(string errorMessage)
        {
            // errorMessage goes to Translate as a separate argument instead of being joined into
            // the text, so the text passed for translation stays fixed.
            MessageBox.Show(
                UiLocalizationUtilities.Translate("Unable to connect to the database.<NL> Error: <ST>", errorMessage),
                "",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }


}
