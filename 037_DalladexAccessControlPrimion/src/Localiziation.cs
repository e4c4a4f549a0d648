/*
 * Gathers the user-facing English texts of the access manager settings dialog as constants and
 * provides them as a list for the UI localization library. The texts cover closing and saving
 * prompts, blank-field errors for the four required values, unmapped-field warnings, and errors
 * for missing or nonexistent import folders. Tokens in angle brackets such as <NL> and <ST> are
 * kept inside the strings exactly as written.
 */
namespace Dalladex.AccessControl.Primion
{
    using System;
    using System.Collections.Generic;
    using SyneRa.Logging;
    using Dalladex.UiLocalization;
    using Views;

    public static class Localiziation
    {
        public const string CloseAccessManagerMessage = "Close Access Manager and discard any changes made to the settings?";
        public const string CloseAccessManagerTitle = "Abandon Changes";

        public const string SettingsSavedMessage = "The configuration has been saved.<NL><NL>Do you want to close Access Manager?";
        public const string SuccessTitle = "Success";

        public const string SettingsDirectionText = "Select the <ST> fields that will be used to specfy the the Person Number,Card Number, End Date, Access Type and additional information fields";
        public const string FieldsText = "Fields";

        public const string BlankReferenceCodeError = "Person Number cannot be blank";
        public const string BlankRfidCodeError = "RFID Code cannot be blank";

        public const string BlankAccessTypeError = "Access Type cannot be blank";
        public const string BlankEndDateError = "End Date cannot be blank";


        public const string MissingFieldsMessagePrefix = "At least one required field is not mapped.";
        public const string MissingFieldsMessageSuffix = "Please map the missing fields and try again.";
        public const string MissingFieldsMessageTitle = "Required Fields Missing";

        /// <summary>
        /// The prefix heads a message that lists below it the check-in and check-out lines that
        /// follow it here.
        /// </summary>
        public const string MissingImportFilePrefix = "The following folders must be set";
        public const string MissingImportFileForCheckIn = "- Activation Import File Folder";
        public const string MissingImportFileForCheckOut = "- Deactivation Import File Folder";
        public const string MissingImportFileTitle = "Import File Location Missing";

        public const string InvalidFilePathsPrefix = "The following folders do not exist";
        public const string InvalidFilePathsSuffix = "Select a different folder to continue";
        public const string InvalidFilePathsTitle = "Invalid Import File Folder";

        /// <summary>
        /// Returns a new list on each call, in a fixed order, taken from the constants declared
        /// above.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>()
            {
                CloseAccessManagerMessage,
                CloseAccessManagerTitle,
                SettingsSavedMessage,
                SuccessTitle,
                SettingsDirectionText,
                FieldsText,
                BlankReferenceCodeError,
                BlankRfidCodeError,
                BlankAccessTypeError,
                BlankEndDateError,
                MissingFieldsMessagePrefix,
                MissingFieldsMessageSuffix,
                MissingFieldsMessageTitle,
                MissingImportFileForCheckIn,
                MissingImportFileForCheckOut,
                MissingImportFileTitle,
                InvalidFilePathsPrefix,
                InvalidFilePathsSuffix,
                InvalidFilePathsTitle
            };
        }

        /// <summary>
        /// Only creates an AccessManagerUi through its parameterless constructor and does not keep
        /// or show it.
        /// </summary>
        public static void LoadObjects()
        {
            new AccessManagerUi();
        }
    }
}
