/*
 * Keeps English message, title and caption text as constants and returns all of it as one list
 * from GetProjectCaptions. LoadObjects constructs an AccessManagerUi and keeps no reference to it,
 * so only the work done by its constructor takes effect.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.Dsx.Views;

namespace Dalladex.AccessControl.Dsx
{
  static public class Localization
  {
    /// <summary>
    /// The &lt;ST&gt; token is part of the stored text. GetProjectCaptions returns it unchanged,
    /// and nothing here replaces it.
    /// </summary>
    internal const string DescriptionLabelCaption = "Enter the DSX Access Level that visitors will be assigned and map the DSX group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the DSX system.";

    internal const string RequiredFieldsMissingMessageStart = "At least one required field is not mapped.";
    internal const string RequiredFieldsMissingMessageEnd = "Please map the missing fields and try again.";
    internal const string RequiredFieldsMissingTitle = "Required Fields(s) Missing";

    /// <summary>
    /// Unlike the other texts, these four start with " - " and are sentence fragments rather than
    /// full sentences.
    /// </summary>
    internal const string RequiredFieldMissingUniqueIdCaption = " - Unique ID cannot be blank";
    internal const string RequiredFieldMissingLastNameCaption = " - Last Name cannot be blank";
    internal const string RequiredFieldMissingCompanyCaption = " - Company cannot be blank";
    internal const string RequiredFieldMissingCardCodeCaption = " - Card Code cannot be blank";

    internal const string ImportFileLocationMissingMessage = "The location where the import file is to be written to must be set.";
    internal const string ImportFileLocationMissingTitle = "Import File Location Missing";

    internal const string InvalidImportFileMessage = "The entered Import File Folder does not exist.  Select a different folder.";
    internal const string InvalidImportFileTitle = "Invalid Import File Folder";

    internal const string LocationNumberRequiredMessage = "Enter a location number for this group.";
    internal const string LocationNumberRequiredTitle = "Required Location Number Missing";

    internal const string UniqueIdFieldMissingMessage = "Enter the user defined field number that corresponsed with the Unique ID field.";
    internal const string UniqueIdFieldMissingTitle = "Unique ID UDF Number Missing";

    /// <summary>
    /// Each call builds a new list holding all 16 constants, in the order they are declared. A
    /// constant added above is missing from the result until it is also added here.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions()
    {
      return new List<string>
      {
        DescriptionLabelCaption,
        RequiredFieldsMissingMessageStart, RequiredFieldsMissingMessageEnd, RequiredFieldsMissingTitle,
        RequiredFieldMissingUniqueIdCaption, RequiredFieldMissingLastNameCaption, RequiredFieldMissingCompanyCaption, RequiredFieldMissingCardCodeCaption,
        ImportFileLocationMissingMessage, ImportFileLocationMissingTitle,
        InvalidImportFileMessage, InvalidImportFileTitle,
        LocationNumberRequiredMessage, LocationNumberRequiredTitle,
        UniqueIdFieldMissingMessage, UniqueIdFieldMissingTitle
      };
    }

    /// <summary>
    /// Calling this twice constructs two separate instances.
    /// </summary>
    public static void LoadObjects()
    {
      new AccessManagerUi();
    }
  }
}
