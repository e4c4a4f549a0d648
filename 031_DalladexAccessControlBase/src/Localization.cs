/*
 * Holds the English texts for the access control settings screens and shows the two yes/no dialogs
 * that use them. Each text goes through Translate when shown. GetProjectCaptions gathers most of
 * the captions into one list, and LoadObjects builds an AdvancedOptionsControl once and discards
 * it.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.Base.Views;
using Dalladex.UiLocalization;
using System.Windows;

namespace Dalladex.AccessControl.Base
{
    public static class Localization
    {
        private const string CloseAccessManagerMessage = "Close Access Manager and discard any changes made to the settings?";
        private const string CloseAccessManagerTitle = "Abandon Changes";

        private const string SettingsSavedMessage = "The configuration has been saved.<NL><NL>Do you want to close Access Manager?";
        private const string SettingsSavedTitle = "Success";

        /// <summary>
        /// Returns true only when the user picks Yes.
        /// </summary>
        public static bool ShowCloseAccessManagerMessage()
        {
            var result = MessageBox.Show(CloseAccessManagerMessage.Translate(), CloseAccessManagerTitle.Translate(),
                MessageBoxButton.YesNo, MessageBoxImage.Question);

            return result == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Same pattern: true only for Yes.
        /// </summary>
        public static bool ShowSettingsSavedMessage()
        {
            var result = MessageBox.Show(SettingsSavedMessage.Translate(), SettingsSavedTitle.Translate(),
                MessageBoxButton.YesNo, MessageBoxImage.Question);

            return result == MessageBoxResult.Yes;
        }


        /// <summary>
        /// Public, unlike the dialog texts above, so other code can show it directly.
        /// </summary>
        public const string UnableToOpenTempFileMessage = "Unable to open Lobby Track temp file.";

        /// <summary>
        /// Reads the static fields at call time, so any runtime change to them shows up in the
        /// list.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            return new List<string>
            {
                AdvancedOptionsDescription,
                UpdateOnEditCaption,
                DeleteOnDeactivateCaption,

                CloseAccessManagerMessage,
                CloseAccessManagerTitle,

                SettingsSavedMessage,
                SettingsSavedTitle,

                UnableToOpenTempFileMessage,
                FieldsCaption,
            };
        }

        public static void LoadObjects()
        {
            ////Views
            new AdvancedOptionsControl();
        }

        /// <summary>
        /// Static fields rather than constants, so their values can be replaced at run time.
        /// </summary>
        public static string AdvancedOptionsDescription = "Configure the additional options.";
        public static string UpdateOnEditCaption = "Update user in the <ST> system when record is edited";
        public static string DeleteOnDeactivateCaption = "Remove user from <ST> system when card is deactivated";
        public const string FieldsCaption = "Fields";
        public const string ErrorTitle = "Error";
    }
}
