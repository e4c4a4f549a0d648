/*
 * Holds the fixed English strings that the S2 module shows to users, as internal constants.
 * GetProjectCaptions is the public way to get all of them at once. LoadObjects creates the
 * AccessManagerUi view. Because the constants are internal, only this assembly and the assemblies
 * it grants internals access to can read them by name. Other code has to go through
 * GetProjectCaptions.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.S2.Views;

namespace Dalladex.AccessControl.S2
{
    public static class Localization
    {
        #region Strings
        /// <summary>
        /// Every constant must also be listed in GetProjectCaptions. A constant left out of that
        /// list is not returned with the rest.
        /// </summary>
        internal const string ContactingServerMessage = "Attempting to contact S2 NetBox...";
        internal const string LoginSuccessMessage = "Login successful...";
        internal const string LoginFailedMessage = "Unable to login to NetBox, check user name and password";
        internal const string ErrorContactingServerMessage = "Unable to contact NetBox, check IP Address";
        internal const string UnknownErrorOccuredMessage = "An unknown error occured, see log file for details";
        internal const string RetrievingS2GroupsMessage = "Retrieving data...";
        internal const string UnableToRetrieveS2CardFormatsMessage = "Unable to retrieve S2 card formats.";
        internal const string UnableToRetrieveS2AccessLevelsMessage = "Unable to retrieve S2 access levels.";
        internal const string SuccessMessage = "Success";
        /// <summary>
        /// The &lt;ST&gt; token is plain literal text in this string, and nothing in this class
        /// replaces it.
        /// </summary>
        internal const string DescriptionLabelCaption = "Select the S2 Card Format and Access Level that visitors will be assigned and map the S2 group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the S2 NetBox.";
        internal const string InvalidConnectionSettingsMessage = "Please enter a valid IP Address, Port, User Name, and Password.";
        internal const string InvalidConnectionSettingsTitle = "Server, IP Address, or Login / Password Missing";
        /// <summary>
        /// The start text, the per-field lines (each indented with two spaces and a dash) and the
        /// end text are kept as separate strings. This class never joins them.
        /// </summary>
        internal const string MissingRequiredFieldsMessageStart = "At least one required field is not mapped.";
        internal const string MissingRequiredFieldsMessageEnd = "Please map the missing fields and try again.";
        internal const string MissingRequiredFieldsTitle = "Required Field(s) Missing";
        internal const string MissingRequiredFieldsCardFormatCaption = "  - S2 Card Format cannot be blank";
        internal const string MissingRequiredFieldsRecordIdCaption = "  - S2 Record ID field cannot be blank";
        internal const string MissingRequiredFieldsCardNumber = "  - Encoded Card Number field cannot be blank";
        internal const string MissingRequiredFieldsFirstName = "  - First Name field cannot be blank";
        internal const string MissingRequiredFieldsLastName = "  - Last Name field cannot be blank";
        internal const string MissingRequiredFieldsStartDate = "  - Start Date field cannot be blank";
        #endregion

        /// <summary>
        /// Builds a new list on every call, holding all 21 constants in declaration order. A caller
        /// can change the returned list without affecting later calls.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
            {
                ContactingServerMessage,
                LoginSuccessMessage,
                LoginFailedMessage,
                ErrorContactingServerMessage,
                UnknownErrorOccuredMessage,
                RetrievingS2GroupsMessage,
                UnableToRetrieveS2CardFormatsMessage,
                UnableToRetrieveS2AccessLevelsMessage,
                SuccessMessage,
                DescriptionLabelCaption,
                InvalidConnectionSettingsMessage,
                InvalidConnectionSettingsTitle,
                MissingRequiredFieldsMessageStart,
                MissingRequiredFieldsMessageEnd,
                MissingRequiredFieldsTitle,
                MissingRequiredFieldsCardFormatCaption,
                MissingRequiredFieldsRecordIdCaption,
                MissingRequiredFieldsCardNumber,
                MissingRequiredFieldsFirstName,
                MissingRequiredFieldsLastName,
                MissingRequiredFieldsStartDate
            };
        }

        /// <summary>
        /// Creates an AccessManagerUi and keeps no reference to it, so the only effect is whatever
        /// its constructor does.
        /// </summary>
        public static void LoadObjects()
        {
            new AccessManagerUi();
        }
    }
}
