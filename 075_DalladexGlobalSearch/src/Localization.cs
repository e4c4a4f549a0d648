using System.Collections.Generic;
using Dalladex.UiLocalization;
using Dalladex.GlobalSearch.Properties;
using Dalladex.GlobalSearch.ViewModels;
using Dalladex.GlobalSearch.Views;

namespace Dalladex.GlobalSearch
{
  public static class Localization
  {

    #region Column Names
    internal const string GroupColumn = "Group";
    internal const string IdColumn = "ID";
    internal const string Info1Column = "Info1";
    internal const string Info2Column = "Info2";
    internal const string Info3Column = "Info3";
    internal const string Info4Column = "Info4";
    #endregion Column Names

    #region Status Messages
    /// <summary>
    /// Zero and one matching records each have a whole sentence of their own; Found and
    /// MatchingRecords are kept as separate pieces.
    /// </summary>
    internal const string FoundNoMatchingRecords = "Found 0 matching records.";
    internal const string FoundOneMatchingRecord = "Found 1 matching record.";
    internal const string Found = "Found";
    internal const string MatchingRecords = "matching records.";
    internal const string CancelingSearch = "Canceling search...";
    
    #endregion Status Messages
    /// <summary>
    /// Returns the six column names followed by the five status messages, eleven strings in all, in
    /// declaration order.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions()
    {
      return new List<string> {
                                GroupColumn,
                                IdColumn,
                                Info1Column,
                                Info2Column,
                                Info3Column,
                                Info4Column,
                                FoundNoMatchingRecords,
                                FoundOneMatchingRecord,
                                Found,
                                MatchingRecords,
                                CancelingSearch
                              };
    }

    /// <summary>
    /// Convenience function to load many objects that are only loaded by VB6 as strings
    /// This has no runtime purpose, but the compiler prevents the UINavigator from
    /// recognizing these objects if they are not declared in real code
    /// </summary>
    public static void LoadObjects()
    {
      // Each call constructs all three views, so whatever their constructors do runs every time
      // this is called.
      new GlobalSearchBox();
      new GlobalSearchResultsWizardStep();
      new GlobalSearchStatusWindow();
    }
  }
}
