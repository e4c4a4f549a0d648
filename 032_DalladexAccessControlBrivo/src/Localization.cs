/*
 * Keeps the user-facing text of the configuration dialog as constants and lists them for
 * localization. GetProjectCaptions returns every caption constant declared here, seventeen in all.
 * LoadObjects only constructs a dialog.
 */
using System.Collections.Generic;

namespace Dalladex.AccessControl.Brivo
{
    public static class Localization
    {
        /// <summary>
        /// The order follows the declarations below. A new caption constant appears in this list
        /// only if it is also added here.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions() => new List<string>
        {
            MsgContactingServer,
            MsgRetrievingGroups,
            MsgLoginFailed,
            MsgSuccess,
            MsgUnableToRetrieveGroups,
            DescriptionLabelCaption,
            MissingCredentialsMessage,
            MissingCredentialsTitle,
            MissingRequiredFieldsCaptionStart,
            MissingRequiredFieldsCaptionEnd,
            MissingRequiredFieldsTitle,
            MissingRequiredFieldBrivoGroupCaption,
            MissingRequiredFieldRecordIdCaption,
            MissingRequiredFieldCardNumberCaption,
            MissingRequiredFieldFirstNameCaption,
            MissingRequiredFieldLastNameCaption,
            MissingRequiredFieldStartDateCaption
        };

        /// <summary>
        /// Constructs a parameterless AccessManagerUi and discards it, so any effect comes from
        /// that constructor alone.
        /// </summary>
        public static void LoadObjects() => new Views.AccessManagerUi();

        #region Captions to be localized

        internal const string MsgContactingServer = "Contacting Brivo Server...";
        internal const string MsgRetrievingGroups = "Retrieving Brivo Groups...";
        internal const string MsgLoginFailed = "Unable to login to server, check username and password";
        internal const string MsgSuccess = "Success";
        internal const string MsgUnableToRetrieveGroups = "Unable to retrieve Brivo Groups";
        /// <summary>
        /// The &lt;ST&gt; markers are part of the stored text; nothing in this class replaces them.
        /// </summary>
        internal const string DescriptionLabelCaption = "Select the Brivo Group to which <ST> cardholders will be added and map the Brivo record fields to <ST> record fields. When a record is saved in <ST>, the cardholder will be added to the selected Group and the mapped values will be sent to the Brivo server.";
        internal const string MissingCredentialsMessage = "Please enter a valid Login ID and Password.";
        internal const string MissingCredentialsTitle = "Login ID / Password Missing";
        internal const string MissingRequiredFieldsCaptionStart = "At least one required field is not mapped.";
        internal const string MissingRequiredFieldsCaptionEnd = "Please map the missing fields and try again.";
        internal const string MissingRequiredFieldsTitle = "Required Field(s) Missing";
        /// <summary>
        /// Each required-field line begins with two spaces and a dash. Captions exist for six
        /// fields: group, record id, card number, first name, last name and start date. End date
        /// and PIN have none.
        /// </summary>
        internal const string MissingRequiredFieldBrivoGroupCaption = "  - Brivo Group cannot be blank";
        internal const string MissingRequiredFieldRecordIdCaption = "  - Record ID field cannot be blank";
        internal const string MissingRequiredFieldCardNumberCaption = "  - Card Number field cannot be blank";
        internal const string MissingRequiredFieldFirstNameCaption = "  - First Name field cannot be blank";
        internal const string MissingRequiredFieldLastNameCaption = "  - Last Name field cannot be blank";
        internal const string MissingRequiredFieldStartDateCaption = "  - Start Date field cannot be blank";

        #endregion
    }
}
