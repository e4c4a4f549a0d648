/*
 * Holds English user-interface and status texts as constants. GetProjectCaptions gathers them into
 * one list for callers that need every caption. A constant that is not added to that list is left
 * out of it. LoadObjects constructs an AccessManagerUi and drops the reference.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.Lenel.Views;

namespace Dalladex.AccessControl.Lenel
{
  public static class Localization
  {
    internal const string ContactingServerMessage = "Attempting to contact Lenel server...";

    internal const string LoginSuccessMessage = "Login successful...";

    internal const string LoginFailedMessage = "Unable to login to server, check user name and password";

    internal const string ErrorContactingServerMessage = "Unable to contact server, check server name";

    internal const string UnknownErrorOccuredMessage = "An unknown error occured, see log file for details";

    internal const string RetrievingAccessLevelsMessage = "Retrieving data...";

    internal const string UnableToRetrieveCardTypesMessage = "Unable to retrieve Lenel Badge Types";

    internal const string UnableToRetrieveAccessLevelsMessage = "Unable to retrieve Lenel Access Levels";

    internal const string SuccessMessage = "Success";

    /// <summary>
    /// The angle brackets are part of the displayed text.
    /// </summary>
    internal const string UseDefaultAccessLevelEntry = "<only badge default>";

    internal const string DescriptionFieldCaption =
      "Select the Lenel Badge Type and Access Level that cardholders will be assigned and map the Lenel group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the Lenel server.";

    internal const string InvalidCredentialsMessage = "Please enter a valid Server, User Name, and Password.";

    internal const string InvalidCredentialsTitle = "Server or Login / Password Missing";

    /// <summary>
    /// The Start and End messages pair with the caption lines that follow; each of those lines
    /// begins with two spaces and a dash.
    /// </summary>
    internal const string RequiredFieldsMissingMessageStart = "At least one required field is not mapped.";

    internal const string RequiredFieldsMissingMessageEnd = "Please map the missing fields and try again.";

    internal const string RequiredFieldsMissingTitle = "Required Field(s) Missing";

    /// <summary>
    /// The blank checks themselves are performed outside this class.
    /// </summary>
    internal const string RequiredFieldsMissingBadgeTypeCaption = "  - Lenel Badge Type cannot be blank";

    internal const string RequiredFieldsMissingRecordIdCaption = "  - Lenel Record ID field cannot be blank";

    internal const string RequiredFieldsMissingCardNumberCaption = "  - Card Number field cannot be blank";

    internal const string RequiredFieldsMissingFirstNameCaption = "  - First Name field cannot be blank";

    internal const string RequiredFieldsMissingLastNameCaption = "  - Last Name field cannot be blank";

    internal const string RequiredFieldsMissingStartDateCaption = "  - Start Date field cannot be blank";

    /// <summary>
    /// Builds a new list on each call. It holds all twenty-two constants in the order they are
    /// declared, so callers can change it without touching other callers' copies.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions() =>

      new List<string>
      {
        ContactingServerMessage,
        LoginSuccessMessage,
        LoginFailedMessage,
        ErrorContactingServerMessage,
        UnknownErrorOccuredMessage,
        RetrievingAccessLevelsMessage,
        UnableToRetrieveCardTypesMessage,
        UnableToRetrieveAccessLevelsMessage,
        SuccessMessage,
        UseDefaultAccessLevelEntry,
        DescriptionFieldCaption,
        InvalidCredentialsMessage,
        InvalidCredentialsTitle,
        RequiredFieldsMissingMessageStart,
        RequiredFieldsMissingMessageEnd,
        RequiredFieldsMissingTitle,
        RequiredFieldsMissingBadgeTypeCaption,
        RequiredFieldsMissingRecordIdCaption,
        RequiredFieldsMissingCardNumberCaption,
        RequiredFieldsMissingFirstNameCaption,
        RequiredFieldsMissingLastNameCaption,
        RequiredFieldsMissingStartDateCaption
      };

    /// <summary>
    /// The new object is not kept, so any effect comes only from the AccessManagerUi constructor.
    /// </summary>
    public static void LoadObjects()
    {
      new AccessManagerUi();
    }
  }
}
