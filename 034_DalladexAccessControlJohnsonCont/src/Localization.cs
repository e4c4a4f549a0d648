/*
 * Holds the English UI strings for this component. `<ST>` marks a spot that takes a value; for
 * example, DriverManager passes the request id when it translates NoResultError.
 * GetProjectCaptions lists all ten strings for localization. LoadObjects builds the configuration
 * dialog once without settings and discards it.
 */
using System.Collections.Generic;
using System.Resources;
using Dalladex.AccessControl.JohnsonControls.Views;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.JohnsonControls
{
  public static class Localization
  {
    internal const string DescriptionLabelCaption = "Map the P2000 fields to <ST> record fields.  When a record is saved in <ST>, the mapped values will be sent to the P2000 system.";
    internal const string LoginCaption = "Login to Johnson P2000 Server";
    internal const string LoginFailedCaption = "Login failed: reason unknown";
    internal const string CheckCredentailsCaption = "Login failed: check username and password";
    internal const string CheckServerCaption = "Unable to contact server: check server name";
    internal const string LoginSuccessCaption = "Login successful";
    internal const string RequiredFieldsMissingMessage = "Please specify these required fields:";
    internal const string LoginRequiredMessage = "You must log into the database before saving";
    internal const string UnableToSaveCaption = "Unable to Save";

    /// <summary>
    /// Used when polling the output table ends without a result, with the request id as its
    /// argument.
    /// </summary>
    internal const string NoResultError = "No result returned by P2000 for RequestID = <ST>";

    /// <summary>
    /// A new caption constant must also be added here to be included in the returned list.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions()
    {
      return new List<string>
      {
        DescriptionLabelCaption, 
        LoginCaption, 
        LoginFailedCaption, 
        CheckCredentailsCaption, 
        CheckServerCaption, 
        LoginSuccessCaption, 
        RequiredFieldsMissingMessage, 
        LoginRequiredMessage, 
        UnableToSaveCaption,
        NoResultError,
      };
    }

    public static void LoadObjects()
    {
      new AccessManagerUi();
    }
  }
}
