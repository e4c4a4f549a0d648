/*
 * Holds the connector's English caption text as constants and lists them for localization, and
 * creates the main view so its captions are picked up as well. Markers such as <ST> and <NL> stay
 * in the text as written; nothing in this class replaces them. The class holds no state of its
 * own.
 */
using System.Collections.Generic;
using Dalladex.KantechConnector.Views;

namespace Dalladex.KantechConnector
{
    public class Localization
    {
        /// <summary>
        /// These are const, so their text is compiled into each caller; changing one means
        /// rebuilding the code that uses it.
        /// </summary>
        public const string ContactingServerMessage = "Attempting to contact Kantech server...";
        public const string LoginSuccessMessage = "Login successful...";
        public const string LoginFailedMessage = "Unable to login to server, check user name and password";
        public const string ErrorContactingServerMessage = "Unable to constact server, check server name and port";
        public const string UnknowErrorOccuredMessage = "An unknown error occured, see log file for details";
        public const string RetrievingAccessLevelsMessage = "Retrieving Access Levels...";
        public const string UnableToRetrieveAccessLevels = "Unable to retrieve Kantech Access Levels";
        public const string RetrievingCardTypesMessage = "Retieving Card Types...";
        public const string UnableToRetrieveCardTypes = "Unable to retrieve Kantech Card Types";
        public const string SuccessMessage = "Success";
        public const string ErrorTitle = "Error";
        public const string CloseAccessManagerTitle = "Abandon Changes";
        public const string CloseAccessManagerMessage = "Close Access Manager and discard any changes made to the settings?";
        public const string SettingsSavedMessage = "The configuration has been saved. <NL><NL>Do you want to close Access Manager?";
        public const string SettingsTabDirections = "Enter the Kantech Access Level that cardholders will be assigned and map the Kantech group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the Kantech system.";
        /// <summary>
        /// DriverManager passes this same text as a literal to UiLocalizationUtilities.Translate,
        /// so a change here must be repeated in that literal.
        /// </summary>
        public const string UnableToOpenTempFileMessage = "Unable to open the temp file.";
        public const string ProgramGroupFieldsCaption = "<ST> <ST> Fields";
        public const string InvalidConnectionSettingsMessage = "Please enter the incomplete connection settings.";
        public const string InvalidConnectionSettingsTitle = "Incomplete Connection Settings.";
        public const string MissingFieldsMessageIntro = "At least one required field is not mapped.";
        public const string MissingFieldsMessageEnding = "Please map the missing fields and try again.";
        public const string MissingFieldsTitle = "Required Field(s) Missing";
        /// <summary>
        /// Each MissingField text starts with " - "; this class adds no separator when they are
        /// combined with the intro and the ending.
        /// </summary>
        public const string MissingFieldAccessLevel = " - Kantech Access Level cannot be blank";
        public const string MissingFieldCardType = " - Kantech Card Type cannot be blank";
        public const string MissingFieldRecordId = " - Kantech Record Id cannot be blank";
        public const string MissingFieldCardNumber = " - Card Number cannot be blank";
        public const string MissingFieldUsername = " - Kantech Username cannot be blank:";
        public const string MissingFieldStartDate = " - Start Date cannot be blank:";

        /// <summary>
        /// Lists all 28 constants in the order they are declared; a constant added above but not
        /// here is left out of the captions this method reports.
        /// </summary>
        public List<string> GetProjectCaptions()
        {
            var captions = new List<string>
                               {
                                   ContactingServerMessage, 
                                   LoginSuccessMessage,
                                   LoginFailedMessage, 
                                   ErrorContactingServerMessage, 
                                   UnknowErrorOccuredMessage, 
                                   RetrievingAccessLevelsMessage, 
                                   UnableToRetrieveAccessLevels,
                                   RetrievingCardTypesMessage,
                                   UnableToRetrieveCardTypes,
                                   SuccessMessage,
                                   ErrorTitle,
                                   CloseAccessManagerTitle,
                                   CloseAccessManagerMessage,
                                   SettingsSavedMessage,
                                   SettingsTabDirections,
                                   UnableToOpenTempFileMessage,
                                   ProgramGroupFieldsCaption,
                                   InvalidConnectionSettingsMessage,
                                   InvalidConnectionSettingsTitle,
                                   MissingFieldsMessageIntro,
                                   MissingFieldsMessageEnding,
                                   MissingFieldsTitle,
                                   MissingFieldAccessLevel,
                                   MissingFieldCardType,
                                   MissingFieldRecordId,
                                   MissingFieldCardNumber,
                                   MissingFieldUsername,
                                   MissingFieldStartDate
                               };

            // A new list is built on every call, so a caller changing it does not affect later
            // calls.
            return captions;
        }

        /// <summary>
        /// Reference all objects so that their captions get picked up by the localization
        /// </summary>
        public void LoadObjects()
        {
            // The view is created and dropped at once; only what its constructor does has any
            // effect, so each call builds a full AccessManagerUI.
            new AccessManagerUI(); 
        }
    }
}
