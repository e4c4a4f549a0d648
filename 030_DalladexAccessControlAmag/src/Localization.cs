/*
 * Holds the AMAG settings screen's English UI captions and messages as compile-time constants.
 * GetProjectCaptions gathers them into one list for the localization layer, and LoadObjects builds
 * the view whose text needs translation. Neither method keeps state, so they can be called in any
 * order and more than once.
 */
using System.Collections.Generic;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Amag
{
    /// <summary>
    /// Helper class for UI translations
    /// </summary>
    public static class Localization
    {

		

        #region List of translatable UI strings
        /// <summary>
        /// Every constant in this region is also listed in GetProjectCaptions. A new caption added
        /// here but not added there is left out of that list.
        /// </summary>
        internal const string MsgContactinServer = "Attempting to contact AMAG server...";
        internal const string MsgLoginSuccess = "Login successful...";
        internal const string MsgLoginFailed = "Unable to login to server, check user name and password";
        internal const string MsgErrorContactingServer = "Unable to contact server, check server name";
        internal const string MsgUnknownErrorOccured = "An unknown error occured, see log file for details";
        internal const string MsgRetrievingAmagGroups = "Retrieving data...";
        internal const string MsgUnableToRetrieveAmagGroups = "Unable to retrieve AMAG groups.";
        internal const string MsgUnableToRetrieveAmagAccessCodes = "Unable to retrieve AMAG Access Codes.";
        internal const string MsgSuccess = "Success";
        /// <summary>
        /// The "&lt;ST&gt;" token is part of the literal text. It appears in this caption and the
        /// next one, and GetProjectCaptions returns it unchanged.
        /// </summary>
        internal const string SettingsDirectionLabelCaption = "Select the AMAG Badge Type and Access Code then map the AMAG fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the AMAG server.";
        internal const string EmployeeReferenceCaption = "* Employee Reference, available only when the Cardholder Badge Type is selected, can be used to store the <ST> ID number.";
        internal const string InvalidConnectionSettingsMessage = "Please enter a valid server, User Name, and Password.";
        internal const string InvalidConnectionSettingsTitle = "Server or Login / Password Missing";
        internal const string InvalidCredentialsMessage = "Please enter a valid Login ID and Password.";
        internal const string InvalidCredentialsTitle = "Login ID / Password Missing";
        /// <summary>
        /// The start and end of the missing-fields message are separate strings. The per-field
        /// captions below begin with two spaces and a dash, so they can be shown as items between
        /// the two.
        /// </summary>
        internal const string MissingRequiredFieldsMessageStart = "At least one required field is not mapped.";
        internal const string MissingRequiredFieldsMessageEnd = "Please map the missing fields and try again.";
        internal const string MissingRequiredFieldsTitle = "Required Field(s) Missing";
        internal const string MissingRequiredFieldBadgeTypeCaption = "  - AMAG Badge Type cannot be blank";
        internal const string MissingRequiredFieldCardNumberCaption = "  - Card Number field cannot be blank";
        internal const string MissingRequiredFieldFirstNameCaption = "  - First Name field cannot be blank";
        internal const string MissingRequiredFieldLastNameCaption = "  - Last Name field cannot be blank";
        internal const string MissingRequiredFieldStartDateCaption = "  - Start Date field cannot be blank";

        #endregion

        /// <summary>
        /// Builds a new list on every call, so a caller that changes it does not affect later
        /// calls. The list holds the 23 constants above in the order they are declared.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>()
            {
                MsgContactinServer,
                MsgLoginSuccess,
                MsgLoginFailed,
                MsgErrorContactingServer,
                MsgUnknownErrorOccured,
                MsgRetrievingAmagGroups,
                MsgUnableToRetrieveAmagGroups,
                MsgUnableToRetrieveAmagAccessCodes,
                MsgSuccess,
                SettingsDirectionLabelCaption,
                EmployeeReferenceCaption,
                InvalidConnectionSettingsMessage,
                InvalidConnectionSettingsTitle,
                InvalidCredentialsMessage,
                InvalidCredentialsTitle,
                MissingRequiredFieldsMessageStart,
                MissingRequiredFieldsMessageEnd,
                MissingRequiredFieldsTitle,
                MissingRequiredFieldBadgeTypeCaption,
                MissingRequiredFieldCardNumberCaption,
                MissingRequiredFieldFirstNameCaption,
                MissingRequiredFieldLastNameCaption,
                MissingRequiredFieldStartDateCaption
            };
        }
        /// <summary>
        /// Constructs an AccessManagerUi and discards the reference without storing it. Any effect
        /// of this call comes from that constructor.
        /// </summary>
        public static void LoadObjects()
        {
            //any views that need translation object declarations go here
           
			new Views.AccessManagerUi();
        }

    }
}
